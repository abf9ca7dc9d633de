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
		Details = GetDetails(policy);
		TbBusinessPolicy.Visibility = isBusinessPolicy ? Visibility.Visible : Visibility.Collapsed;
		ShowCloseButton = showCloseButton;
		DataContext = this;
	}

	/// <summary>
	/// A policy's settings as indented JSON without empty values; null for no policy.
	/// </summary>
	public static string GetDetails(object policy)
	{
		return policy == null ? null : JsonConvert.SerializeObject(policy, Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}
}
