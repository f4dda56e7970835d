using System.Windows;
using System.Windows.Documents;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// A view showing the adorner that follows the mouse while an element is dragged over it.
    /// </summary>
    public interface IDragDropAdornerSupport
    {
        /// <summary>
        /// Adds the adorner shown while dragging.
        /// </summary>
        void AddAdorner(Adorner newAdorner);

        /// <summary>
        /// The element the adorner decorates.
        /// </summary>
        UIElement GetUIElement();

        /// <summary>
        /// Removes the adorner once the drag ends.
        /// </summary>
        void RemoveAdorner();
    }
}
