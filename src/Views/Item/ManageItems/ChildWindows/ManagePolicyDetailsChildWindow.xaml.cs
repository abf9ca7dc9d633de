using System.Windows;
using Newtonsoft.Json;
using rensatro.Models.Ebay.Account;

namespace rensatro.Views.Item.ManageItems.ChildWindows;

/// <summary>
/// Shows every setting of a shipping or return policy.
/// </summary>
public partial class ManagePolicyDetailsChildWindow
{
	public AbstractPolicyType Policy { get; set; }

	public string Details { get; set; }

	public ManagePolicyDetailsChildWindow(AbstractPolicyType policy, bool isBusinessPolicy, bool showCloseButton)
	{
		InitializeComponent();
		Policy = policy;
		Details = policy == null ? null : JsonConvert.SerializeObject(policy, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
		TbBusinessPolicy.Visibility = isBusinessPolicy ? Visibility.Visible : Visibility.Collapsed;
		ShowCloseButton = showCloseButton;
		DataContext = this;
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
