/*
 * Backs the regulatory tab of the item form: energy label and product sheet images, product safety
 * and hazmat label ticks, manufacturer, responsible persons and product documents. The label lists
 * are never fetched here; the load buttons only raise events, and the lists arrive through the
 * HazardLabels and ProductSafetyLabels setters. Details handed in before a list has arrived are
 * parked in PendingHazmat or PendingProductSafety. They are ticked as soon as that list is
 * assigned. The Get methods read the ticked IsChecked flags back into Trading types. ClearControl
 * unticks the lists but keeps them loaded.
 */
using MahApps.Metro.Controls;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Media;
using rensatro.Models.Ebay.Trading;
using rensatro.Models.Events;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for RegulatoryControl.xaml: energy label, product safety and hazmat
    /// labels, manufacturer, EU responsible persons and product documents.
    /// </summary>
    public partial class RegulatoryControl : TabControlBase
    {
        /// <summary>
        /// Image picked in SelectEnergyFile_Click for the energy label; null means none is
        /// attached.
        /// </summary>
        private Models.Images.ImageType _EnergyEfficiencyLabel;
        /// <summary>
        /// Image for the product sheet, picked the same way as the label; a Tag other than "Label"
        /// leads here.
        /// </summary>
        private Models.Images.ImageType _ProductInformationSheet;
        private HazardousMaterialsLabelsResponse _HazardLabels;
        private ProductSafetyLabelsResponse _ProductSafetyLabels;
        /// <summary>
        /// One of HazardLabels.SignalWords, found by its id in SetHazmatDetails; null means no
        /// signal word.
        /// </summary>
        private Signalword _SelectedSignalWord;
        private string _SafetyComponent;
        private string _HazmatComponent;
        /// <summary>
        /// Starts as an empty object, and SetManufacturer and ClearControl replace null with an
        /// empty one, so the bound fields always have an object to edit.
        /// </summary>
        private PersonAddressType _Manufacturer = new PersonAddressType();
        /// <summary>
        /// Type given to the next document added in AddDocument_Click.
        /// </summary>
        private DocumentTypeCodeType _SelectedDocumentType = DocumentTypeCodeType.USER_GUIDE_OR_MANUAL;

        /// <summary>
        /// Raised by the load button only; whatever handles it has to assign HazardLabels for the
        /// labels to appear.
        /// </summary>
        public event EventHandler LoadHazardMaterialLabelsEvent;
        /// <summary>
        /// Raised by the load button only; whatever handles it has to assign ProductSafetyLabels
        /// for the labels to appear.
        /// </summary>
        public event EventHandler LoadProductSafetyLabelsEvent;
        public event EventHandler<SetFullScreenMessageEventArgs> ShowFullScreenMessageEvent;

        #region Properties

        public Models.Images.ImageType EnergyEfficiencyLabel { get => _EnergyEfficiencyLabel; set => SetField(ref _EnergyEfficiencyLabel, value); }
        public Models.Images.ImageType ProductInformationSheet { get => _ProductInformationSheet; set => SetField(ref _ProductInformationSheet, value); }

        /// <summary>
        /// The site's hazmat labels; setting them ticks the labels of a hazmat set before.
        /// </summary>
        public HazardousMaterialsLabelsResponse HazardLabels
        {
            get => _HazardLabels;
            set
            {
                // Pending details are applied only on a real change to a non-null list.
                // SetHazmatDetails then clears PendingHazmat, so the next list assignment starts
                // clean. Example: SetHazmatDetails(h) while the list is null parks h; assigning
                // the list later ticks h's pictograms and statements.
                if (SetField(ref _HazardLabels, value) && value != null && PendingHazmat != null)
                    SetHazmatDetails(PendingHazmat);
            }
        }

        /// <summary>
        /// The site's product safety labels; setting them ticks the labels of a safety entry set
        /// before.
        /// </summary>
        public ProductSafetyLabelsResponse ProductSafetyLabels
        {
            get => _ProductSafetyLabels;
            set
            {
                // Same rule as HazardLabels: the parked safety entry is applied once, when a
                // non-null list first replaces the old one.
                if (SetField(ref _ProductSafetyLabels, value) && value != null && PendingProductSafety != null)
                    SetProductSafety(PendingProductSafety);
            }
        }

        public Signalword SelectedSignalWord { get => _SelectedSignalWord; set => SetField(ref _SelectedSignalWord, value); }
        public string SafetyComponent { get => _SafetyComponent; set => SetField(ref _SafetyComponent, value); }
        public string HazmatComponent { get => _HazmatComponent; set => SetField(ref _HazmatComponent, value); }

        public PersonAddressType Manufacturer { get => _Manufacturer; set => SetField(ref _Manufacturer, value); }

        /// <summary>
        /// Refilled in place by SetResponsiblePersons and ClearControl rather than replaced, so the
        /// bound list keeps the same instance.
        /// </summary>
        public ObservableCollection<PersonAddressType> ResponsiblePersons { get; set; } = new ObservableCollection<PersonAddressType>();

        public ObservableCollection<Document> ProductDocuments { get; set; } = new ObservableCollection<Document>();

        /// <summary>
        /// Every value of the enum, offered for the type of a new document.
        /// </summary>
        public List<DocumentTypeCodeType> DocumentTypes { get; } = Enum.GetValues<DocumentTypeCodeType>().ToList();

        public DocumentTypeCodeType SelectedDocumentType { get => _SelectedDocumentType; set => SetField(ref _SelectedDocumentType, value); }

        /// <summary>
        /// Every value of the enum, offered for the address fields.
        /// </summary>
        public List<CountryCodeType> Countries { get; } = Enum.GetValues<CountryCodeType>().ToList();

        /// <summary>
        /// Labels set before the label lists were loaded; applied once they arrive.
        /// </summary>
        private Hazmat PendingHazmat { get; set; }

        /// <summary>
        /// Counterpart of PendingHazmat for the product safety labels.
        /// </summary>
        private ProductSafetyType PendingProductSafety { get; set; }

        #endregion Properties

        public RegulatoryControl(MetroWindow owner, bool IsForRevise)
        {
            InitializeComponent();

            // Binds the XAML to this control's own properties.
            DataContext = this;
        }

        #region Public Methods

        /// <summary>
        /// The ticked safety labels; null when no label is ticked and no component is given.
        /// </summary>
        public ProductSafetyType GetProductSafety()
        {
            // Ids of the ticked pictograms, or an empty list while the labels are not loaded.
            // Before loading, ids still parked in PendingProductSafety are not read, so only
            // SafetyComponent can make the result non-null.
            var pictograms = ProductSafetyLabels?.Pictograms?.Where(x => x.IsChecked).Select(x => x.PictogramId).ToList() ?? new List<string>();
            var statements = ProductSafetyLabels?.Statements?.Where(x => x.IsChecked).Select(x => x.StatementId).ToList() ?? new List<string>();

            // Example: nothing ticked and a component of only spaces gives null.
            if (!pictograms.Any() && !statements.Any() && string.IsNullOrWhiteSpace(SafetyComponent))
                return null;

            // Empty parts become null instead of empty lists, and a blank component becomes null.
            return new ProductSafetyType
            {
                Component = string.IsNullOrWhiteSpace(SafetyComponent) ? null : SafetyComponent,
                Pictograms = pictograms.Any() ? new Pictograms { Pictogram = pictograms } : null,
                Statements = statements.Any() ? new Statements { Statement = statements } : null
            };
        }

        /// <summary>
        /// The ticked hazmat labels and signal word; null when nothing is chosen.
        /// </summary>
        public Hazmat GetHazmatDetails()
        {
            var pictograms = HazardLabels?.Pictograms?.Where(x => x.IsChecked).Select(x => x.PictogramId).ToList() ?? new List<string>();
            var statements = HazardLabels?.Statements?.Where(x => x.IsChecked).Select(x => x.StatementId).ToList() ?? new List<string>();

            // Any single one of these is enough for a result; a signal word with no ticks still
            // yields a Hazmat.
            if (!pictograms.Any() && !statements.Any() && SelectedSignalWord == null && string.IsNullOrWhiteSpace(HazmatComponent))
                return null;

            return new Hazmat
            {
                Component = string.IsNullOrWhiteSpace(HazmatComponent) ? null : HazmatComponent,
                SignalWord = SelectedSignalWord?.SignalWordId,
                Pictograms = pictograms.Any() ? new Pictograms { Pictogram = pictograms } : null,
                Statements = statements.Any() ? new Statements { Statement = statements } : null
            };
        }

        public void SetProductSafety(ProductSafetyType safety)
        {
            // The component is taken at once, even when the ticks must wait for the label list.
            SafetyComponent = safety?.Component;

            if (ProductSafetyLabels == null)
            {
                // Kept until the HazardLabels setter's counterpart, ProductSafetyLabels, receives
                // a list.
                PendingProductSafety = safety;
                return;
            }

            // Cleared so that a later list assignment does not tick these ids again.
            PendingProductSafety = null;
            // A null entry unticks every label, because TickLabels treats null id lists as empty.
            TickLabels(ProductSafetyLabels.Pictograms, ProductSafetyLabels.Statements, safety?.Pictograms?.Pictogram, safety?.Statements?.Statement);
        }

        public void SetHazmatDetails(Hazmat hazmat)
        {
            HazmatComponent = hazmat?.Component;

            if (HazardLabels == null)
            {
                PendingHazmat = hazmat;
                return;
            }

            PendingHazmat = null;
            // A null hazmat or an id missing from the list leaves no signal word selected.
            SelectedSignalWord = HazardLabels.SignalWords?.FirstOrDefault(x => x.SignalWordId == hazmat?.SignalWord);
            TickLabels(HazardLabels.Pictograms, HazardLabels.Statements, hazmat?.Pictograms?.Pictogram, hazmat?.Statements?.Statement);
        }

        public void SetManufacturer(PersonAddressType manufacturer)
        {
            // Null becomes an empty object so that the bound fields stay editable.
            Manufacturer = manufacturer ?? new PersonAddressType();
        }

        public void SetResponsiblePersons(List<PersonAddressType> persons)
        {
            ResponsiblePersons.Clear();

            // Null just leaves the list empty.
            foreach (var person in persons ?? new List<PersonAddressType>())
                ResponsiblePersons.Add(person);
        }

        /// <summary>
        /// Documents already on eBay, by ID; their path is the eBay document link.
        /// </summary>
        public void SetProductDocuments(List<string> documentIds)
        {
            ProductDocuments.Clear();

            foreach (var id in documentIds ?? new List<string>())
            {
                // Only the ID is set here; documents added in AddDocument_Click carry a type, a
                // local path and a file name instead.
                var document = new Document { DocumentID = id };
                document.InitPath();
                ProductDocuments.Add(document);
            }
        }

        public void ClearControl()
        {
            EnergyEfficiencyLabel = null;
            ProductInformationSheet = null;
            SafetyComponent = null;
            HazmatComponent = null;
            SelectedSignalWord = null;
            PendingHazmat = null;
            PendingProductSafety = null;
            // Unticks the loaded labels but keeps the lists, so they need not be loaded again for
            // the next item.
            TickLabels(ProductSafetyLabels?.Pictograms, ProductSafetyLabels?.Statements, null, null);
            TickLabels(HazardLabels?.Pictograms, HazardLabels?.Statements, null, null);
            Manufacturer = new PersonAddressType();
            ResponsiblePersons.Clear();
            ProductDocuments.Clear();
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Ticks exactly the labels whose id appears in the given list. The "== true" turns a null
        /// list into false, so passing null unticks all.
        /// </summary>
        private static void TickLabels(List<Pictogram> pictograms, List<Statement> statements, List<string> pictogramIds, List<string> statementIds)
        {
            pictograms?.ForEach(x => x.IsChecked = pictogramIds?.Contains(x.PictogramId) == true);
            statements?.ForEach(x => x.IsChecked = statementIds?.Contains(x.StatementId) == true);

            // The labels raise no change events, so the shown lists are rebuilt.
            if (pictograms != null) System.Windows.Data.CollectionViewSource.GetDefaultView(pictograms)?.Refresh();
            if (statements != null) System.Windows.Data.CollectionViewSource.GetDefaultView(statements)?.Refresh();
        }

        #endregion Private Methods

        #region Event Handlers

        private void LoadProductSafetyLabels_Click(object sender, RoutedEventArgs e)
        {
            // Only raised here; the labels reach the control through the ProductSafetyLabels
            // setter.
            LoadProductSafetyLabelsEvent?.Invoke(this, EventArgs.Empty);
        }

        private void LoadHazardMaterialLabels_Click(object sender, RoutedEventArgs e)
        {
            LoadHazardMaterialLabelsEvent?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A picture for the energy label (Tag "Label") or the product sheet ("Sheet"); it is
        /// uploaded through the picture upload when the item is saved, so no PDF is offered.
        /// </summary>
        private void SelectEnergyFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The dialog offers image extensions only.
                var dialog = new Microsoft.Win32.OpenFileDialog
                {
                    Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG,*.WEBP)|*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG;*.WEBP"
                };

                // ShowDialog returns null or false when the dialog is cancelled; nothing changes
                // then.
                if (dialog.ShowDialog() != true)
                    return;

                var image = new Models.Images.ImageType(dialog.FileName, 0);

                // Any Tag other than "Label", including a missing one, stores the image as the
                // product sheet.
                if ((sender as FrameworkElement)?.Tag?.ToString() == "Label")
                    EnergyEfficiencyLabel = image;
                else
                    ProductInformationSheet = image;
            }
            catch (Exception ex)
            {
                // Failures are logged and shown as a toast; the current images stay as they were.
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        private void RemoveEnergyFile_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Same Tag rule as the picker: anything but "Label" clears the product sheet.
            if ((sender as FrameworkElement)?.Tag?.ToString() == "Label")
                EnergyEfficiencyLabel = null;
            else
                ProductInformationSheet = null;
        }

        private void AddResponsiblePerson_Click(object sender, RoutedEventArgs e)
        {
            // Adds a blank entry that the user fills in within the list.
            ResponsiblePersons.Add(new PersonAddressType());
        }

        /// <summary>
        /// A local document of the chosen type; it gets its ID when uploaded on save.
        /// </summary>
        private void AddDocument_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Null means no file was chosen.
                string path = ManageData.SelectFile();
                if (path == null)
                    return;

                ProductDocuments.Add(new Document
                {
                    DocumentType = SelectedDocumentType,
                    Path = path,
                    DocumentMetadata = new DocumentMetadataType { FileName = System.IO.Path.GetFileName(path) }
                });
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToast(ManageData.FindResource("somethingwentwrong"));
            }
        }

        private void OpenDocument_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only rows bound to a Document with a path can be opened.
                if (sender is FrameworkElement { DataContext: Document document } && !string.IsNullOrEmpty(document.Path))
                    ManageData.StartProcess(document.Path);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this one only shows the message and logs nothing.
                ShowToast(ex.Message);
            }
        }

        private void RemoveDocument_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Removes the row's document from the list; any upload happens only on save.
            if (sender is FrameworkElement { DataContext: Document document })
                ProductDocuments.Remove(document);
        }

        #endregion Event Handlers
    }
}
