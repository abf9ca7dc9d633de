// Stand-in for GongSolutions.Wpf.DragDrop's DragDrop attached properties: IsDragSource lets the items of an
// ItemsControl be dragged, IsDropTarget routes WPF's own drag and drop events for those items to DropHandler.
// Only drags started by IsDragSource reach the handler; files dragged in from outside are accepted as a copy
// and their drop is left to the element's own Drop event.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace GongSolutions.Wpf.DragDrop
{
    public static class DragDrop
    {
        private const string DataFormat = "GongSolutions.Wpf.DragDrop.DragInfo";

        private static DragInfo pendingDrag;
        private static Point dragStart;

        #region Attached properties

        public static readonly DependencyProperty IsDragSourceProperty = DependencyProperty.RegisterAttached(
            "IsDragSource", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDragSourceChanged));

        public static bool GetIsDragSource(UIElement target) => (bool)target.GetValue(IsDragSourceProperty);
        public static void SetIsDragSource(UIElement target, bool value) => target.SetValue(IsDragSourceProperty, value);

        public static readonly DependencyProperty IsDropTargetProperty = DependencyProperty.RegisterAttached(
            "IsDropTarget", typeof(bool), typeof(DragDrop), new PropertyMetadata(false, IsDropTargetChanged));

        public static bool GetIsDropTarget(UIElement target) => (bool)target.GetValue(IsDropTargetProperty);
        public static void SetIsDropTarget(UIElement target, bool value) => target.SetValue(IsDropTargetProperty, value);

        public static readonly DependencyProperty DropHandlerProperty = DependencyProperty.RegisterAttached(
            "DropHandler", typeof(IDropTarget), typeof(DragDrop), new PropertyMetadata(null));

        public static IDropTarget GetDropHandler(UIElement target) => (IDropTarget)target.GetValue(DropHandlerProperty);
        public static void SetDropHandler(UIElement target, IDropTarget value) => target.SetValue(DropHandlerProperty, value);

        #endregion

        #region Drag source

        private static void IsDragSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                element.PreviewMouseLeftButtonDown += Source_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove += Source_PreviewMouseMove;
                element.PreviewMouseLeftButtonUp += Source_PreviewMouseLeftButtonUp;
            }
            else
            {
                element.PreviewMouseLeftButtonDown -= Source_PreviewMouseLeftButtonDown;
                element.PreviewMouseMove -= Source_PreviewMouseMove;
                element.PreviewMouseLeftButtonUp -= Source_PreviewMouseLeftButtonUp;
            }
        }

        private static void Source_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            pendingDrag = null;
            if (sender is not ItemsControl itemsControl) return;

            var container = ItemsControl.ContainerFromElement(itemsControl, e.OriginalSource as DependencyObject);
            if (container == null) return;

            dragStart = e.GetPosition(itemsControl);
            pendingDrag = new DragInfo
            {
                SourceIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(container),
                SourceItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container)
            };
        }

        private static void Source_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            if (pendingDrag == null || e.LeftButton != MouseButtonState.Pressed) return;

            var itemsControl = (ItemsControl)sender;
            var moved = e.GetPosition(itemsControl) - dragStart;
            if (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance &&
                Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance)
                return;

            var drag = pendingDrag;
            pendingDrag = null;
            System.Windows.DragDrop.DoDragDrop(itemsControl, new DataObject(DataFormat, drag), DragDropEffects.Move);
        }

        private static void Source_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            pendingDrag = null;
        }

        #endregion

        #region Drop target

        private static void IsDropTargetChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = (UIElement)d;
            if ((bool)e.NewValue)
            {
                element.AllowDrop = true;
                element.DragEnter += Target_DragEnter;
                element.DragOver += Target_DragOver;
                element.DragLeave += Target_DragLeave;
                element.Drop += Target_Drop;
            }
            else
            {
                element.DragEnter -= Target_DragEnter;
                element.DragOver -= Target_DragOver;
                element.DragLeave -= Target_DragLeave;
                element.Drop -= Target_Drop;
            }
        }

        private static void Target_DragEnter(object sender, DragEventArgs e) => Route(sender, e, (h, i) => h.DragEnter(i));
        private static void Target_DragOver(object sender, DragEventArgs e) => Route(sender, e, (h, i) => h.DragOver(i));
        private static void Target_DragLeave(object sender, DragEventArgs e) => Route(sender, e, (h, i) => h.DragLeave(i));
        private static void Target_Drop(object sender, DragEventArgs e) => Route(sender, e, (h, i) => h.Drop(i));

        private static void Route(object sender, DragEventArgs e, Action<IDropTarget, IDropInfo> call)
        {
            if (sender is not ItemsControl itemsControl) return;

            // Here only data started by IsDragSource reaches a handler; GongSolutions hands any
            // dragged data, files included, to the drop handler.
            if (e.Data.GetData(DataFormat) is not DragInfo drag)
            {
                if (e.RoutedEvent != UIElement.DropEvent && e.Data.GetDataPresent(DataFormats.FileDrop))
                {
                    e.Effects = e.AllowedEffects & DragDropEffects.Copy;
                    e.Handled = true;
                }
                return;
            }

            var handler = GetDropHandler(itemsControl);
            // With no DropHandler set nothing happens in this stub, whereas GongSolutions falls
            // back to its default drop handler.
            if (handler == null) return;

            var dropInfo = MakeDropInfo(itemsControl, e, drag);
            call(handler, dropInfo);
            e.Effects = dropInfo.Effects;
            e.Handled = true;
        }

        /// <summary>
        /// The item under the pointer is the target; the insert index is its index, or the next one when the
        /// pointer is past its middle along the panel's direction. Past the last item it is the item count.
        /// </summary>
        private static DropInfo MakeDropInfo(ItemsControl itemsControl, DragEventArgs e, DragInfo drag)
        {
            var hit = itemsControl.InputHitTest(e.GetPosition(itemsControl)) as DependencyObject;
            var container = hit == null ? null : ItemsControl.ContainerFromElement(itemsControl, hit) as FrameworkElement;

            object targetItem = null;
            var insertIndex = itemsControl.Items.Count;
            if (container != null)
            {
                targetItem = itemsControl.ItemContainerGenerator.ItemFromContainer(container);
                insertIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(container);

                var position = e.GetPosition(container);
                var pastMiddle = PanelOrientation(container) == Orientation.Vertical
                    ? position.Y > container.ActualHeight / 2
                    : position.X > container.ActualWidth / 2;
                if (pastMiddle) insertIndex++;
            }

            return new DropInfo
            {
                Data = drag.SourceItem,
                TargetItem = targetItem,
                InsertIndex = insertIndex,
                DragInfo = drag
            };
        }

        private static Orientation PanelOrientation(DependencyObject container) => VisualTreeHelper.GetParent(container) switch
        {
            StackPanel panel => panel.Orientation,
            VirtualizingStackPanel panel => panel.Orientation,
            WrapPanel panel => panel.Orientation,
            _ => Orientation.Vertical
        };

        #endregion
    }
}
