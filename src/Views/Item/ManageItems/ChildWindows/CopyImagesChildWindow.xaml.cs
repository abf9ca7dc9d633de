using System.Collections.Generic;
using System.Linq;
using System.Windows;
using rensatro.Models.Helper;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Copies the pictures of one entry (the item or a variation value) to other entries, added after
/// their own pictures or replacing them. The result is the given list with the changed pictures;
/// null when cancelled.
/// </summary>
public partial class CopyImagesChildWindow
{
	public class KeyRow
	{
		public VariationTypeImageType Key { get; set; }

		public bool IsChecked { get; set; }
	}

	private readonly List<VariationTypeImageType> _Keys;

	public List<KeyRow> Keys { get; set; }

	public KeyRow Source { get; set; }

	public bool ReplaceImages { get; set; }

	public CopyImagesChildWindow(List<VariationTypeImageType> keys)
	{
		InitializeComponent();
		_Keys = keys;
		Keys = keys.Select(x => new KeyRow { Key = x }).ToList();
		Source = Keys.FirstOrDefault();
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		if (Source != null)
		{
			foreach (KeyRow target in Keys.Where(x => x.IsChecked && x != Source))
			{
				target.Key.Images = ReplaceImages
					? Source.Key.Images.ToList()
					: target.Key.Images.Concat(Source.Key.Images).ToList();
			}
		}

		ChildWindowResult = _Keys;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
