// Stand-in for GongSolutions.Wpf.DragDrop's DropTargetAdorners: the drop marker a handler asks for.
namespace GongSolutions.Wpf.DragDrop
{
    public enum DropTargetAdorners
    {
        None,
        Insert
    }
}
