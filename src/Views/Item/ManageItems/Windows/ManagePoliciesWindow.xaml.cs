using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using Notification.Wpf;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Events;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Views.Item.ManageItems.ChildWindows;

namespace rensatro.Views.Item.ManageItems;

/// <summary>
/// The business policies of the account (payment, shipping, return) with all settings of the
/// selected one. The policies are kept on eBay; "reload" fetches them again, and the item editor
/// syncs its shipping and return tabs after this window closes.
/// </summary>
public partial class ManagePoliciesWindow : MetroWindow
{
	public List<PaymentPolicyType> PaymentPolicies { get; set; }

	public List<FulfillmentPolicyType> FulfillmentPolicies { get; set; }

	public List<ReturnPolicyType> ReturnPolicies { get; set; }

	public ManagePoliciesWindow()
	{
		InitializeComponent();
		InitPolicies();
	}

	/// <summary>
	/// Opens on the tab of the policy type and selects the policy of the given id.
	/// </summary>
	public ManagePoliciesWindow(PolicyActionEventArgs e) : this()
	{
		switch (e.Type)
		{
			case PolicyTypeCodeType.FULFILLMENT:
				TcPolicies.SelectedIndex = 1;
				LbxFulfillmentPolicies.SelectedItem = FulfillmentPolicies.FirstOrDefault(x => x.FulfillmentPolicyID == e.PolicyId);
				break;
			case PolicyTypeCodeType.RETURN:
				TcPolicies.SelectedIndex = 2;
				LbxReturnPolicies.SelectedItem = ReturnPolicies.FirstOrDefault(x => x.ReturnPolicyID == e.PolicyId);
				break;
		}
	}

	private void InitPolicies()
	{
		PaymentPolicies = PolicyService.PaymentPolicies.ToList();
		FulfillmentPolicies = PolicyService.FulfillmentPolicies.ToList();
		ReturnPolicies = PolicyService.ReturnPolicies.ToList();
		DataContext = null;
		DataContext = this;
	}

	private void Policies_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Raised once while the XAML loads, before the details box exists.
		if (TbDetails == null)
		{
			return;
		}

		ListBox listBox = TcPolicies.SelectedIndex switch
		{
			0 => LbxPaymentPolicies,
			1 => LbxFulfillmentPolicies,
			2 => LbxReturnPolicies,
			_ => null
		};

		TbDetails.Text = ManagePolicyDetailsChildWindow.GetDetails(listBox?.SelectedItem);
	}

	private async void Reload_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			BtnReload.IsEnabled = false;
			await PolicyService.LoadPolicies();
			InitPolicies();
		}
		catch (Exception ex)
		{
			NotificationService.ShowWindowToast(WindowToastCodeType.ManagePolicyToast, ManageData.FindResource("somethingwentwrong"), NotificationType.Error);
			App.CaptureException(ex);
		}
		finally
		{
			BtnReload.IsEnabled = true;
		}
	}

	private void Close_Click(object sender, RoutedEventArgs e)
	{
		Close();
	}

	private void Window_KeyDown(object sender, KeyEventArgs e)
	{
		if (e.Key == Key.Escape)
		{
			e.Handled = true;
			Close();
		}
	}
}
