using System.Windows;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Asks for the notes of the selected vehicles of the parts compatibility list. The result is the
/// text (empty clears the notes); null when cancelled.
/// </summary>
public partial class CompatibilityNotesChildWindow
{
	public string Notes { get; set; }

	public CompatibilityNotesChildWindow()
	{
		InitializeComponent();
		DataContext = this;
	}

	private void Accept_Click(object sender, RoutedEventArgs e)
	{
		ChildWindowResult = Notes?.Trim() ?? "";
		Close();
	}

	private void Cancel_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
