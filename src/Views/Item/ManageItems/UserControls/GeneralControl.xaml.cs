/*
 * Binds the general tab of the item editor: the title with its length counter and remembered
 * suggestions, the subtitle, a primary and a secondary category picked in the SelectCategory
 * dialog, two shop category boxes built from the store's category tree, and the scheduler choice.
 * Bound properties announce changes through SetField, and derived ones are re-announced by hand.
 * The scheduler is kept as one string that three flag properties read and write through
 * SetScheduler. A new primary category is reported to the hosting window by
 * LoadCategoryFeatureEvent, and a request to delete it by DeleteCategoryEvent, while the secondary
 * category is handled here alone.
 */
using rensatro.Models.Ebay;
using rensatro.Services;
using rensatro.Services.Data;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralControl.xaml: title, categories, shop categories and scheduling.
    /// </summary>
    public partial class GeneralControl : TabControlBase
    {
        private string _TitleProperty;
        private string _SubTitleProperty;
        private string _PrimaryCategoryID;
        private string _PrimaryCategoryName;
        private string _SecondCategoryID;
        private string _SecondCategoryName;
        private DateTime? _ScheduleTime;
        private bool _EnableTitleBox = true;
        /// <summary>
        /// Every scheduler property is derived from this string. SetScheduler stores any non-null
        /// text it gets, so a value other than the three known ones leaves all three flags false
        /// while SchedulerSelected is true.
        /// </summary>
        private string _Scheduler = "none";

        /// <summary>
        /// Raised only after the user picks a primary category in the dialog, not when
        /// PrimaryCategoryID is set from code.
        /// </summary>
        public event EventHandler LoadCategoryFeatureEvent;
        /// <summary>
        /// Raised when the delete mark is clicked while a primary category is set and its button is
        /// enabled. The control itself clears nothing.
        /// </summary>
        public event EventHandler DeleteCategoryEvent;

        #region Properties

        /// <summary>
        /// Set on the first Loaded event and never reset here.
        /// </summary>
        public bool ViewLoaded { get; set; }

        /// <summary>
        /// True once the user has typed in the title box, so the title is worth remembering as a
        /// suggestion.
        /// </summary>
        public bool UpdateSuggestedTitle { get; set; }

        /// <summary>
        /// Stays null in design mode, because the constructor returns before filling it.
        /// </summary>
        public ObservableCollection<string> SuggestedTitles { get; set; }

        public string TitleProperty
        {
            get => _TitleProperty;
            // TitleLength is derived from the title, so it is re-announced only when SetField
            // reports a real change.
            set { if (SetField(ref _TitleProperty, value)) OnPropertyChanged(nameof(TitleLength)); }
        }

        /// <summary>
        /// Characters used of the 80 eBay allows, e.g. "12/80".
        /// </summary>
        public string TitleLength => $"{_TitleProperty?.Length ?? 0}/80";

        public string SubTitleProperty { get => _SubTitleProperty; set => SetField(ref _SubTitleProperty, value); }
        public string PrimaryCategoryID { get => _PrimaryCategoryID; set => SetField(ref _PrimaryCategoryID, value); }
        public string PrimaryCategoryName { get => _PrimaryCategoryName; set => SetField(ref _PrimaryCategoryName, value); }
        public string SecondCategoryID { get => _SecondCategoryID; set => SetField(ref _SecondCategoryID, value); }
        public string SecondCategoryName { get => _SecondCategoryName; set => SetField(ref _SecondCategoryName, value); }
        public DateTime? ScheduleTime { get => _ScheduleTime; set => SetField(ref _ScheduleTime, value); }
        public bool EnableTitleBox { get => _EnableTitleBox; set => SetField(ref _EnableTitleBox, value); }

        /// <summary>
        /// Setting a flag to false does nothing, so unticking one never changes the choice. Only
        /// true selects a scheduler.
        /// </summary>
        public bool SchedulerNone { get => _Scheduler == "none"; set { if (value) SetScheduler("none"); } }
        public bool SchedulerEbay { get => _Scheduler == "ebay"; set { if (value) SetScheduler("ebay"); } }
        public bool SchedulerRensatro { get => _Scheduler == "rensatro"; set { if (value) SetScheduler("rensatro"); } }

        /// <summary>
        /// The time box is only editable while eBay or rensatro schedules the listing.
        /// </summary>
        public bool SchedulerSelected => _Scheduler != "none";

        #endregion Properties

        public GeneralControl(bool IsForRevise)
        {
            InitializeComponent();

            DataContext = this;

            // In the designer neither the settings nor the account data are read, so the
            // suggestions stay null and both shop category boxes stay empty.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // The saved list is copied into a new collection, and a missing list gives an empty
            // one.
            SuggestedTitles = new ObservableCollection<string>(SettingsHelper.Settings.MngItemSettings.SuggestedTitles ?? new List<string>());
            InitShopCategories();

            Loaded += (s, e) => ViewLoaded = true;
        }

        #region Methods

        /// <summary>
        /// Selects who starts the listing at ScheduleTime: "ebay", "rensatro" or "none".
        /// </summary>
        public void SetScheduler(string scheduler)
        {
            // Null falls back to "none". All four flags are announced because each of them is
            // derived from this one string.
            _Scheduler = scheduler ?? "none";
            OnPropertyChanged(nameof(SchedulerNone));
            OnPropertyChanged(nameof(SchedulerEbay));
            OnPropertyChanged(nameof(SchedulerRensatro));
            OnPropertyChanged(nameof(SchedulerSelected));
        }

        /// <summary>
        /// The comparison is exact and case-sensitive: "ebay" matches, but "Ebay" does not.
        /// </summary>
        public bool SchedulerEnabled(string scheduler)
        {
            return _Scheduler == scheduler;
        }

        /// <summary>
        /// The values go through their setters, so bindings refresh. The shop category entries stay
        /// in the boxes, and only their selection is removed by setting the index to -1.
        /// </summary>
        public void ClearControl()
        {
            TitleProperty = null;
            SubTitleProperty = null;
            PrimaryCategoryID = null;
            PrimaryCategoryName = null;
            SecondCategoryID = null;
            SecondCategoryName = null;
            ScheduleTime = null;
            UpdateSuggestedTitle = false;
            SetScheduler("none");
            CmbFirstShopCategory.SelectedIndex = -1;
            CmbSecondShopCategory.SelectedIndex = -1;
        }

        /// <summary>
        /// Fills both shop category boxes from the account's store, sub-categories shown as
        /// "Parent > Child". The first entry (empty Tag) stands for no shop category.
        /// </summary>
        private void InitShopCategories()
        {
            // Clearing first keeps a second call from adding the entries twice. Without store
            // categories both boxes stay empty, without even the "-" entry.
            CmbFirstShopCategory.Items.Clear();
            CmbSecondShopCategory.Items.Clear();

            var categories = UserData.AccountInformation?.AccountData?.Store?.CustomCategories;

            if (categories == null || !categories.Any())
                return;

            // Depth-first order: each parent comes directly before its children.
            var flat = new List<(string, long)>();
            AddShopCategories(categories, null, flat);

            CmbFirstShopCategory.Items.Add(new ComboBoxItem { Content = "-", Tag = "" });
            CmbSecondShopCategory.Items.Add(new ComboBoxItem { Content = "-", Tag = "" });

            foreach (var (name, id) in flat)
            {
                // Each box gets its own ComboBoxItem, because a WPF element can belong to only one
                // items control. The Tag holds the category ID as text.
                CmbFirstShopCategory.Items.Add(new ComboBoxItem { Content = name, Tag = id.ToString() });
                CmbSecondShopCategory.Items.Add(new ComboBoxItem { Content = name, Tag = id.ToString() });
            }
        }

        private void AddShopCategories(List<StoreCustomCategoryType> categories, string parent, List<(string, long)> flat)
        {
            foreach (var category in categories)
            {
                // For example, "Tools" with a child "Hand" and a grandchild "Screws" gives the
                // entries "Tools", "Tools > Hand" and "Tools > Hand > Screws".
                var name = parent == null ? category.Name : parent + " > " + category.Name;
                flat.Add((name, category.CategoryID));

                // A null or empty child list ends the recursion.
                if (category.ChildCategory?.Count > 0)
                    AddShopCategories(category.ChildCategory, name, flat);
            }
        }

        /// <summary>
        /// Opens the category window, searching with the current title. Returns (name, id), or
        /// null when the user closed it without a choice.
        /// </summary>
        private (string, string)? OpenSelectCategory()
        {
            // The dialog is owned by the window that hosts this control, so it opens modal over
            // that window.
            var window = new SelectCategory(TitleProperty)
            {
                Owner = Window.GetWindow(this)
            };

            window.ShowDialog();

            if (!window.HasResults)
                return null;

            return window.GetResults();
        }

        #endregion Methods

        #region Event Handlers

        private void SelectPrimaryCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // An exception from the dialog or from an event handler is passed to
                // App.CaptureException and shown as a toast instead of ending the click handler.
                var result = OpenSelectCategory();

                if (result == null)
                    return;

                PrimaryCategoryName = result.Value.Item1;
                PrimaryCategoryID = result.Value.Item2;

                // Raised after both the name and the ID are set, so handlers already see the new
                // category.
                LoadCategoryFeatureEvent?.Invoke(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        private void SelectSecondaryCategory_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var result = OpenSelectCategory();

                if (result == null)
                    return;

                // No event follows, because the secondary category loads no features.
                SecondCategoryName = result.Value.Item1;
                SecondCategoryID = result.Value.Item2;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        /// <summary>
        /// Removing the primary category is left to the window, which also drops the category's
        /// features and may ask first.
        /// </summary>
        private void DeletePrimaryCategory_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ignored while the category button is disabled or no primary category is set.
            if (!BtnPrimaryCategory.IsEnabled || string.IsNullOrEmpty(PrimaryCategoryID))
                return;

            DeleteCategoryEvent?.Invoke(this, EventArgs.Empty);
        }

        private void DeleteSecondaryCategory_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!BtnSecondaryCategory.IsEnabled)
                return;

            // Cleared at once, without asking and without telling the window.
            SecondCategoryID = null;
            SecondCategoryName = null;
        }

        private void CmbTitle_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Every key press counts as typing, including arrows and Tab. ClearControl resets the
            // flag.
            UpdateSuggestedTitle = true;
        }

        #endregion Event Handlers
    }
}
