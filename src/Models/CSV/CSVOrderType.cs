/*
 * Holds one order as a flat, mutable record of order, payment, shipping, item and buyer values,
 * plus a status message and a process status. Plain property setters raise no change notification;
 * only SetProcessStatus and UpdatePropertyChanged notify listeners, and they report every property
 * as changed at once.
 */
using rensatro.Models.Ebay.Trading;
using System;
using System.ComponentModel;

namespace rensatro.Models.CSV;

public class CSVOrderType : INotifyPropertyChanged
{
    public string? OrderID { get; set; }
    public string? PrivateNotes { get; set; }
    public DateTime? CreatedTime { get; set; }
    public double? TotalValue { get; set; }
    public CurrencyCodeType? Currency { get; set; }
    public double? SubtotalValue { get; set; }
    public int? QuantityPurchased { get; set; }
    public bool? Paid { get; set; }
    public DateTime? PaidTime { get; set; }
    public BuyerPaymentMethodCodeType? PaymentMethod { get; set; }
    public bool? Shipped { get; set; }
    public DateTime? ShippedTime { get; set; }
    public string? ShipmentTrackingNumber { get; set; }
    public string? ShippingCarrier { get; set; }
    public int? ItemCount { get; set; }
    public string? ItemID { get; set; }
    public string? ItemTitle { get; set; }
    public string? SKU { get; set; }
    public bool? HasProblem { get; set; }
    public string? BuyerName { get; set; }
    public string? BuyerFirstName { get; set; }
    public string? BuyerLastName { get; set; }
    public string? Street { get; set; }
    public string? AddressAddition { get; set; }
    public string? CityName { get; set; }
    public string? StateOrProvince { get; set; }
    public string? CountryName { get; set; }
    public string? Country { get; set; }
    public string? PostalCode { get; set; }
    public string? Phone { get; set; }
    public string? Email { get; set; }
    public string? BuyerUserID { get; set; }
    public string? BuyerCheckoutMessage { get; set; }
    public string? SLShipmentNumber { get; set; }
    public string? Message { get; set; }
    /// <summary>
    /// Unlike the other fields this is not nullable, so a new instance starts at the enum's default
    /// value.
    /// </summary>
    public ProcessStatusCodeType ProcessStatus { get; set; }

    /// <summary>
    /// Sets both Message and ProcessStatus before raising a single notification, so listeners never
    /// see one updated without the other.
    /// </summary>
    public void SetProcessStatus(string m, ProcessStatusCodeType mc)
    {
        Message = m;
        ProcessStatus = mc;
        UpdatePropertyChanged();
    }

    public void UpdatePropertyChanged()
    {
        // Passing an empty property name tells INotifyPropertyChanged listeners that all
        // properties may have changed.
        RaisePropertyChanged("");
    }

    /// <summary>
    /// Keeps the event's delegate field out of serialization, so subscribers are not serialized
    /// along with the order.
    /// </summary>
    [field: NonSerializedAttribute()]
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void RaisePropertyChanged(String propertyName)
    {
        // Does nothing when no handler is subscribed.
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
