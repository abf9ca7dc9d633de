// Stand-in for GongSolutions.Wpf.DragDrop's IDropTarget: the handler that DragDrop.DropHandler names.
namespace GongSolutions.Wpf.DragDrop
{
    public interface IDropTarget
    {
        void DragEnter(IDropInfo dropInfo);
        void DragOver(IDropInfo dropInfo);
        void DragLeave(IDropInfo dropInfo);
        void Drop(IDropInfo dropInfo);
    }
}
