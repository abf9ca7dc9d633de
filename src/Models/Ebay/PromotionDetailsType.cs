using System;
using System.ComponentModel;

namespace rensatro.Models.Ebay;

/// <summary>
/// Details about a seller's promotion.
/// </summary>
public class PromotionDetailsType : INotifyPropertyChanged
{
    /// <summary>
    /// Identifier of the seller's promotion.
    /// </summary>
    public string? PromotionID { get; set; }

    /// <summary>
    /// The promotion type. Valid value(s):
    /// DiscountPriorityDiscount
    /// </summary>
    public PromotionTypeCode PromotionType { get; set; }

    /// <summary>
    /// The name of the promotion.
    /// </summary>
    public string? Name { get; set; }

    /// <summary>
    /// The description of the promotion.
    /// </summary>
    public string? Description { get; set; }

    /// <summary>
    /// The start date of the promotion.
    /// </summary>
    public DateTime StartDate { get; set; }

    /// <summary>
    /// The end date of the promotion.
    /// </summary>
    public DateTime EndDate { get; set; }

    /// <summary>
    /// This is the eBay marketplace ID of the site where the promotion is available.
    /// </summary>
    public string? MarketplaceID { get; set; }

    /// <summary>
    /// This value is populated with the current status of the promotion. Valid value(s):
    /// ActiveScheduledExpired
    /// </summary>
    public PromotionStatusCode PromotionStatus { get; set; }

    /// <summary>
    /// The promotion banner URL.
    /// </summary>
    public string? PromotionImageURL { get; set; }

    /// <summary>
    /// Priority that a seller can designate for a promotion.
    /// </summary>
    public string? Priority { get; set; }

    /// <summary>
    /// URI for obtaining more detailed information about the promotion.
    /// </summary>
    public string? PromotionHref { get; set; }

    /// <summary>
    /// Auto-properties here raise no change events on their own, so call this after changing
    /// values. An empty property name tells WPF bindings that every property may have changed.
    /// </summary>
    public void UpdatePropertyChanged()
    {
        RaisePropertyChanged("");
    }

    /// <summary>
    /// Applies NonSerialized to the compiler-generated event field, so subscribed views are left
    /// out of serialized data.
    /// </summary>
    [field: NonSerialized]
    public event PropertyChangedEventHandler? PropertyChanged;

    protected virtual void RaisePropertyChanged(string propertyName)
    {
        // With no subscribers the event is null, and nothing is raised.
        this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
