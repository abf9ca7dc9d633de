/*
 * A WPF control that gathers the settings for a bulk description replace: a list of search/replace
 * rows that can grow or shrink, an engine template to swap in, on/off flags for template, text
 * block and XPath replacement, and a list of XPath operations. The control is its own DataContext,
 * and each property raises PropertyChanged through SetField so bindings follow it. XPath
 * operations are not edited here. A click raises XPathReplaceOperationsEvent with the current
 * list, and a list passed to SetXPathOperations replaces it and refreshes the summary text.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System;
using rensatro.Services;
using rensatro.Models.Template;
using System.Collections.Generic;
using rensatro.Models.Helper;
using rensatro.Services.Data;
using rensatro.Models.Events;
using System.Runtime.CompilerServices;


namespace rensatro.Views.Item.ManageItems.UserControls
{

    public partial class DescriptionMultipleReplaceControl : UserControl, INotifyPropertyChanged
    {
        #region Properties
        private HTMLTemplate _SelectedReplaceTemplate;
        private bool _ReplaceTemplate;
        private bool _UpdateTextBlocks;
        private bool _XPathReplace;

        public ObservableCollection<SearchReplaceType> SearchReplaceControls { get; set; }
        public ObservableCollection<HTMLTemplate> TemplateCollection { get; set; }

        public List<XPathReplaceType> XPathReplaceOperations { get; set; }
        #endregion
        #region events
        public event EventHandler<XPathReplaceEventArgs> XPathReplaceOperationsEvent;
        #endregion
        #region Constructor
        public DescriptionMultipleReplaceControl()
        {
            this.InitializeComponent();
            this.DataContext = this;
            // Starts with one blank row so the user has an entry to fill in before adding more.
            SearchReplaceControls = new ObservableCollection<SearchReplaceType>
            {
                new SearchReplaceType()
                {
                    SearchValue = ""
                }
            };
            // Holds only templates of type EngineTemplate, copied into a new collection when the
            // control is built, so later changes to TemplateService.TemplateCollection do not show
            // up here.
            TemplateCollection = new ObservableCollection<HTMLTemplate>(TemplateService.TemplateCollection.Where(x => x.TemplateType == TemplateCodeType.EngineTemplate).ToList());
            XPathReplaceOperations = new List<XPathReplaceType>();
            // Shows the "none defined" text until SetXPathOperations receives a list.
            XPathOperationText = ManageData.FindResource("noxpathoperationdefined");
        }
        #endregion

        #region helper methods

        private void AddControl_Click(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            SearchReplaceControls.Add(new SearchReplaceType()
            {
                SearchValue = ""
            });
        }

        private void DeleteSearchReplace_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)

        {
            // The clicked element belongs to a row, so its DataContext is the SearchReplaceType
            // item to remove.
            if (sender is not FrameworkElement element)
            {
                return;
            }
            SearchReplaceControls.Remove((SearchReplaceType)element.DataContext);
        }

        /// <summary>
        /// Opens the German help page when the app language is "de-DE" and the English one
        /// otherwise. Any exception from starting the process is caught and dropped, so the click
        /// never throws.
        /// </summary>
        private void OpenTemplateBulkReviseHelp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE")
                {
                    ManageData.StartProcess($"https://help.example/de/artikelverwaltung/gebuendeltes-bearbeiten/#vorlage-ersetzen");
                }
                else
                {
                    ManageData.StartProcess($"https://help.example/en/item-management/bulk-revise/#replace-template");
                }
            }
            catch (Exception)
            {
            }
        }

        private void ManageXPathOperations(object sender, RoutedEventArgs e)
        {
            // Passes the same list instance, not a copy, so a handler that changes it changes
            // XPathReplaceOperations too.
            XPathReplaceOperationsEvent?.Invoke(this, new XPathReplaceEventArgs()
            {
                Operations = this.XPathReplaceOperations
            });
        }

        /// <summary>
        /// Replaces the stored list and rebuilds the summary text. For example, three operations
        /// give the "xpathoperations" resource text followed by " (3)".
        /// </summary>
        public void SetXPathOperations(List<XPathReplaceType> operations)
        {
            XPathReplaceOperations = operations;
            if(XPathReplaceOperations.Any())
            {
                XPathOperationText = $"{ManageData.FindResource("xpathoperations")} ({operations.Count})";
            }
            else
            {
                XPathOperationText = ManageData.FindResource("noxpathoperationdefined");
            }
        }
        #endregion
        #region Notify Property Changed

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Returns false and raises no event when the new value equals the old one, so bindings
        /// refresh only on a real change.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public HTMLTemplate SelectedReplaceTemplate
        {
            get { return _SelectedReplaceTemplate; }
            set
            {
                // The property name is passed explicitly, which matches what CallerMemberName
                // would supply.
                SetField(ref _SelectedReplaceTemplate, value, "SelectedReplaceTemplate");
            }
        }
        public bool ReplaceTemplate
        {
            get { return _ReplaceTemplate; }
            set
            {
                SetField(ref _ReplaceTemplate, value, "ReplaceTemplate");
            }
        }
        public bool UpdateTextBlocks
        {
            get { return _UpdateTextBlocks; }
            set
            {
                SetField(ref _UpdateTextBlocks, value, "UpdateTextBlocks");
            }
        }
        public bool XPathReplace
        {
            get { return _XPathReplace; }
            set
            {
                SetField(ref _XPathReplace, value, "XPathReplace");
            }
        }
        /// <summary>
        /// Starts empty, and the constructor sets it before the control is shown.
        /// </summary>
        private string _XPathOperationText = "";
        public string XPathOperationText
        {
            get { return _XPathOperationText; }
            set
            {
                SetField(ref _XPathOperationText, value, "XPathOperationText");
            }
        }
        #endregion
    }
}
