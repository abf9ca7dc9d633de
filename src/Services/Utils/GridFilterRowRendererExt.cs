/*
 * Two filter-row editors for the Syncfusion grid, one for text and one for numeric columns,
 * reapply the filter as soon as their box becomes empty instead of waiting for Enter. When an
 * editor loads, it attaches a TextChanged handler; once the text is empty and the box is on
 * screen, the handler raises a synthetic Enter PreviewKeyDown on the box so the grid's own
 * filter-row key handling runs. Escape empties the box, which takes the same path. On losing
 * focus, both editors raise the current-cell value-changed event before the base handling. The
 * text editor also refills its box from existing Contains predicates on three columns.
 */
using Syncfusion.UI.Xaml.Grid;
using Syncfusion.Windows.Shared;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using rensatro.Models;
using Syncfusion.UI.Xaml.Grid.RowFilter;
using Syncfusion.UI.Xaml.ScrollAxis;
using Syncfusion.Data.Extensions;
#nullable enable
namespace rensatro.Services.Utils
{
    /// <summary>
    /// https://www.syncfusion.com/forums/138663/grid-grouping-seems-to-not-work-when-clearing-date-filter-after-viewing-child-window
    /// The filter doesn't work with the filter row editor until you hit enter. With this class, the filter applies, when the text is deleted. no matter how.
    /// </summary>
    public class GridFilterRowTextBoxRendererExt : GridFilterRowTextBoxRenderer
    {

        public GridFilterRowTextBoxRendererExt()
        {

        }
        /// <summary>
        /// Clearing the text on Escape fires Element_TextChanged and so reapplies the filter;
        /// returning false stops the grid from also handling the key.
        /// </summary>
        protected override bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    ((TextBox)this.CurrentCellRendererElement).Text = string.Empty;
                    return false;
                }
                return base.ShouldGridTryToHandleKeyDown(e);
            }
            catch (Exception)
            {
                // If the cast or the base call throws, the key is left unhandled by the grid.
                return false;
            }
        }
        protected override void OnEditElementLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The grid reuses the editor, so the handler is removed before it is attached again on
                // each load, before the base call.
                var element = ((TextBox)this.CurrentCellRendererElement);
                // CurrentCellIndex holds a visible column index, so it is resolved to a position
                // in Columns before the lookup.
                var column = this.DataGrid.Columns[GridIndexResolver.ResolveToGridVisibleColumnIndex(this.DataGrid, this.CurrentCellIndex.ColumnIndex)];

                // Only these three mapping names get their box refilled from the column's current
                // predicates.
                if (column.MappingName == "Title" || column.MappingName == "SKU" || column.MappingName == "ItemTitle")
                {
                    // The refill happens only when the first predicate is Contains; all predicate
                    // values are joined with spaces, so values "red" and "shoe" show as "red
                    // shoe".
                    if (column.FilterPredicates != null && column.FilterPredicates.Any() && column.FilterPredicates[0].FilterType == Syncfusion.Data.FilterType.Contains)
                    {
                        element.Text = string.Join(" ", column.FilterPredicates.Select(x => x.FilterValue));
                    }
                }

                element.BorderThickness = new Thickness(0, 0, 0, 0);
                element.TextChanged -= Element_TextChanged;
                element.TextChanged += Element_TextChanged;
                // The MahApps clear button empties the text, which also goes through
                // Element_TextChanged and reapplies the filter.
                TextBoxHelper.SetClearTextButton(element, true);

                base.OnEditElementLoaded(sender, e);
            }
            catch (Exception ex)
            {
                // An exception before the base call skips base OnEditElementLoaded; it is reported
                // through App.CaptureException.
                App.CaptureException(ex);
            }

        }


        private void Element_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                if (sender is TextBox element)
                {
                    //user could use alt+del etc so don't care about keyevent
                    if (element.Text == "" && PresentationSource.FromVisual(element) != null)
                    {
                        // KeyEventArgs needs a PresentationSource, hence the check above; with
                        // timestamp 0 and routed as PreviewKeyDown, the event reaches the grid's
                        // filter handling as if Enter had been pressed in the box.
                        var arg = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(element), 0, Key.Enter);
                        arg.RoutedEvent = Keyboard.PreviewKeyDownEvent;
                        element.RaiseEvent(arg);
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }

        }

        protected override void OnEditElementLostFocus(object sender, RoutedEventArgs e)
        {
            // Signals a value change for the filter cell's column when focus leaves, so an edit
            // finished without Enter is also reported.
            this.RaiseCurrentCellValueChangedEvent(this.DataGrid, FilterRowCell.DataColumn);
            base.OnEditElementLostFocus(sender, e);
        }
    }

    /// <summary>
    /// https://www.syncfusion.com/forums/138663/grid-grouping-seems-to-not-work-when-clearing-date-filter-after-viewing-child-window
    /// The filter doesn't work with the filter row editor until you hit enter. With this class, the filter applies, when the text is deleted. no matter how.
    /// </summary>
    public class GridFilterRowNumericRendererExt : GridFilterRowNumericRenderer
    {

        public GridFilterRowNumericRendererExt()
        {

        }
        /// <summary>
        /// Same Escape handling as the text editor: clear the box and keep the grid from handling
        /// the key.
        /// </summary>
        protected override bool ShouldGridTryToHandleKeyDown(KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Escape)
                {
                    ((TextBox)this.CurrentCellRendererElement).Text = string.Empty;
                    return false;
                }
                return base.ShouldGridTryToHandleKeyDown(e);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Unlike the text editor, this has no try/catch and does no refill from predicates, so a
        /// failing cast or base call propagates.
        /// </summary>
        protected override void OnEditElementLoaded(object sender, RoutedEventArgs e)
        {

            var element = ((TextBox)this.CurrentCellRendererElement);
            element.TextChanged -= Element_TextChanged;
            element.TextChanged += Element_TextChanged;
            element.BorderThickness = new Thickness(0, 0, 0, 0);
            TextBoxHelper.SetClearTextButton(element, true);
            base.OnEditElementLoaded(sender, e);
        }


        private void Element_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                if (sender is TextBox element)
                {
                    //user could use alt+del etc so don't care about keyevent
                    if (element.Text == "" && PresentationSource.FromVisual(element) != null)
                    {
                        var arg = new KeyEventArgs(Keyboard.PrimaryDevice, PresentationSource.FromVisual(element), 0, Key.Enter);
                        arg.RoutedEvent = Keyboard.PreviewKeyDownEvent;
                        element.RaiseEvent(arg);
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }

        }

        /// <summary>
        /// Same lost-focus signalling as the text editor.
        /// </summary>
        protected override void OnEditElementLostFocus(object sender, RoutedEventArgs e)
        {
            this.RaiseCurrentCellValueChangedEvent(this.DataGrid, FilterRowCell.DataColumn);
            base.OnEditElementLostFocus(sender, e);
        }
    }
}
