using System;
using System.Linq;
using System.Windows;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Takes a list of KType numbers (vehicle numbers of the German market) for the parts
/// compatibility list. The result is the distinct numbers; null when cancelled.
/// </summary>
public partial class KTypeImportChildWindow
{
	public string KTypes { get; set; }

	public KTypeImportChildWindow()
	{
		InitializeComponent();
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		var kTypes = (KTypes ?? "").Split(new[] { '\r', '\n', ' ', '\t', ',', ';' }, StringSplitOptions.RemoveEmptyEntries).Distinct().ToList();
		string invalid = kTypes.FirstOrDefault(x => !x.All(char.IsDigit));
		if (invalid != null)
		{
			TbError.Text = $"\"{invalid}\" is not a KType number.";
			return;
		}

		ChildWindowResult = kTypes;
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
