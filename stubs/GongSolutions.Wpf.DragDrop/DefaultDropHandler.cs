// Stand-in for GongSolutions.Wpf.DragDrop (gong-wpf-dragdrop), which is not served here: the default drop handler
// that part 002 delegates to. It moves the dragged item to the insert position of the target's items source.
using System;
using System.Collections;
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public class DefaultDropHandler : IDropTarget
    {
        public virtual void DragOver(IDropInfo dropInfo)
        {
            dropInfo.Effects = dropInfo.DragInfo != null && dropInfo.TargetCollection is IList target && !target.IsReadOnly && !target.IsFixedSize
                ? DragDropEffects.Move
                : DragDropEffects.None;
        }

        public virtual void Drop(IDropInfo dropInfo)
        {
            if (dropInfo.DragInfo == null || !(dropInfo.TargetCollection is IList target))
            {
                return;
            }

            int insertIndex = dropInfo.InsertIndex;
            if (dropInfo.DragInfo.SourceCollection is IList source)
            {
                int index = source.IndexOf(dropInfo.Data);
                if (index >= 0)
                {
                    source.RemoveAt(index);
                    if (source == target && index < insertIndex)
                    {
                        insertIndex--;
                    }
                }
            }

            target.Insert(Math.Min(insertIndex, target.Count), dropInfo.Data);
        }
    }
}
