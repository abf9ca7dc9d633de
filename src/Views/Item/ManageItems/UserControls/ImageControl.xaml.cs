/*
 * A WPF user control that keeps an ordered list of item images and an optional video, and shows a
 * 700-pixel-wide preview of whichever list entry is selected. Images arrive from a local file
 * dialog, dropped files, a URL child window, AddImages or SetImageCollection, and most of these
 * paths pass through AddImage, which can first apply the rotation reported by ImageService.
 * Selecting an entry in LbxImages rebuilds SelectedImage from that entry's source, so code that
 * reorders, replaces or rotates images re-triggers that rebuild afterwards. Problems and progress
 * are sent to the host through the toast and full-screen message events. The control is its own
 * DataContext and raises PropertyChanged through SetField.
 */
using rensatro.Models.Events;
using rensatro.Models.Images;
using rensatro.Services.Data;
using Microsoft.Win32;
using MahApps.Metro.SimpleChildWindow;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MahApps.Metro.Controls.Dialogs;
using rensatro.Services.Utils;
using System.Windows.Threading;
using rensatro.Models.Ebay.Media;
using rensatro.Models;
using System.Drawing.Imaging;
using System.Net.Mime;
using rensatro.Services.Ebay;
using Syncfusion.Data.Extensions;
using GongSolutions.Wpf.DragDrop;
using Notification.Wpf;
using System.Windows.Documents;
using rensatro.Services;
using MahApps.Metro.Controls;


namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for ImageControl.xaml
    /// </summary>
    public partial class ImageControl : UserControl, INotifyPropertyChanged, IDropTarget
    {
        /// <summary>
        /// Backing fields for the bound properties below. They are written only through SetField,
        /// so a binding is refreshed only when the stored value really changes.
        /// </summary>
        private Models.Images.ImageType _SelectedImage;
        private bool _VariationMode;
        private bool _DeleteVideo;
        private bool? _GalleryPlus;
        private bool _IsBulkRevise;
        private VideoDetailsType _VideoDetails;

        /// <summary>
        /// Raised with the original mouse arguments when the copy-images element is clicked; the
        /// host decides what to open.
        /// </summary>
        public event EventHandler OpenCopyImagesEvent;
        public event EventHandler<ToastNotificationEventArgs> ShowToastNotificationEvent;
        /// <summary>
        /// Used only by the export handler, which shows a per-image progress text and always hides
        /// the overlay again in its finally block.
        /// </summary>
        public event EventHandler<SetFullScreenMessageEventArgs> ShowFullScreenMessage;

        #region Properties

        /// <summary>
        /// Owner for the export and URL child windows and for the delete-all confirmation, so those
        /// features need it to be set.
        /// </summary>
        public MetroWindow ParentWindow { get; set; }
        public ObservableCollection<Models.Images.ImageType> Images { get; set; }
        /// <summary>
        /// Lowercase extensions that are checked only against dropped files, whose extensions are
        /// lowercased before the lookup; the file dialog relies on its own filter instead.
        /// </summary>
        private List<string> ValidFormats { get; set; }
        /// <summary>
        /// Holds a separately built copy of the selected list item (loaded at 700 pixels wide), not
        /// the list item itself, so changes to it must be copied back to the list entry, as
        /// RotateImage does.
        /// </summary>
        public Models.Images.ImageType SelectedImage { get => _SelectedImage; set => SetField(ref _SelectedImage, value); }
        /// <summary>
        /// Limit on the image count, checked before each dropped or dialog-chosen file is added and
        /// passed to the URL window; AddImages and SetImageCollection do not check it.
        /// </summary>
        public int MaxImageCount { get; set; }
        public bool ViewLoaded { get; set; }

        public bool VariationMode { get => _VariationMode; set => SetField(ref _VariationMode, value); }
        public bool DeleteVideo { get => _DeleteVideo; set => SetField(ref _DeleteVideo, value); }
        /// <summary>
        /// Nullable. It stays null in bulk revise mode, and the constructor sets it to false
        /// otherwise.
        /// </summary>
        public bool? GalleryPlus { get => _GalleryPlus; set => SetField(ref _GalleryPlus, value); }
        /// <summary>
        /// In bulk revise mode export is disabled, and the DeleteVideo flag can be set to mark a
        /// video for removal.
        /// </summary>
        public bool IsBulkRevise { get => _IsBulkRevise; set => SetField(ref _IsBulkRevise, value); }
        public VideoDetailsType VideoDetails { get => _VideoDetails; set => SetField(ref _VideoDetails, value); }

        #endregion Properties

        /// <summary>
        /// The caller chooses bulk revise and variation mode. The parent window is kept for child
        /// windows and dialogs.
        /// </summary>
        public ImageControl(MetroWindow parent, bool isBulkRevise, bool variationMode = false)
        {
            InitializeComponent();

            // Binding to the control itself lets the XAML reach Images, SelectedImage and the
            // flags directly.
            DataContext = this;

            // In the designer the method returns before Images and ValidFormats are created, so
            // both stay null there.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            Images = new ObservableCollection<Models.Images.ImageType>();
            ValidFormats = new List<string>(); //Valid file formats
            ValidFormats.Add(".jpg");
            ValidFormats.Add(".bmp");
            ValidFormats.Add(".gif");
            ValidFormats.Add(".png");
            ValidFormats.Add(".tif");
            ValidFormats.Add(".jpeg");
            ValidFormats.Add(".webp");

            MaxImageCount = 24;
            ParentWindow = parent;
            VariationMode = variationMode;
            IsBulkRevise = isBulkRevise;

            // Only outside bulk revise does GalleryPlus get a definite false; in bulk revise it is
            // left null.
            if (!IsBulkRevise)
                GalleryPlus = false;
        }

        /// <summary>
        /// Empties the list and the preview; VideoDetails and DeleteVideo are left unchanged.
        /// </summary>
        public void ClearControl()
        {
            Images.Clear();
            SelectedImage = null;
        }

        /// <summary>
        /// Every toast sent through this helper is shown as an error; success toasts are raised
        /// directly by the export code.
        /// </summary>
        private void ShowToastNotification(string message)
        {
            ShowToastNotificationEvent?.Invoke(this, new ToastNotificationEventArgs()
            {
                Message = message,
                NotificationType = NotificationType.Error
            });
        }

        /// <summary>
        /// Replaces the whole list with the given images, with no count limit. A null or empty
        /// argument leaves the list empty and the preview cleared, because CheckImageSelection is
        /// not reached.
        /// </summary>
        public void SetImageCollection(List<Models.Images.ImageType> newImages)
        {
            SelectedImage = null;
            Images.Clear();

            if (newImages?.Count > 0)
            {
                foreach (var img in newImages)
                {
                    Images.Add(img);
                }

                CheckImageSelection();
            }
        }

        /// <summary>
        /// Makes the first image selected and previewed. No image is a no-op.
        /// </summary>
        public void CheckImageSelection()
        {
            if (!Images.Any())
                return;

            // Changing the index lets the list's selection change rebuild the preview.
            if (LbxImages.SelectedIndex != 0)
            {
                LbxImages.SelectedIndex = 0;
                return;
            }

            //Reload the images if they are the same
            Images_SelectionChanged(null, null);
        }

        /// <summary>
        /// Adds one image from a path or URL. An image whose bitmap could not be built is dropped,
        /// and any exception is swallowed, so a bad file is skipped without a message. No count
        /// limit is applied here.
        /// </summary>
        public void AddImage(string source, bool checkRotation = true)
        {
            try
            {
                var img = new Models.Images.ImageType(source);

                if (img.BitmapImageSource == null)
                    return;

                // Only an image whose status is Local or BlobImage is rotated (see RotateImage).
                // Rotate0 and unlisted values leave the image as it is.
                if (checkRotation)
                {
                    switch (ImageService.CheckImageRotation(source))
                    {
                        case Rotation.Rotate0:
                            break;
                        case Rotation.Rotate90:
                            RotateImage((float)90.0, img);
                            break;
                        case Rotation.Rotate180:
                            RotateImage((float)180.0, img);
                            break;
                        case Rotation.Rotate270:
                            RotateImage((float)270.0, img);
                            break;
                        default:
                            break;
                    }
                }

                // The image is added after any rotation, so the list never shows the uncorrected
                // version.
                Images.Add(img);
            }
            catch (Exception ex)
            { }
        }

        /// <summary>
        /// Adds images to the collection if it's possible
        /// </summary>
        /// <param name="images"></param>
        ///<param name="checkRotation">Check the orientation of the image (relevant for jpeg images)</param>
        public void AddImages(List<string> images, bool checkRotation = true)
        {
            try
            {
                // Returns before touching the selection when nothing is given.
                if (images == null || !images.Any())
                    return;

                foreach (var imgPath in images)
                {
                    AddImage(imgPath, checkRotation);
                }

                // Selects the first image only when nothing was selected, so an existing selection
                // is kept when more images are appended.
                if (LbxImages.SelectedIndex == -1 && Images.Any())
                    LbxImages.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Fills in a localized title and description for the video's status and publishes it. The
        /// passed object is changed in place. Passing null removes the video.
        /// </summary>
        public void SetVideoDetails(VideoDetailsType video)
        {
            // Any call in bulk revise mode, including one with null, cancels a pending delete
            // request.
            if (IsBulkRevise)
                DeleteVideo = false;

            if (video == null)
            {
                VideoDetails = video;
                return;
            }

            switch (video.Status)
            {
                case VideoStatusCodeType.PENDING_UPLOAD:
                    video.Title = ManageData.FindResource("pendingupload");
                    video.Description = ManageData.FindResource("pendinguploadtext");
                    break;
                case VideoStatusCodeType.PROCESSING:
                    video.Title = ManageData.FindResource("processing");
                    video.Description = ManageData.FindResource("processingvideotext");
                    break;
                case VideoStatusCodeType.PROCESSING_FAILED:
                    video.Title = ManageData.FindResource("processingfailed");
                    // A failed processing run shows the status message carried by the video itself
                    // rather than a resource text.
                    video.Description = video.StatusMessage;
                    break;
                case VideoStatusCodeType.BLOCKED:
                    video.Title = ManageData.FindResource("blocked");
                    video.Description = ManageData.FindResource("blockedvideotext");
                    break;
                case VideoStatusCodeType.LIVE:
                    video.Title = ManageData.FindResource("live");
                    video.Description = ManageData.FindResource("livevideotext");
                    break;
                default:
                    break;
            }

            // When a thumbnail URL exists it replaces UploadPath, so ShowVideo then opens that URL
            // instead of the local file that was chosen.
            if (video.Thumbnail?.ImageURL != null)
                video.UploadPath = video.Thumbnail?.ImageURL;

            VideoDetails = video;
        }

        #region Event Handlers

        /// <summary>
        /// Rebuilds the preview from the selected list item. It reads neither argument, which is
        /// why other methods call it with nulls. String sources are reloaded from their path or
        /// URL, and all other sources are treated as a byte array. With nothing selected,
        /// SelectedImage keeps its previous value.
        /// </summary>
        private void Images_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!Images.Any() || LbxImages.SelectedItem is not Models.Images.ImageType image)
                return;

            if (image.SourceType == ImageSourceTypeCode.String)
                SelectedImage = new Models.Images.ImageType(image.Source.ToString(), imgWidth: 700);
            else
                SelectedImage = new Models.Images.ImageType((byte[])image.Source, imgWidth: 700);
        }

        /// <summary>
        /// A key press needs a selected image. Enter opens only string sources; Backspace and
        /// Delete go to ImageDelete_Click with a null sender, which removes the selected image.
        /// </summary>
        private void Images_KeyUp(object sender, KeyEventArgs e)
        {
            if (LbxImages.SelectedIndex < 0)
                return;

            switch (e.Key)
            {
                case Key.Enter when Images[LbxImages.SelectedIndex].SourceType == ImageSourceTypeCode.String:
                    try
                    {
                        // Enter opens a path or URL source with the system's default handler.
                        ManageData.StartProcess(Images[LbxImages.SelectedIndex].Source.ToString());
                    }
                    catch (Exception ex)
                    {
                        ShowToastNotification(ex.Message);
                    }
                    break;

                case Key.Back:
                case Key.Delete:
                    ImageDelete_Click(null, null);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Handles file drops from outside the application; reordering inside the list goes through
        /// the IDropTarget methods below instead.
        /// </summary>
        private void Images_Drop(object sender, DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.FileDrop))
                return;

            // The count is checked before each file. With 22 images and five valid files dropped,
            // at most two are added, and fewer if any of them fails to load.
            foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
            {
                // A folder or a file without an extension gives an empty extension, so it is
                // skipped.
                string imgExt = Path.GetExtension(path).ToLower();

                if (ValidFormats.Contains(imgExt) && Images.Count < MaxImageCount)
                {
                    AddImage(path);
                }
            }

            // Selects the first image only when nothing is selected yet, so an existing selection
            // survives the drop.
            if (LbxImages.SelectedIndex == -1 && Images.Count > 0)
                LbxImages.SelectedIndex = 0;
        }

        /// <summary>
        /// Writes every image to the folder returned by the export child window as JPEG, optionally
        /// replaces the list with the exported files, and reports the result. Any exception stops
        /// the remaining images and shows a generic error toast, and the finally block always hides
        /// the progress overlay.
        /// </summary>
        private async void ExportImages_Clicked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Export is unavailable in bulk revise mode and for an empty list.
                if (IsBulkRevise || !Images.Any())
                    return;

                var childWindow = new ChildWindows.ExportImagesChildWindow();
                var savePath = await ChildWindowManager.ShowChildWindowAsync<string>(ParentWindow, childWindow, ChildWindowManager.OverlayFillBehavior.FullWindow);

                // A null result means the child window was closed without a folder.
                if (savePath == null)
                    return;

                var linkExportedImages = childWindow.LinkExportedImages;

                var exportedImages = new List<string>();

                // The first five characters of a new GUID form a shared prefix for this run, so
                // repeated exports into the same folder do not reuse file names.
                var defaultName = Guid.NewGuid().ToString().Substring(0, 5);
                
                for (int i = 0; i < Images.Count; i++)
                {
                    // For the third of ten images the placeholders become "3" and "10".
                    var msg = ManageData.FindResource("exportimagefromto").Replace("%IMG_FROM%", (i + 1).ToString()).Replace("%IMG_TO%", Images.Count().ToString());

                    ShowFullScreenMessage?.Invoke(this, new SetFullScreenMessageEventArgs()
                    {
                        Visible = true,
                        Message = ManageData.FindResource("exportimages"),
                        SubMessage = msg
                    });

                    byte[] imageBytes = null;

                    switch (Images[i].ImageStatus)
                    {
                        case ImageTypeStatusCode.Local:
                            // Local files go through ImageService.GetCompressedImage (second
                            // argument false) before being decoded.
                            imageBytes = await ImageService.GetCompressedImage(Images[i].Source.ToString(), false);
                            break;

                        case ImageTypeStatusCode.BlobImage:
                            imageBytes = (byte[])Images[i].Source;
                            break;

                        // Hosted images are downloaded from the large-image path, not from the
                        // stored source URL.
                        case ImageTypeStatusCode.UploadedOnEbay:
                        case ImageTypeStatusCode.UploadedOnExternalHost:
                            using (HttpClient client = new HttpClient())
                            {
                                var ebpath = Images[i].GetLargeEbayImagePath();
                                imageBytes = await client.GetByteArrayAsync(ebpath);
                            }
                            break;

                        // An image with any other status leaves imageBytes null and is skipped, so
                        // the numbering in the file names can have gaps.
                        default:
                            break;
                    }

                    if (imageBytes != null)
                    {
                        // Every image is decoded with System.Drawing and written again as JPEG,
                        // whatever its original format was.
                        using var ms = new MemoryStream(imageBytes);

                        using System.Drawing.Image returnImage = System.Drawing.Image.FromStream(ms);
                        // The suffix is the zero-based list position, giving names such as
                        // PREFIX_0.jpg, PREFIX_1.jpg.
                        var exportPath = $"{savePath}\\{defaultName}_{i}.jpg";
                        returnImage.Save(exportPath, ImageFormat.Jpeg);
                        exportedImages.Add(exportPath);
                    }
                }

                // Linking replaces the whole list with the written files through
                // SetImageCollection, which also selects and previews the first one.
                if (linkExportedImages && exportedImages.Any())
                {
                    var images = new List<Models.Images.ImageType>();
                    exportedImages.ForEach(x => images.Add(new Models.Images.ImageType(x)));

                    SetImageCollection(images);
                }

                ShowToastNotificationEvent?.Invoke(this, new ToastNotificationEventArgs
                {
                    Message = ManageData.FindResource("imagessuccessfullyexported"),
                    NotificationType = NotificationType.Success
                });
            }
            catch (Exception ex)
            {
                ShowToastNotificationEvent?.Invoke(this, new ToastNotificationEventArgs
                {
                    Message = ManageData.FindResource("somethingwentwrong"),
                    NotificationType = NotificationType.Error
                });

                App.CaptureException(ex);
            }
            finally
            {
                ShowFullScreenMessage?.Invoke(this, new SetFullScreenMessageEventArgs() { Visible = false });
            }
        }

        private void OpenCopyImages_Click(object sender, MouseButtonEventArgs e)
        { OpenCopyImagesEvent?.Invoke(this, e); }

        /// <summary>
        /// Opens the video's UploadPath, which is either the chosen local file or the thumbnail URL
        /// set by SetVideoDetails. Failures are swallowed.
        /// </summary>
        private void ShowVideo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ((VideoDetails == null))
                    return;

                ManageData.StartProcess(VideoDetails.UploadPath);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Moves the selected image one place up and keeps it selected. For the first image (index
        /// 0) or no selection (index -1) the target index is -1 or less, so nothing happens.
        /// </summary>
        private void ImageShiftUp_Click(object sender, RoutedEventArgs e)
        {
            var selIndex = LbxImages.SelectedIndex - 1;

            if (selIndex <= -1)
                return;

            // The item is removed and inserted again because the collection is changed this way
            // here; the selection is then set to the new position.
            var selectedItem = Images[LbxImages.SelectedIndex];
            Images.RemoveAt(LbxImages.SelectedIndex);
            Images.Insert(selIndex, selectedItem);
            LbxImages.SelectedIndex = selIndex;
        }

        /// <summary>
        /// Moves the selected image one place down. The first test catches "no selection"; the
        /// second catches the last position, where index + 1 equals the item count.
        /// </summary>
        private void ImageShiftDown_Click(object sender, RoutedEventArgs e)
        {
            var selIndex = LbxImages.SelectedIndex + 1;

            if (LbxImages.SelectedIndex < 0 || selIndex >= LbxImages.Items.Count)
                return;

            var selectedItem = Images[LbxImages.SelectedIndex];
            Images.RemoveAt(LbxImages.SelectedIndex);
            Images.Insert(selIndex, selectedItem);
            LbxImages.SelectedIndex = selIndex;
        }

        /// <summary>
        /// A delete button inside a list entry passes that entry as its DataContext, so that entry
        /// is removed; the keyboard path has no sender and removes the selected index instead.
        /// </summary>
        private void ImageDelete_Click(object sender, MouseButtonEventArgs e)
        {
            if (sender is FrameworkElement fe && fe.DataContext is Models.Images.ImageType it)
                Images.Remove(it);
            else if (LbxImages.SelectedIndex >= 0)
                Images.RemoveAt(LbxImages.SelectedIndex);

            // Afterwards the first image is selected again; with an empty list the preview is
            // cleared explicitly, because the selection handler would leave it unchanged.
            if (Images.Count > 0)
                LbxImages.SelectedIndex = 0;
            else if (!Images.Any())
                SelectedImage = null;
        }

        /// <summary>
        /// Clears all images after a confirmation dialog, unless the settings hide information
        /// messages, in which case it clears at once. Any exception is swallowed.
        /// </summary>
        private async void DeleteAllImagesClicked(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!SettingsHelper.Settings.MngItemSettings.HideInformationMessages)
                {
                    // Dispatcher.Invoke returns the Task of the async lambda, and awaiting that
                    // Task gives the dialog result.
                    var deleteResult = await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        return await DialogManager.ShowMessageAsync(this.ParentWindow, ManageData.FindResource("deleteallimages"), ManageData.FindResource("deleteallimagestext"), MessageDialogStyle.AffirmativeAndNegative, new MetroDialogSettings()
                        {
                            AffirmativeButtonText = ManageData.FindResource("delete"),
                            NegativeButtonText = ManageData.FindResource("cancel"),
                            ColorScheme = MetroDialogColorScheme.Accented,
                            AnimateHide = false,
                            AnimateShow = false
                        });
                    });
                    if (deleteResult != MessageDialogResult.Affirmative)
                        return;
                }

                ClearControl();
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// Steps back through the images with wrap-around: from index 0 of five images the
        /// selection goes to 4.
        /// </summary>
        private void ChangeImageLeft_Click(object sender, RoutedEventArgs e)
        {
            var selIndex = LbxImages.SelectedIndex - 1;

            LbxImages.SelectedIndex = selIndex > -1 ? selIndex : Images.Count - 1;
        }

        /// <summary>
        /// Steps forward with wrap-around: from index 4 of five images the selection goes back to
        /// 0.
        /// </summary>
        private void ChangeImageRight_Click(object sender, RoutedEventArgs e)
        {
            var selIndex = LbxImages.SelectedIndex + 1;

            LbxImages.SelectedIndex = selIndex < Images.Count ? selIndex : 0;
        }

        /// <summary>
        /// Only path or URL previews can be opened; the URL is first passed through
        /// Utilities.EnlargeEbayImageURL. Byte-array images do nothing.
        /// </summary>
        private void ShowImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (SelectedImage?.SourceType == ImageSourceTypeCode.String)
                {
                    ManageData.StartProcess(Utilities.EnlargeEbayImageURL(SelectedImage.Source.ToString()));
                }
            }
            catch (Exception ex)
            {
                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
        }

        private void ShowImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ShowImage_Click(sender, e);
        }

        /// <summary>
        /// Lets the user pick a video file and records it as pending upload. The last used folder
        /// is reused, reset to the desktop when it no longer exists, and saved when it changes.
        /// </summary>
        private void AddVideo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!Directory.Exists(SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath))
                    SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                OpenFileDialog dlgOpenFile = new()
                {
                    Multiselect = true,
                    InitialDirectory = SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath,
                    FilterIndex = 2,
                    Filter = "MPEG-4 Video(*.mp4;*.m4a;*.m4b;*.mov)|*.mp4;*.m4a;*.m4b;*.mov",
                    RestoreDirectory = true
                };

                // Only FileName, the first chosen file, is used for the video.
                if (dlgOpenFile.ShowDialog() == true && dlgOpenFile.FileName != null)
                {
                    var videoDetails = new VideoDetailsType()
                    {
                        Status = VideoStatusCodeType.PENDING_UPLOAD,
                        UploadPath = dlgOpenFile.FileName
                    };

                    SetVideoDetails(videoDetails);

                    if (SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath != Path.GetDirectoryName(dlgOpenFile.FileName))
                    {
                        SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Path.GetDirectoryName(dlgOpenFile.FileName);
                        SettingsHelper.Settings.Save();
                    }
                }
            }
            catch (FileNotFoundException ex)
            {
                // The folder is reset to the desktop here, but the settings are not saved in this
                // path.
                SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);

                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
        }

        /// <summary>
        /// The first click removes a shown video. In bulk revise mode a later click with no video
        /// sets DeleteVideo, because removing the video through SetVideoDetails also clears that
        /// flag.
        /// </summary>
        private void DeleteVideo_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (VideoDetails != null)
                SetVideoDetails(null);
            else if (IsBulkRevise)
                DeleteVideo = true;
        }

        /// <summary>
        /// Adds the chosen image files in order up to MaxImageCount, applying rotation, and
        /// remembers the folder of the first chosen file for the next dialog.
        /// </summary>
        private void AddLocalImage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Directory.Exists(SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath))
                    SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);

                OpenFileDialog dlgOpenFile = new()
                {
                    Multiselect = true,
                    InitialDirectory = SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath,
                    FilterIndex = 2,
                    Filter = "Image Files(*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG,*.WEBP)|*.BMP;*.JPG;*.GIF;*.PNG;*.TIF;*.JPEG;*.WEBP",
                    RestoreDirectory = true
                };
                
                if (dlgOpenFile.ShowDialog() == true && dlgOpenFile.FileNames != null)
                {
                    foreach (var path in dlgOpenFile.FileNames)
                    {
                        // Checked for each file, so any files past the limit are skipped silently.
                        if (Images.Count < MaxImageCount)
                        {
                            AddImage(path, true);
                        }
                    }

                    if (SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath != Path.GetDirectoryName(dlgOpenFile.FileName))
                    {
                        SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Path.GetDirectoryName(dlgOpenFile.FileName);
                        SettingsHelper.Settings.Save();
                    }
                }

                // Runs whether or not the dialog was confirmed, so an existing unselected list
                // also gets its first image selected.
                if (LbxImages.SelectedIndex == -1 && Images.Count > 0)
                    LbxImages.SelectedIndex = 0;
            }
            catch (FileNotFoundException ex)
            {
                SettingsHelper.Settings.MngItemSettings.LastImageDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);

                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
        }

        /// <summary>
        /// Opens the URL editor with the limit and a copy of the current list. The result pairs an
        /// image Id (Key) with a URL (Value).
        /// </summary>
        private async void AddURLImage(object sender, RoutedEventArgs e)
        {
            try
            {
                var childWindow = new ChildWindows.ManageImageUrlsChildWindow(MaxImageCount, Images.ToList());

                var res = await ChildWindowManager.ShowChildWindowAsync<List<KeyStringValueType>>(ParentWindow, childWindow, ChildWindowManager.OverlayFillBehavior.FullWindow);

                if (res is not List<KeyStringValueType> images)
                    return;

                foreach (var image in images)
                {
                    // An unknown key is a new URL and is appended without rotation. A known key
                    // with a changed URL is updated in place and its details and bitmap are
                    // rebuilt.
                    var currentImage = Images.FirstOrDefault(x => x.Id == image.Key);

                    if (currentImage == null)
                    {
                        AddImage(image.Value, false);
                        continue;
                    }

                    if (currentImage.Source.ToString() != image.Value)
                    {
                        currentImage.Source = image.Value;
                        currentImage.InitImageDetails();
                        currentImage.InitBitmapSource();
                    }
                }

                // Remove old hosted images
                Images.ToList().Where(x => !images.Any(y => y.Key == x.Id) && x.IsHosted)?.All(i => Images.Remove(i));

                // In-place source changes raise no collection notification, so the list view is
                // refreshed by hand; the preview is then rebuilt because the selected image may
                // have a new source.
                LbxImages.Items.Refresh();

                Images_SelectionChanged(null, null);

                if (LbxImages.SelectedIndex == -1 && Images.Any())
                    LbxImages.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
        }

        private void AddImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            AddLocalImage_Click(null, null);
        }

        /// <summary>
        /// The button's Tag picks the direction: "Left" turns the previewed image -90 degrees and
        /// "Right" turns it 90 degrees; other tags do nothing.
        /// </summary>
        private void RotateImage_Click(object sender, RoutedEventArgs e)
        {
            if (sender is not FrameworkElement ele)
                return;

            switch (ele.Tag.ToString())
            {
                case "Left":
                    RotateImage((float)-90.0, SelectedImage);
                    break;

                case "Right":
                    RotateImage((float)90.0, SelectedImage);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Rotates an image by the given degrees. Only images with Local or BlobImage status are
        /// changed. A path source has its file rotated on disk, and a byte-array source gets new
        /// bytes. A failed rotation shows a toast and leaves the image unchanged.
        /// </summary>
        private void RotateImage(float degrees, Models.Images.ImageType image)
        {
            try
            {
                if (image == null || (image.ImageStatus != ImageTypeStatusCode.Local && image.ImageStatus != ImageTypeStatusCode.BlobImage))
                {
                    return;
                }

                Cursor = Cursors.Wait;

                if (image.SourceType == ImageSourceTypeCode.String)
                {
                    if (!ImageService.RotateImage(image.Source.ToString(), degrees))
                    {
                        ShowToastNotification(ManageData.FindResource("operationcouldnotperformed"));
                        return;
                    }
                }
                else
                {
                    var newBytes = ImageService.RotateImage((byte[])image.Source, degrees);

                    if (newBytes == null)
                    {
                        ShowToastNotification(ManageData.FindResource("operationcouldnotperformed"));
                        return;
                    }

                    image.Source = newBytes;
                }
                
                // When the preview copy was rotated, its new source is copied to the selected list
                // entry and the preview is rebuilt; images rotated during AddImage skip this step.
                if (SelectedImage == image)
                {
                    if (LbxImages.SelectedItem is Models.Images.ImageType selItem)
                    {
                        selItem.Source = image.Source;
                    }
                    Images_SelectionChanged(null, null);
                }

                return;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);

                ShowToastNotification(ManageData.FindResource("somethingwentwrong"));
            }
            finally
            {
                // Restores the normal cursor after every path, including the early returns and
                // exceptions.
                Cursor = Cursors.Arrow;
            }
        }

        #endregion Event Handlers

        #region Drag & Drop

        /// <summary>
        /// Offers an insert-and-move drop only when an image is dragged over another image in the
        /// list; for any other data no adorner or effect is set.
        /// </summary>
        void IDropTarget.DragOver(IDropInfo dropInfo)
        {
            if (dropInfo.Data is not Models.Images.ImageType || dropInfo.TargetItem is not Models.Images.ImageType)
                return;

            dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
            dropInfo.Effects = DragDropEffects.Move;
        }

        /// <summary>
        /// Moves an image within the list. The source item is removed before inserting, so an
        /// insert position behind the source moves up by one. With three images, dragging the
        /// first to the end gives InsertIndex 3; after removal it goes in at 2.
        /// </summary>
        void IDropTarget.Drop(IDropInfo dropInfo)
        {
            if (dropInfo.Data is Models.Images.ImageType image)
            {
                var insertIndex = dropInfo.InsertIndex;
                if (insertIndex >= 0)
                {
                    // The source index from the drag info is used for the removal, so the dragged
                    // item is taken from its original position before the adjusted insert.
                    Images.RemoveAt(dropInfo.DragInfo.SourceIndex);

                    if (dropInfo.DragInfo.SourceIndex < insertIndex)
                        insertIndex--;

                    Images.Insert(insertIndex, image);
                }

                // The selection follows the moved image to its new index.
                LbxImages.SelectedIndex = insertIndex;
            }
        }

        /// <summary>
        /// No enter or leave handling is needed; DragOver decides on each movement.
        /// </summary>
        void IDropTarget.DragEnter(IDropInfo dropInfo) { }
        void IDropTarget.DragLeave(IDropInfo dropInfo) { }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores a value and raises PropertyChanged only when it differs by the default equality
        /// comparer, and returns whether it changed. Assigning the same reference again raises
        /// nothing, so an object that was changed in place is not re-announced this way.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion INotifyPropertyChanged
        
    }
}
