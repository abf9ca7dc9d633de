using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using Notification.Wpf;
using rensatro.Models;
using rensatro.Models.Ebay.Account;
using rensatro.Models.Events;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Http.Ebay.Request;
using rensatro.Views.Item.ManageItems.ChildWindows;
using rensatro.Views.Item.ManageItems.UserControls;

namespace rensatro.Views.Item.ManageItems;

/// <summary>
/// The business policies of the account (payment, shipping, return) with all settings of the
/// selected one. The policies are kept on eBay; "reload" fetches them again, saving or deleting the
/// selected one changes it there, and the item editor syncs its shipping and return tabs after this
/// window closes.
/// </summary>
public partial class ManagePoliciesWindow : MetroWindow
{
	public List<PaymentPolicyType> PaymentPolicies { get; set; }

	public List<FulfillmentPolicyType> FulfillmentPolicies { get; set; }

	public List<ReturnPolicyType> ReturnPolicies { get; set; }

	/// <summary>
	/// The return periods offered for a return policy (Key is eBay's option, e.g. "Days_30"): the
	/// site details hold no return options, so these are the ones of the item editor's return tab.
	/// </summary>
	public List<KeyStringValueType> ReturnsWithinValues => ReturnsControl.ReturnsWithinOptions;

	public ReturnShippingCostPayerCode[] ReturnShippingCostPayers { get; } = Enum.GetValues<ReturnShippingCostPayerCode>();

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

	/// <summary>
	/// The policy selected on the open tab; null when none is.
	/// </summary>
	private AbstractPolicyType SelectedPolicy()
	{
		ListBox listBox = TcPolicies.SelectedIndex switch
		{
			0 => LbxPaymentPolicies,
			1 => LbxFulfillmentPolicies,
			2 => LbxReturnPolicies,
			_ => null
		};

		return listBox?.SelectedItem as AbstractPolicyType;
	}

	private void Policies_SelectionChanged(object sender, SelectionChangedEventArgs e)
	{
		// Raised once while the XAML loads, before the details and edit boxes exist.
		if (GrdEdit == null)
		{
			return;
		}

		AbstractPolicyType policy = SelectedPolicy();
		TbDetails.Text = ManagePolicyDetailsChildWindow.GetDetails(policy);

		GrdEdit.IsEnabled = policy != null;
		TbName.Text = policy?.Name;
		TbDescription.Text = policy?.Description;

		ReturnPolicyType returnPolicy = policy as ReturnPolicyType;
		PnlReturnFields.Visibility = returnPolicy != null ? Visibility.Visible : Visibility.Collapsed;
		ChkReturnsAccepted.IsChecked = returnPolicy?.ReturnsAccepted == true;
		// A period that is not among the options leaves the box empty, and saving then keeps it.
		CmbReturnsWithin.SelectedItem = ReturnsWithinValues.FirstOrDefault(x => x.Key == returnPolicy?.ReturnPeriod?.GetReturnWithinValue());
		CmbReturnShippingCostPayer.SelectedItem = returnPolicy?.ReturnShippingCostPayer;
	}

	/// <summary>
	/// Writes the edit boxes into the selected policy and sends it to eBay.
	/// </summary>
	private async void Save_Click(object sender, RoutedEventArgs e)
	{
		AbstractPolicyType policy = SelectedPolicy();
		if (policy == null)
		{
			return;
		}

		policy.Name = TbName.Text;
		policy.Description = string.IsNullOrWhiteSpace(TbDescription.Text) ? null : TbDescription.Text;

		await ChangeAndReload(async context =>
		{
			switch (policy)
			{
				case PaymentPolicyType payment:
					await new UpdatePaymentPolicyRequest(context).Execute(payment);
					break;
				case FulfillmentPolicyType fulfillment:
					await new UpdateFulfillmentPolicyRequest(context).Execute(fulfillment);
					break;
				case ReturnPolicyType returnPolicy:
					returnPolicy.ReturnsAccepted = ChkReturnsAccepted.IsChecked == true;
					if (CmbReturnsWithin.SelectedItem is KeyStringValueType period)
					{
						returnPolicy.ReturnPeriod ??= new TimeDuration();
						returnPolicy.ReturnPeriod.SetReturnWithinValue(period.Key);
					}
					returnPolicy.ReturnShippingCostPayer = CmbReturnShippingCostPayer.SelectedItem as ReturnShippingCostPayerCode?;
					await new UpdateReturnPolicyRequest(context).Execute(returnPolicy);
					break;
			}
		});
	}

	/// <summary>
	/// Deletes the selected policy on eBay after the user confirms.
	/// </summary>
	private async void Delete_Click(object sender, RoutedEventArgs e)
	{
		AbstractPolicyType policy = SelectedPolicy();
		if (policy == null)
		{
			return;
		}

		if (await ManageData.ShowMessageDialogAsync(this, ManageData.FindResource("areyousure"), ManageData.FindResource("deletepolicytext"),
			    ManageData.FindResource("delete"), ManageData.FindResource("cancel")) != MessageDialogResult.Affirmative)
		{
			return;
		}

		long profileId = policy switch
		{
			PaymentPolicyType payment => payment.LongID(),
			FulfillmentPolicyType fulfillment => fulfillment.LongID(),
			ReturnPolicyType returnPolicy => returnPolicy.LongID(),
			_ => 0
		};

		await ChangeAndReload(context => new RemoveProfileRequest(context).Execute(profileId));
	}

	/// <summary>
	/// Sends a change to eBay and then reloads the policies. A back-end error shows its own text,
	/// any other failure is reported and shown as a general error; the lists are not reloaded
	/// then, so a failed save keeps the edits in the selected policy until the next reload.
	/// </summary>
	private async Task ChangeAndReload(Func<RequestContext, Task> change)
	{
		try
		{
			GrdEdit.IsEnabled = false;
			BtnReload.IsEnabled = false;
			await NotificationService.RunShowingErrors(async () =>
			{
				await change(new RequestContext(SettingsHelper.Settings.AccountSettings.SiteID, UserData.AccountInformation.AccountID));
				await PolicyService.LoadPolicies();
				InitPolicies();
			}, WindowToastCodeType.ManagePolicyToast);
		}
		finally
		{
			GrdEdit.IsEnabled = SelectedPolicy() != null;
			BtnReload.IsEnabled = true;
		}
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
