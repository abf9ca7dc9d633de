// Stand-in for GongSolutions.Wpf.DragDrop's IDropInfo and IDragInfo: what a drop handler learns of a drag.
using System.Windows;

namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropInfo
    {
        /// <summary>The dragged item.</summary>
        object Data { get; }

        /// <summary>The item under the pointer, or null.</summary>
        object TargetItem { get; }

        /// <summary>The index at which the dragged item would go, counted in the list before the drop.</summary>
        int InsertIndex { get; }

        IDragInfo DragInfo { get; }

        DragDropEffects Effects { get; set; }

        /// <summary>Kept as the handler sets it; this stand-in draws no marker.</summary>
        DropTargetAdorners DropTargetAdorner { get; set; }
    }

    public interface IDragInfo
    {
        /// <summary>The index of the dragged item in its source list.</summary>
        int SourceIndex { get; }
    }

    internal class DragInfo : IDragInfo
    {
        public int SourceIndex { get; init; }
        public object SourceItem { get; init; }
    }

    internal class DropInfo : IDropInfo
    {
        public object Data { get; init; }
        public object TargetItem { get; init; }
        public int InsertIndex { get; init; }
        public IDragInfo DragInfo { get; init; }
        public DragDropEffects Effects { get; set; }
        public DropTargetAdorners DropTargetAdorner { get; set; }
    }
}
