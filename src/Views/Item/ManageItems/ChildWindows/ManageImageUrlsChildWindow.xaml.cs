using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using rensatro.Models;
using rensatro.Models.Images;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Edits the web addresses of the item's hosted pictures and adds new ones. The result holds one
/// entry per address: Key is the Id of the existing picture (null for a new address) and Value the
/// address. Hosted pictures missing from it are removed by the caller. Null when cancelled.
/// </summary>
public partial class ManageImageUrlsChildWindow : INotifyPropertyChanged
{
	private readonly int _MaxImageCount;

	private readonly int _OtherImageCount;

	private string _NewUrl;

	public ObservableCollection<KeyStringValueType> Urls { get; set; }

	public string NewUrl
	{
		get
		{
			return _NewUrl;
		}
		set
		{
			_NewUrl = value;
			OnPropertyChanged();
		}
	}

	public ManageImageUrlsChildWindow(int maxImageCount, List<ImageType> images)
	{
		InitializeComponent();
		_MaxImageCount = maxImageCount;
		_OtherImageCount = images.Count(x => !x.IsHosted);
		Urls = new ObservableCollection<KeyStringValueType>(images.Where(x => x.IsHosted)
			.Select(x => new KeyStringValueType { Key = x.Id, Value = x.Source?.ToString() }));
		DataContext = this;
	}

	private void AddUrl_Click(object sender, RoutedEventArgs e)
	{
		string url = NewUrl?.Trim();
		if (string.IsNullOrEmpty(url))
		{
			return;
		}

		if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
		{
			TbError.Text = "Please enter a web address (http or https).";
			return;
		}

		if (_OtherImageCount + Urls.Count >= _MaxImageCount)
		{
			TbError.Text = $"An item can have at most {_MaxImageCount} pictures.";
			return;
		}

		TbError.Text = null;
		Urls.Add(new KeyStringValueType { Key = null, Value = url });
		NewUrl = null;
	}

	private void RemoveUrl_Click(object sender, RoutedEventArgs e)
	{
		if ((sender as FrameworkElement)?.Tag is KeyStringValueType url)
		{
			Urls.Remove(url);
		}
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		ChildWindowResult = Urls.Where(x => !string.IsNullOrWhiteSpace(x.Value))
			.Select(x => new KeyStringValueType { Key = x.Key, Value = x.Value.Trim() }).ToList();
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}

	public event PropertyChangedEventHandler PropertyChanged;

	protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}
