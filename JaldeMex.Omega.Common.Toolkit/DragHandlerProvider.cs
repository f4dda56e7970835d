using System.Runtime.CompilerServices;
using System.Windows;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Gives, for a view supporting drag adorners, the QueryContinueDrag handler removing its adorner when the drag ends.
    /// </summary>
    public static class DragHandlerProvider
    {
        private static readonly ConditionalWeakTable<IDragDropAdornerSupport, QueryContinueDragEventHandler> handlers =
            new ConditionalWeakTable<IDragDropAdornerSupport, QueryContinueDragEventHandler>();

        /// <summary>
        /// The handler of the given view: always the same one, so that it can be removed as it was added.
        /// </summary>
        public static QueryContinueDragEventHandler GetHandlerForSupport(IDragDropAdornerSupport support)
        {
            return handlers.GetValue(support, s => (sender, e) =>
            {
                // The drag ends on a drop (left button released) or when Escape cancels it.
                if (e.EscapePressed || (e.KeyStates & DragDropKeyStates.LeftMouseButton) == 0)
                {
                    s.RemoveAdorner();
                }
            });
        }
    }
}
