using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Lists messages (eBay errors and warnings, CSV logs) under a title and an explanation, with a
/// button that copies them all.
/// </summary>
public partial class ShowMessagesChildWindow
{
	public List<string> Messages { get; set; }

	public string Text { get; set; }

	public ShowMessagesChildWindow(IEnumerable<string> messages, string title, string text)
	{
		InitializeComponent();
		Messages = messages?.ToList() ?? new List<string>();
		Title = title;
		Text = text;
		DataContext = this;
	}

	private void Copy_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			Clipboard.SetText(string.Join(Environment.NewLine, Messages));
		}
		catch (Exception)
		{
		}
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
