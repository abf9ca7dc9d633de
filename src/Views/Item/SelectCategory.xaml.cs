/*
 * A WPF window for choosing an eBay category in one of two ways: from keyword suggestions fetched
 * from eBay, or from a category tree built from ManageData.EbayDetails. The tree's top-level nodes
 * are built the first time tab index 1 is selected, and each top-level node's descendants are
 * added the first time it is double-clicked. Finished_Click stores the chosen name and ID, sets
 * HasResults and closes the window. The caller then reads the pair through GetResults.
 * FullScreenMessage fades an overlay in and out around the slow steps: loading the tree and
 * searching for suggestions.
 */
using rensatro.Models.Ebay;
using rensatro.Models.Exceptions;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace rensatro.Views.Item
{
    /// <summary>
    /// Interaktionslogik für SelectCategory.xaml
    /// </summary>
    public partial class SelectCategory : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        { this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Assigns the field and raises PropertyChanged only when the value differs under the
        /// default comparer; returns false and raises nothing when the value is equal.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Flat list of every category used to build the tree; it stays empty until
        /// InitCategoryTree loads it. It is replaced on load, not appended to.
        /// </summary>
        private List<CategoryType> CategoryCollection { get; set; }

        /// <summary>
        /// Bound list of suggestion results, each with its full ancestor path already joined into
        /// CategoryName.
        /// </summary>
        public ObservableCollection<CategoryType> SuggestedCategories { get; set; }

        private string _NavigationLabel;
        public string NavigationLabel
        {
            get { return _NavigationLabel; }
            set { SetField(ref _NavigationLabel, value); }
        }

        private string _SearchQuery;
        public string SearchQuery
        {
            get { return _SearchQuery; }
            set { SetField(ref _SearchQuery, value); }
        }

        /// <summary>
        /// Filled only by Finished_Click. From the tree it holds the full " &gt; " path built in
        /// NavigationLabel; from a suggestion it holds the suggestion's joined name.
        /// </summary>
        private string SelectedCategoryName { get; set; }

        private string SelectedCategoryID { get; set; }

        /// <summary>
        /// Plain property with no change notification. It becomes true only just before
        /// Finished_Click closes the window with a valid choice.
        /// </summary>
        public bool HasResults { get; set; } = false;

        private CategoryType _SelectedSuggestedCategory;
        public CategoryType SelectedSuggestedCategory
        {
            get { return _SelectedSuggestedCategory; }
            set { SetField(ref _SelectedSuggestedCategory, value); }
        }
        /// <summary>
        /// Set from the Closing handler, so it is already true while the window is still closing.
        /// </summary>
        public bool IsClosed { get; private set; }

        private string _TitleMessage;
        public string TitleMessage
        {
            get { return _TitleMessage; }
            set { SetField(ref _TitleMessage, value); }
        }

        /// <summary>
        /// Both collections must exist before InitView runs, because an automatic search clears
        /// SuggestedCategories.
        /// </summary>
        public SelectCategory(string searchQuery)
        {
            this.InitializeComponent();
            this.DataContext = this;

            this.SuggestedCategories = new();
            this.CategoryCollection = new();

            this.InitView(searchQuery);
        }

        /// <summary>
        /// Focuses the search box and fills in the query when one is given. The automatic search
        /// starts only when that query is not blank and the setting is enabled.
        /// </summary>
        public void InitView(string searchQuery)
        {
            try
            {
                this.TbSearchInput.Focus();

                if (!string.IsNullOrWhiteSpace(searchQuery))
                {
                    this.SearchQuery = searchQuery;

                    if (SettingsHelper.Settings.MngItemSettings.AutomaticSearchForSuggestedCategories)
                    {
                        // Queued at Loaded priority instead of called directly, so the search runs
                        // after the constructor has returned and the window has been loaded.
                        this.Dispatcher.BeginInvoke(() =>
                        {
                            this.SearchSuggestedCategories_Click(null, null);

                        }, System.Windows.Threading.DispatcherPriority.Loaded);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Fades the overlay in or out over 0.2 seconds. The title is set before the visibility
        /// check, so it updates even when the overlay is already in the requested state.
        /// </summary>
        public void FullScreenMessage(bool visible, string title = null)
        {
            this.TitleMessage = title;

            System.Windows.Media.Animation.DoubleAnimation da = new();

            if (visible)
            {
                // Already visible means no new fade-in is started, so repeated calls do not
                // restart the animation.
                if (this.FullscreenMessage.Visibility == Visibility.Visible) return;

                this.FullscreenMessage.Visibility = Visibility.Visible;

                da = new System.Windows.Media.Animation.DoubleAnimation
                {
                    To = 1,
                    BeginTime = TimeSpan.FromSeconds(0.0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
                };

                // FillBehavior.Stop returns Opacity to its base value when the animation ends.
                // This handler writes the final value into the property so the overlay stays fully
                // shown.
                da.Completed += (s, a) => { this.FullscreenMessage.Opacity = 1; };
            }
            else
            {
                if (this.FullscreenMessage.Visibility == Visibility.Collapsed) return;

                da = new System.Windows.Media.Animation.DoubleAnimation
                {
                    To = 0,
                    BeginTime = TimeSpan.FromSeconds(0.0),
                    Duration = TimeSpan.FromSeconds(0.2),
                    FillBehavior = System.Windows.Media.Animation.FillBehavior.Stop
                };
                da.Completed += (s, a) => { this.FullscreenMessage.Opacity = 0; };
                // Collapsed only after the fade-out finishes, so the overlay stays visible while
                // its opacity drops to 0.
                da.Completed += (s, a) => { this.FullscreenMessage.Visibility = Visibility.Collapsed; };
            }

            this.FullscreenMessage.BeginAnimation(OpacityProperty, da);
        }



        /// <summary>
        /// Returns (name, ID). Both are null unless HasResults is true.
        /// </summary>
        public (string, string) GetResults()
        {
            return (this.SelectedCategoryName, this.SelectedCategoryID);
        }




        //##################################################################################################################################
        //Private Methods.
        //##################################################################################################################################



        /// <summary>
        /// Initialize the Category Tree.
        /// </summary>
        private void InitCategoryTree()
        {
            try
            {
                //Avoid duplicate Tree Creation.
                if (this.CategoryCollection.Any()) return;

                // Reached only when the collection is empty, so the tree is built once. A load
                // that returns nothing can be retried on the next switch to the tree tab.
                this.FullScreenMessage(true, ManageData.FindResource("loadingcategoriespleasewait"));

                // A null result becomes an empty list, so the empty check below covers both cases.
                this.CategoryCollection = ManageData.EbayDetails.GetCategories() ?? new();
                if (this.CategoryCollection == null || !this.CategoryCollection.Any())
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("nocategoriesfound"));
                    return;
                }

                foreach (var category in this.CategoryCollection)
                {
                    // Only level-1 categories become root nodes here; deeper levels are added on
                    // demand by GetCategoriesByParentID.
                    if (category.CategoryLevel == 1)
                    {
                        TreeViewItem Node = new()
                        {
                            Header = category.CategoryName,
                            Tag = category.CategoryID
                        };

                        this.TvCategories.Items.Add(Node);
                        // Registered under a letter-only name so GetCategoriesByParentID can find
                        // parents by id with FindName.
                        this.TvCategories.RegisterName(this.ConvertIntKeyToChars(category.CategoryID.ToString()), Node);
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("somethingwentwrong"));
            }
            finally
            {
                // Runs on every path, including the early returns, so the overlay is always hidden
                // again.
                this.FullScreenMessage(false);
            }
        }

        /// <summary>
        /// Update the Navigation Label after Selection Change.
        /// </summary>
        /// <param name="Node"></param>
        private void UpdateNavigationLabel(TreeViewItem Node)
        {
            // Builds the path from the selected node upward, putting each ancestor in front. For
            // example, the leaf "Lenses" under "Cameras" gives "Lenses" first and then "Cameras >
            // Lenses". The caller must reset the label to "" before the first call.
            NavigationLabel = NavigationLabel == "" ? Node.Header.ToString() : Node.Header.ToString() + " > " + NavigationLabel;

            // Recursion stops at a node that has no TreeViewItem ancestor, which is the case for
            // root nodes.
            if (MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Node) != null)
            {
                UpdateNavigationLabel(MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Node));
            }

            // Green marks a node that Finished_Click would accept: it has no children and sits
            // below a root. Ancestors passed in by the recursion have children, so they do not
            // change the colour.
            if (Node.Items.Count == 0 && MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Node) != null)
            {
                this.LbNavigation.Foreground = Brushes.Green;
            }
        }

        /// <summary>
        /// Convert an Integer Key to Chars.
        /// </summary>
        /// <param name="key">The Integer Key.</param>
        /// <returns>The Converted Key.</returns>
        private string ConvertIntKeyToChars(string key)
        {
            // Maps each digit to a letter ('0'→a … '9'→j) and drops every other character. For
            // example "123" becomes "bcd". The result can then be used as a name for RegisterName
            // and FindName.
            if (key == null) return string.Empty;

            string KeyTmp = "";

            for (int i = 0; i < key.Length; i++)
            {
                switch (key[i])
                {
                    case '0':
                        KeyTmp += "a";
                        break;

                    case '1':
                        KeyTmp += "b";
                        break;

                    case '2':
                        KeyTmp += "c";
                        break;

                    case '3':
                        KeyTmp += "d";
                        break;

                    case '4':
                        KeyTmp += "e";
                        break;

                    case '5':
                        KeyTmp += "f";
                        break;

                    case '6':
                        KeyTmp += "g";
                        break;

                    case '7':
                        KeyTmp += "h";
                        break;

                    case '8':
                        KeyTmp += "i";
                        break;

                    case '9':
                        KeyTmp += "j";
                        break;

                    default:
                        break;
                }
            }

            return KeyTmp;
        }

        /// <summary>
        /// Get the TreeItems for a CategoryParentID.
        /// </summary>
        /// <param name="item">The current TreeViewItem.</param>
        private void GetCategoriesByParentID(TreeViewItem item)
        {
            try
            {
                // The collection is filled only by InitCategoryTree, so nothing is added before
                // the tree has been loaded.
                if (!this.CategoryCollection.Any()) return;

                var id = item.Tag.ToString();
                // Stays "-1" when the node is the last root, so the loop below runs to the end of
                // the list.
                var nextid = "-1";

                var foundit = false;

                // The ID of the next root node marks where this root's descendants end in the flat
                // list.
                if (this.TvCategories.Items.IndexOf(item) + 1 != this.TvCategories.Items.Count)
                {
                    nextid = ((TreeViewItem)this.TvCategories.Items[this.TvCategories.Items.IndexOf(item) + 1]).Tag.ToString();
                }

                foreach (var category in this.CategoryCollection)
                {
                    // Assumes the list is ordered with each root followed by all of its
                    // descendants, and every parent placed before its children. Reaching the next
                    // root's ID ends the scan.
                    if (category.CategoryID == nextid)
                    {
                        break;
                    }

                    // Categories are added only after the clicked root's ID has been seen. Each
                    // one is attached under the node registered for the first entry of its
                    // CategoryParentID.
                    if (category.CategoryLevel != 1)
                    {
                        if (foundit)
                        {
                            // FindName returns the node registered for the parent, which is either
                            // a root from InitCategoryTree or a child added earlier in this same
                            // loop.
                            TreeViewItem childNode = (TreeViewItem)this.TvCategories.FindName(ConvertIntKeyToChars(category.CategoryParentID[0].ToString()));
                            TreeViewItem newChild = new()
                            {
                                Header = category.CategoryName,
                                Tag = category.CategoryID
                            };

                            childNode.Items.Add(newChild);

                            this.TvCategories.RegisterName(ConvertIntKeyToChars(category.CategoryID.ToString()), newChild);
                        }
                    }

                    // Checked after the add step, so the root itself is never added as its own
                    // child.
                    if (category.CategoryID == id)
                    {
                        foundit = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }



        //##################################################################################################################################
        //Private Event Methods.
        //##################################################################################################################################  



        private void Finished_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // On the tree tab, only a node with no children that sits below a root counts as a
                // valid category, the same rule that turns the label green.
                if (this.TabControl.SelectedIndex == 1 && this.TvCategories.SelectedItem != null)
                {
                    TreeViewItem Item = (TreeViewItem)this.TvCategories.SelectedItem;

                    if (Item.Items.Count == 0 && MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Item) != null)
                    {
                        this.SelectedCategoryID = Item.Tag.ToString();
                        // The stored name is the full path shown in the navigation label, not just
                        // the node's header.
                        this.SelectedCategoryName = NavigationLabel;

                        this.HasResults = true;
                        this.Close();
                    }
                    else
                    {
                        NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("novalidcategoryselected"));
                    }
                }
                else if (this.SelectedSuggestedCategory != null)
                {
                    // On any other tab, the highlighted suggestion is used. Its ID and joined path
                    // name are stored as they are.
                    this.SelectedCategoryID = this.SelectedSuggestedCategory.CategoryID;
                    this.SelectedCategoryName = this.SelectedSuggestedCategory.CategoryName;

                    this.HasResults = true;
                    this.Close();
                }
                else
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("novalidcategoryselected"));
                }
            }
            catch (Exception)
            {
            }
        }

        private void Close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void HelpPages_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the exact language code "de-DE" opens the German help page; every other
                // setting opens the English one.
                if (SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE")
                {
                    ManageData.StartProcess("https://help.example/de/artikelverwaltung/artikelverwaltungsfenster/allgemein/#kategorie-ausw%C3%A4hlen");
                }
                else
                {
                    ManageData.StartProcess("https://help.example/en/item-management/item-management-window/general/#select-category");
                }
            }
            catch (Exception)
            {
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Marks the window as closed whether it closes through Finished_Click, Escape or the
            // close button.
            this.IsClosed = true;
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Runs on every tab change to index 1; InitCategoryTree's own guard keeps the tree
            // from being built twice.
            if (this.TabControl.SelectedIndex == 1)
            {
                this.InitCategoryTree();
            }
        }

        private void Window_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                e.Handled = true;
                this.Close();
            }
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+H opens help from anywhere in the window; marking the event handled keeps the
            // key from reaching the focused control.
            if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                if (e.Key == Key.H)
                {
                    e.Handled = true;
                    HelpPages_Click(null, null);
                }
            }
        }

        private void Description_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.SearchSuggestedCategories_Click(null, null);
            }
        }

        private void LbxCategories_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.SelectedSuggestedCategory != null)
            {
                this.Finished_Click(null, null);
            }
        }

        private async void SearchSuggestedCategories_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A blank query shows a toast and returns before the overlay is shown, so there is
                // nothing to hide.
                if (string.IsNullOrWhiteSpace(this.SearchQuery))
                {
                    NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("youhavetotypeinkeywords"));
                    return;
                }

                this.FullScreenMessage(true, ManageData.FindResource("searchingforcategories"));
                // Old results are cleared before the request, so a failed or empty search leaves
                // the list empty.
                this.SuggestedCategories.Clear();

                GetCategorySuggestionsRequest rq = new(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));
                GetCategorySuggestionsResponse rs = await rq.Execute(this.SearchQuery);

                // Returning here still runs the finally block, which hides the overlay.
                if (rs.CategorySuggestions == null || !rs.CategorySuggestions.Any()) return;

                foreach (var suggestion in rs.CategorySuggestions)
                {
                    if (suggestion.Category != null)
                    {
                        CategoryType category = new()
                        {
                            CategoryID = suggestion.Category.CategoryID,
                            CategoryName = suggestion.Category.CategoryName
                        };

                        // Each ancestor is put in front of the current name in the order they are
                        // listed. Ancestors [A, B] and category C give "A > C" and then "B > A >
                        // C".
                        if (suggestion.CategoryTreeNodeAncestors != null && suggestion.CategoryTreeNodeAncestors.Any())
                        {
                            foreach (var ancestor in suggestion.CategoryTreeNodeAncestors)
                            {
                                category.CategoryName = ancestor.CategoryName + " > " + category.CategoryName;
                            }
                        }

                        this.SuggestedCategories.Add(category);
                    }
                }
            }
            catch (RensatroException dex)
            {
                // RensatroException carries its own message, which is shown as it is; any other
                // exception shows a generic text.
                NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, dex.Error.ErrorMessage);
            }
            catch (Exception)
            {
                NotificationService.ShowWindowToast(WindowToastCodeType.SelectCategoryToast, ManageData.FindResource("somethingwentwrong"));
            }
            finally
            {
                this.FullScreenMessage(false);
            }
        }

        private void TvCategories_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            try
            {
                // The label colour is reset to the theme's default first, so only a valid leaf
                // turns it green again.
                if (this.TvCategories.Items.Count > 0)
                {
                    TreeViewItem Item = (TreeViewItem)this.TvCategories.SelectedItem;

                    this.LbNavigation.Foreground = SettingsHelper.Settings.GlobalSettings.DarkMode ? Brushes.White : Brushes.Black;

                    NavigationLabel = "";
                    UpdateNavigationLabel(Item);
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        private void TvCategories_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (this.TvCategories.SelectedItem == null) return;

                TreeViewItem Item = (TreeViewItem)this.TvCategories.SelectedItem;
                // A root node with no children gets its subtree loaded on double-click. A root
                // that still has no children after that is tried again on the next double-click.
                if (Item != null && MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Item) == null)
                {
                    if (Item.Items?.Count == 0)
                    {
                        this.GetCategoriesByParentID(Item);
                    }
                }

                // A leaf below a root goes straight to Finished_Click, so double-clicking it both
                // selects and confirms the category.
                if (Item != null && MahApps.Metro.Controls.TreeHelper.TryFindParent<TreeViewItem>(Item) != null)
                {
                    if (Item.Items?.Count == 0)
                    {
                        this.Finished_Click(null, null);
                    }
                }
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }
    }
}
