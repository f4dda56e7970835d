// Stand-in for GongSolutions.Wpf.DragDrop (gong-wpf-dragdrop), which is not served here: the drag and drop
// descriptions that part 002's drop handlers receive (IDropTarget, IDragInfo, IDropInfo).
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    /// <summary>Handles the drops on an element whose DragDrop.DropHandler it is.</summary>
    public interface IDropTarget
    {
        /// <summary>Called while data is dragged over the target: sets <see cref="IDropInfo.Effects"/>.</summary>
        void DragOver(IDropInfo dropInfo);

        /// <summary>Called when data is dropped on the target.</summary>
        void Drop(IDropInfo dropInfo);
    }

    /// <summary>The item dragged and the collection it was dragged from.</summary>
    public interface IDragInfo
    {
        object Data { get; }

        IEnumerable SourceCollection { get; }
    }

    /// <summary>Where the dragged item is over, or dropped on.</summary>
    public interface IDropInfo
    {
        object Data { get; }

        IDragInfo DragInfo { get; }

        UIElement VisualTarget { get; }

        IEnumerable TargetCollection { get; }

        int InsertIndex { get; }

        DragDropEffects Effects { get; set; }
    }

    internal class DragInfo : IDragInfo
    {
        public DragInfo(object data, IEnumerable sourceCollection)
        {
            Data = data;
            SourceCollection = sourceCollection;
        }

        public object Data { get; }

        public IEnumerable SourceCollection { get; }
    }

    internal class DropInfo : IDropInfo
    {
        public DropInfo(IDragInfo dragInfo, UIElement visualTarget, IEnumerable targetCollection, int insertIndex)
        {
            DragInfo = dragInfo;
            VisualTarget = visualTarget;
            TargetCollection = targetCollection;
            InsertIndex = insertIndex;
        }

        public object Data => DragInfo?.Data;

        public IDragInfo DragInfo { get; }

        public UIElement VisualTarget { get; }

        public IEnumerable TargetCollection { get; }

        public int InsertIndex { get; }

        public DragDropEffects Effects { get; set; }
    }
}
