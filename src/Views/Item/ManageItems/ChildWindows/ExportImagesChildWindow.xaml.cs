using System;
using System.IO;
using System.Windows;
using Microsoft.Win32;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Chooses the folder the item's pictures are exported to. The result is the folder; null when
/// cancelled. LinkExportedImages asks to use the exported files as the item's pictures.
/// </summary>
public partial class ExportImagesChildWindow
{
	public string FolderPath { get; set; }

	public bool LinkExportedImages { get; set; }

	public ExportImagesChildWindow()
	{
		InitializeComponent();
		FolderPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
		DataContext = this;
	}

	private void Browse_Click(object sender, RoutedEventArgs e)
	{
		OpenFolderDialog dialog = new OpenFolderDialog
		{
			InitialDirectory = Directory.Exists(FolderPath) ? FolderPath : null
		};

		if (dialog.ShowDialog() == true)
		{
			FolderPath = dialog.FolderName;
			DataContext = null;
			DataContext = this;
		}
	}

	private void Export_Click(object sender, RoutedEventArgs e)
	{
		if (string.IsNullOrWhiteSpace(FolderPath) || !Directory.Exists(FolderPath))
		{
			Browse_Click(sender, e);
			return;
		}

		ChildWindowResult = FolderPath;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
