/*
 * A window for editing the images of each variation type, backed by an ImageControl editor. The
 * list shows the entries of the given VariationImageType, and the editor shows the images of the
 * selected entry. Before the selection changes, the editor's current images are written back into
 * the entry that was selected until then. The copy dialog receives the item-level images as an
 * extra entry together with all variation entries. Its result is written back by matching names.
 * Closing the window saves the editor one last time and drops the editor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.SimpleChildWindow;
using rensatro.Models.Events;
using rensatro.Models.Helper;
using rensatro.Models.Images;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Views.Item.ManageItems.ChildWindows;
using rensatro.Views.Item.ManageItems.UserControls;

namespace rensatro.Views.Item.ManageItems;

public partial class ManageVariationImages : MetroWindow, INotifyPropertyChanged, Models.Interfaces.IImageControl
{
	private VariationTypeImageType _SelectedVariationTypeImage;

	public ImageControl ImageTab { get; set; }

	public bool VariationCreated { get; set; }

	public List<ImageType> ItemImages { get; set; }

	public VariationImageType VariationImageType { get; set; }

	/// <summary>
	/// Built from images.VariationTypeImages and holding the same entry objects, so edits to an
	/// entry also reach VariationImageType.
	/// </summary>
	public ObservableCollection<VariationTypeImageType> VariationTypeImages { get; set; }

	public VariationTypeImageType SelectedVariationTypeImage
	{
		get
		{
			return _SelectedVariationTypeImage;
		}
		set
		{
			if (_SelectedVariationTypeImage != value)
			{
				// This must run before the assignment so that the editor's images go to the entry
				// being left rather than to the new one.
				SaveVariationImages();
				_SelectedVariationTypeImage = value;
				OnPropertyChanged("SelectedVariationTypeImage");
			}
		}
	}

	public ManageVariationImages(VariationImageType images, List<ImageType> itemImages)
	{
		InitializeComponent();
		VariationImageType = images;
		ItemImages = itemImages;
		VariationCreated = true;
		ImageTab = new ImageControl(this, false, true);
		ImageTab.OpenCopyImagesEvent += OpenCopyImagesChildView;
		ImageTab.ShowToastNotificationEvent += ShowToastNotificationEvent;
		ImageContent.Content = ImageTab;
		VariationTypeImages = new ObservableCollection<VariationTypeImageType>(images.VariationTypeImages);
		base.DataContext = this;
		// When the constructor sets the first selection, the save step is skipped because no entry
		// was selected yet. The editor is then filled with that entry's images.
		if (VariationTypeImages.Any())
		{
			SelectedVariationTypeImage = VariationTypeImages[0];
			ImageTab.SetImageCollection(SelectedVariationTypeImage.Images);
		}
	}

	private void VariationImageKeys_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Only loads images; the property setter has already stored the previous entry's edits.
		ImageTab.SetImageCollection(SelectedVariationTypeImage.Images);
	}

	private void SaveVariationImages()
	{
		// This skips the save when the editor has no collection yet or when no entry is selected.
		if (ImageTab.Images != null && SelectedVariationTypeImage != null)
		{
			SelectedVariationTypeImage.Images = ImageTab.Images.ToList();
		}
	}

	public async void OpenCopyImagesChildView(object sender, System.EventArgs e)
	{
		// Stores pending edits first, so that the dialog copies from the current state.
		SaveVariationImages();
		// The item-level images take part as a pseudo entry named by this localized resource,
		// placed ahead of the variation entries.
		string itemImageKey = ManageData.FindResource("itemimages");
		List<VariationTypeImageType> variationTypeImages = new List<VariationTypeImageType>
		{
			new VariationTypeImageType
			{
				VariationSpecificName = itemImageKey,
				Images = ItemImages
			}
		};
		foreach (VariationTypeImageType keyImage in VariationImageType.VariationTypeImages)
		{
			variationTypeImages.Add(keyImage);
		}
		List<VariationTypeImageType> updatedKeys = await ChildWindowManager.ShowChildWindowAsync<List<VariationTypeImageType>>(this, new CopyImagesChildWindow(variationTypeImages), ChildWindowManager.OverlayFillBehavior.FullWindow);
		// A null result returns without changing anything.
		if (updatedKeys == null)
		{
			return;
		}
		VariationTypeImageType itemImages = updatedKeys.FirstOrDefault((VariationTypeImageType x) => x.VariationSpecificName == itemImageKey);
		if (itemImages != null)
		{
			ItemImages = itemImages.Images;
			// The pseudo entry is removed so that it cannot be matched against a variation name
			// below.
			updatedKeys.Remove(itemImages);
		}
		foreach (VariationTypeImageType images in VariationImageType.VariationTypeImages)
		{
			// Entries are matched by VariationSpecificName. Entries missing from the result keep
			// their images.
			VariationTypeImageType keyImages = updatedKeys.FirstOrDefault((VariationTypeImageType x) => x.VariationSpecificName == images.VariationSpecificName);
			if (keyImages != null)
			{
				images.Images = keyImages.Images;
			}
		}
		// Reloads the editor with the selected entry's images, which may have been replaced.
		VariationImageKeys_SelectionChanged(null, null);
	}

	private void Finished_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}

	private void ManageVariationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
	{
		// Runs on every close, including Escape and Finished, so that the last edits reach the
		// selected entry.
		SaveVariationImages();
		ImageTab = null;
	}

	private void WindowKeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			e.Handled = true;
			Close();
		}
	}

	private void HelpPages_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// German as the app language selects the German help page; any other language gets the
			// English one.
			if (SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE")
			{
				ManageData.StartProcess("https://help.product.example/de/artikelverwaltung/artikelverwaltungsfenster/varianten/", null);
			}
			else
			{
				ManageData.StartProcess("https://help.product.example/en/item-management/item-management-window/variations/", null);
			}
		}
		catch (System.Exception)
		{
		}
	}

	private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		// Either Ctrl key together with H opens help, the same as the help button.
		if ((Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl)) && e.Key == Key.H)
		{
			e.Handled = true;
			HelpPages_Click(null, null);
		}
	}

	private void ShowToastNotificationEvent(object sender, ToastNotificationEventArgs e)
	{
		NotificationService.ShowWindowToast(WindowToastCodeType.MainToast, e.Message, e.NotificationType);
	}

	public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

	/// <summary>
	/// CallerMemberName supplies the caller's name when none is passed; the setter passes it
	/// explicitly.
	/// </summary>
	protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		this.PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
	}
}
