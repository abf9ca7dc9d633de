using System.Globalization;
using rensatro.Services.Data;
// ReSharper disable NotAccessedField.Global

namespace rensatro.Models.Ebay.Account
{
  /// <summary>
  /// The type that defines the policy's category type.
  /// </summary>
  [Serializable]
  public abstract class AbstractPolicyType
  {
    /// <summary>
    /// The category types to which the policy applies.
    /// </summary>
    public List<CategoryType>? CategoryTypes { get; set; }
    /// <summary>
    /// Thie field represents the seller-defined description of a policy.
    /// </summary>
    public string? Description { get; set; }
    /// <summary>
    /// This field indicates the eBay marketplace where the policy is being assigned.
    /// </summary>
    public string MarketplaceId { get; set; } // Enum : MarketplaceIdEnum
    /// <summary>
    /// Each policy must be given a name for future reference. This field represents
    /// the policy's name.
    /// </summary>
    public string Name { get; set; }
    /// <summary>
    /// This field is the name of the policy that concatenates the name of the policy
    /// and if it is the default category.
    /// </summary>
    public string DisplayName { get; set; }

    /// <summary>
    /// This field indicates whether the policy is a site-wide default policy (true) or
    /// not (false).
    /// </summary>
    // ReSharper disable once ConvertPropertyToExpressionBody
    public bool IsDefault()
    {
      // A policy with no category types is never reported as default.
      if (CategoryTypes == null) return false;
      // A single entry with Default set to true makes the whole policy default, whatever that
      // entry's Name is.
      return CategoryTypes.Any(x => x.Default);
    }

    /// <summary>
    /// Replaces the whole list with one ALL_EXCLUDING_MOTORS_VEHICLES entry and drops every other
    /// entry, such as MOTORS_VEHICLES. SetDefault(false) still leaves a non-null list, so IsDefault
    /// then returns false instead of taking its null path.
    /// </summary>
    public void SetDefault(bool isDefault) {
      CategoryTypes = new List<CategoryType> {
        new() { Name = "ALL_EXCLUDING_MOTORS_VEHICLES", Default = isDefault }
      };
    }

    /// <summary>
    /// DisplayName is derived and does not follow later changes, so call this again after Name or
    /// CategoryTypes change. For example, a default policy named "Standard" becomes "Standard"
    /// followed by a space and the localized resource text.
    /// </summary>
    public void InitDisplayName() {
      DisplayName = Name;
      if (IsDefault()) DisplayName += " " + ManageData.FindResource("defaultprofileinclam");
    }
  }

  /// <summary>
  /// The type that defines the policy's category type.
  /// </summary>
  [Serializable]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("ReSharper", "NotAccessedField.Global")]
  public class CategoryType
  {
    /// <summary>
    /// Indicates whether a policy is the applicable site-wide default policy.
    /// </summary>
    public bool Default { get; set; }
    /// <summary>
    /// The name of the referenced category.
    /// This can be "ALL_EXCLUDING_MOTORS_VEHICLES" 
    /// or "MOTORS_VEHICLES".
    /// </summary>
    public string Name { get; set; }
  }

  /// <summary>
  /// Type that defines the time frame.
  /// </summary>
  [Serializable]
  public class TimeDuration
  {
    /// <summary>
    /// This enumeration value indicates the increment of time (i.e., unit of time) 
    /// allotted for issuing a full payment once a winning bid has been placed. 
    /// </summary>
    public string? Unit { get; set; } // Enum : TimeDurationUnitEnum 
    /// <summary>
    /// This integer value indicates the number of instances of the TimeDurationUnitEnum 
    /// for this time frame. For example, if the timeDurationUnit value is DAY, this value 
    /// indicates the number of days allow for the full payment to be made by as winning 
    /// bidder once the bid has been won. You provide a valid integer for this value when
    /// creating a payment policy.
    /// </summary>
    public int Value { get; set; }

    /// <summary>
    /// returns the value for the enum youir constructing, eg. "Days_30"
    /// </summary>
    /// <returns>"Days_30"</returns>
    public string GetReturnWithinValue()
      => Unit switch {
        "DAY" => $"Days_{Value}",
        "MONTH" => $"Months_{Value}",
        _ => $"{Unit}_{Value}"
      };

    /// <summary>
    /// takes the value from the enum and transforms it to a valid unit and value, e.g. "Days_30"
    /// </summary>
    /// <param name="val">"Days_30"</param>
    public void SetReturnWithinValue(string val) {
      // A null input leaves Unit and Value unchanged. This is the reverse of GetReturnWithinValue,
      // so "Days_30" sets Unit to DAY and Value to 30.
      if (val == null) return;
      string[] comps = val.Split('_');
      // Only input with exactly one underscore is accepted. A value such as "Days_30_x" is ignored
      // as a whole.
      if (comps.Length != 2) return;
      // Only the Days and Months prefixes are mapped back to a unit. Any other prefix, including
      // the "{Unit}_{Value}" form that GetReturnWithinValue produces for other units, leaves Unit
      // as it was while Value is still updated.
      switch (comps[0]) {
        case "Days":
          Unit = "DAY";
          break;
        case "Months":
          Unit = "MONTH";
          break;
      }

      // A count that is not an integer leaves Value unchanged, even though Unit may already have
      // been changed above.
      if (int.TryParse(comps[1], out int v))
        Value = v;
    }
  }

  /// <summary>
  /// A money amount as the API sends it, with both the currency code and the value kept as strings.
  /// Use DoubleValue for any arithmetic.
  /// </summary>
  [Serializable]
  public class Amount
  {
    /// <summary>
    /// The enumeration value of the currency in which the payment is expected.
    /// The Currency Codes topic lists the allowed enumeration values supported
    /// in the  Account API.
    /// </summary>
    public string? Currency { get; set; } // Enum : CurrencyCodeEnum 
    /// <summary>
    /// Additional processing cost for the order. For example, an insurance fee.
    /// This value is expressed in the currency indicated in the Currency Codes topic.
    /// For example, if this request payload is for a listing on eBay US, this value
    /// must be in U.S. Dollars (USD).
    /// </summary>
    public string? Value { get; set; }

    /// <summary>
    /// Parses with the invariant culture, so "12.50" gives 12.5 whatever the UI culture is.
    /// NumberStyles.Any also allows group separators, so "1,234.5" gives 1234.5. Null, empty or
    /// unparsable text gives 0, which cannot be told apart from a real zero amount.
    /// </summary>
    public double DoubleValue() =>
      double.TryParse(Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double a) ? a : 0;
  }

  /// <summary>
  /// A return policy. LongID gives 0 when ReturnPolicyID is null or not numeric, so a 0 means there
  /// is no usable ID.
  /// </summary>
  [Serializable]
  public class ReturnPolicyType : AbstractPolicyType
  {
      /// <summary>
      /// This field indicates the value of the ID of the return policy, which is
      /// assigned by the system when the policy is created.
      /// </summary>
      public string ReturnPolicyID { get; set; }
      /// <summary>
      /// This field represents additional seller-defined buyer instructions for issuing a return on a product.
      /// </summary>
      public string ReturnInstructions { get; set; }
      /// <summary>
      /// This enumeration value how buyers will return physical items for refunds.
      /// buyer might be offered money back or an exchange.
      /// </summary>
      public ReturnMethodCode? ReturnMethod { get; set; }
      /// <summary>
      /// This container is used to define a limited time period in which returns are allowed
      /// for a domestic buyer.
      /// </summary>
      public TimeDuration ReturnPeriod { get; set; }
      /// <summary>
      /// This enumeration value indicates who pays the cost of shipping a return. This typically
      /// depends on the return reason and particular marketplace rules.
      /// </summary>
      public ReturnShippingCostPayerCode? ReturnShippingCostPayer { get; set; }
      /// <summary>
      /// This field indicates whether returns are accepted (true) or not accepted (false). If no
      /// value is specified, this field defaults to true for items listed on 1-quantity, fixed-
      /// price listings; however, this value defaults to false for all auction-style listings.
      /// </summary>
      public bool ReturnsAccepted { get; set; }
      /// <summary>
      /// This container can be used to set an alternative return policy for an international
      /// buyer.
      /// </summary>
      public InternationalReturnOverrideType InternationalOverride { get; set; }
      
      /// <summary>
      /// The unique identifier of each return policy. This is generated by eBay.
      /// </summary>
      public long LongID() => long.TryParse(ReturnPolicyID, out long id) ? id : 0;
    }
    
    /// <summary>
    /// This type is used by the return policy container that defines an alternative return
    /// policy for a particular international marketplace.
    /// </summary>
    [Serializable]
    public class InternationalReturnOverrideType {
      /// <summary>
      /// To override a domestic return method, this enumeration value indicates how international buyers
      /// will return physical items for refunds from particular global marketplaces.
      /// </summary>
      public ReturnMethodCode? ReturnMethod { get; set; }
      /// <summary>
      /// This container defines a time frame during which the purchased item can be returned from
      /// an international buyer.
      /// </summary>
      public TimeDuration ReturnPeriod { get; set; }
      /// <summary>
      /// This field indicates whether an international return is accepted (true) or accepted.
      /// </summary>
      public bool ReturnsAccepted { get; set; }
      /// <summary>
      /// This enumeration value defines who shoulders the cost of return shipping for
      /// international returns from particular global marketplaces.
      /// </summary>
      public ReturnShippingCostPayerCode? ReturnShippingCostPayer { get; set; }
    }

    /// <summary>
    /// A fulfillment policy. HandlingTime, ShippingOptions and ShipToLocations are nullable and may
    /// be absent, so check them before use. LongID follows the same rule as the other policy types
    /// and gives 0 for a missing or non-numeric ID.
    /// </summary>
    [Serializable]
    public class FulfillmentPolicyType : AbstractPolicyType
    {
      /// <summary>
      /// The unique identifier of each fulfillment policy. This is generated by eBay.
      /// </summary>
      public string? FulfillmentPolicyID { get; set; }
      /// <summary>
      /// This field indicates whether the policy includes freight shipping (true) or not (false). Use
      /// this field when listing over-sized items that require freight shipping services.
      /// </summary>
      public bool FreightShipping { get; set; }
      /// <summary>
      /// This field indicates whether the listing is enabled for the Global Shipping Program.
      /// </summary>
      public bool GlobalShipping { get; set; }
      /// <summary>
      /// This container defines the amount of calendar days needed by the seller to
      /// prepare an item for shipping.
      /// </summary>
      public TimeDuration? HandlingTime { get; set; }
      /// <summary>
      /// This field indicates the ability of a buyer to buy an item on eBay and pick it up locally
      /// from the seller.
      /// </summary>
      public bool LocalPickup { get; set; }
      /// <summary>
      /// This field indicates the ability of a buyer to buy an item from a seller on eBay and pick
      /// up the item from a pick-up/drop-off location.
      /// </summary>
      public bool PickupDropOff { get; set; }
      /// <summary>
      /// This array defines one or more services that can be used to ship purchased by domestic
      /// buyers.
      /// </summary>
      public List<ShippingOption>? ShippingOptions { get; set; }
      /// <summary>
      /// Use this container to specify sets of countries where the item will not be shipped
      /// to. For example, maybe the seller wants to always exclude shipping to Alaska and Hawaii.
      /// </summary>
      public RegionSet? ShipToLocations { get; set; }
      /// <summary>
      /// The unique identifier of each fulfillment policy. This is generated by eBay.
      /// </summary>
      public long LongID() => long.TryParse(FulfillmentPolicyID, out long id) ? id : 0;
    }

    /// <summary>
    /// The type used by each specific geographic region, such as Canada, the United Kingdom, etc.
    /// </summary>
    [Serializable]
    public class Region
    {
      /// <summary>
      /// This is the human-readable name of the region that the items will be sold to.
      /// </summary>
      public string RegionName { get; set; }
      /// <summary>
      /// This enumeration value identifies the type of geographical region where the product can
      /// be sold to or will not be sold to. For example, regions can be countries, states, a city, etc.
      /// </summary>
      public string RegionType { get; set; }
    }
    
    /// <summary>
    /// This type is used by the ShipToLocations container to define the regions to which a products
    /// will be shipped and the regions (if applicable) to which the product will not be shipped.
    /// </summary>
    [Serializable]
    public class RegionSet
    {
      /// <summary>
      /// An array defining one or more regions to which the product will not be shipped.
      /// </summary>
      public List<Region>? RegionExcluded { get; set; }
      /// <summary>
      /// An array defining one or more regions to which the product will be shipped.
      /// </summary>
      public List<Region>? RegionIncluded { get; set; }
    }

    /// <summary>
    /// A single shipping service within a ShippingOption. Its cost fields are Amount objects whose
    /// values are strings, so compare or sum them through DoubleValue. SortOrder sets the order in
    /// which the services are shown.
    /// </summary>
    [Serializable]
    public class ShippingService
    {
      /// <summary>
      /// This amount indicates the amount in addition to the specified shipping
      /// cost that is charged if the buyer wins an item as part of a multi-item lot.
      /// </summary>
      public Amount AdditionalShippingCost { get; set; }
      /// <summary>
      /// This field indicates whether the seller requires that the buyer take responsibility
      /// to pick up the item despite the chosen shippingServiceCode having service.
      /// </summary>
      public bool BuyerResponsibleForPickup { get; set; }
      /// <summary>
      /// This field indicates whether the buyer is is required to take responsibility for the
      /// cost of shipping the item despite the chosen shippingServiceCode having.
      /// </summary>
      public bool BuyerResponsibleForShipping { get; set; }
      /// <summary>
      /// This amount indicates the amount in addition to the specified shipping cost that
      /// will be charged for COD (cash on delivery) deliveries.
      /// </summary>
      public Amount CashOnDeliveryFee { get; set; }
      /// <summary>
      /// This field indicates if there is no cost associated with this shipping option.
      /// </summary>
      public bool FreeShipping { get; set; }
      /// <summary>
      /// The shipping carrier code.
      /// </summary>
      public string? ShippingCarrierCode { get; set; } // Enum : ShippingCarrierCodeEnum
      /// <summary>
      /// This amount identifies the cost for the buyer to ship the item for this specific shipping service.
      /// </summary>
      public Amount ShippingCost { get; set; }
      /// <summary>
      /// This value represents shipping service code. The callGetShippingServices method 
      /// can be used to obtain the proper shippingServiceCode values.
      /// </summary>
      public string ShippingServiceCode { get; set; }
      /// <summary>
      /// This container would be used to override delivery regions specified for this 
      /// particular shipping option per service.
      /// </summary>
      public RegionSet ShipToLocations { get; set; }
      /// <summary>
      /// The sort order of this shipping option, also known as the shipping buttons.
      /// </summary>
      public int SortOrder { get; set; }
    }
    
    /// <summary>
    /// Groups the shipping services that share one cost type and one option type. RateTableId and
    /// ShippingDiscountProfileId are optional references to objects defined elsewhere.
    /// </summary>
    [Serializable]
    public class ShippingOption
    {
      /// <summary>
      /// This enumeration value how the shipping costs will be determined.
      /// </summary>
      public ShippingCostTypeCode CostType { get; set; }
      /// <summary>
      /// This enumeration value indicates other domestic within which the specified shipping
      /// services can be used.
      /// </summary>
      public ShippingOptionTypeCode OptionType { get; set; }
      /// <summary>
      /// This amount defines handling cost that can be added if the buyer wins the item.
      /// </summary>
      public Amount PackageHandlingCost { get; set; }
      /// <summary>
      /// This field indicates the value of the ID of the rate table asisgned to be used with the
      /// shipping service. A rate table defines charges for a seller's list of carriers to
      /// transport a package by either LTL or Freight methods to locations within the
      /// rate table's locality.
      /// </summary>
      public string? RateTableId { get; set; }
      /// <summary>
      /// This field indicates the value of the ID for the shipping discount profile to be
      /// offered by the seller. A shipping discount profile defines a seller's discounted
      /// shipping charge for either domestic buyers (flat-rate shipping) or international buyers.
      /// </summary>
      public string? ShippingDiscountProfileId { get; set; }
      /// <summary>
      /// This field indicates if the seller is offering a shipping promotion for the
      /// corresponding domestic shipping service. When this field is not submitted with
      /// a createFulfillmentPolicy call, the default value of false is defaulted in for this field.
      /// </summary>
      public bool ShippingPromotionOffered { get; set; }
      /// <summary>
      /// This container defines a service that will be used to ship the product to the buyer.
      /// A seller can offer the same shipping service at different shipping charges and with different
      /// delivery times. In the case of freight, the same freight shipping service can be offered
      /// with different rate tables, each with their own available payment terms.
      /// </summary>
      public List<ShippingService>? ShippingServices { get; set; }
  }

  /// <summary>
  /// A payment policy. Deposit and FullPaymentDueIn are nullable. LongID gives 0 when
  /// PaymentPolicyID is missing or not numeric.
  /// </summary>
  [Serializable]
  public class PaymentPolicyType : AbstractPolicyType
  {
    /// <summary>
    /// The unique identifier of each payment policy. This is generated by eBay.
    /// </summary>
    public string? PaymentPolicyID { get; set; }
    /// <summary>
    /// This container is used to define the amount of a deposit and the time
    /// frame to issue the deposit payment by a buyer.
    /// </summary>
    public Deposit? Deposit { get; set; }
    /// <summary>
    /// This container is used to define the time frame for issuing a the payment
    /// by a buyer once the winning bid has been placed.
    /// </summary>
    public TimeDuration? FullPaymentDueIn { get; set; }
    /// <summary>
    /// This field indicates if eBay's managed payments service is notified as
    /// soon as an order is placed.
    /// </summary>
    public bool ImmediatePay { get; set; }
    /// <summary>
    /// This field can be used to provide payment instructions to the buyer.
    /// </summary>
    public string? PaymentInstructions { get; set; }
    /// <summary>
    /// This field is used to specify one or more payment methods for payment for the item.
    /// </summary>
    public List<PaymentMethod>? PaymentMethods { get; set; }
    /// <summary>
    /// The unique identifier of each payment policy. This is generated by eBay.
    /// </summary>
    public long LongID() => long.TryParse(PaymentPolicyID, out long id) ? id : 0;
  }
  
  /// <summary>
  /// Links an accepted payment method to the seller's receiving account. Both fields are nullable
  /// because the reference is only present for methods that need an account.
  /// </summary>
  [Serializable]
  public class RecipientAccountReference {
    /// <summary>
    /// The unique identifier of a payment system, such as a bank account number or a PayPal 
    /// account email.
    /// </summary>
    public string? ReferenceId { get; set; }
    /// <summary>
    /// The seller's payment account reference type. Currently, this value is only returned 
    /// for accepted payment methods that require the eBay member to provide a bank account 
    /// or Paypal account identifier.
    /// </summary>
    public string? ReferenceType { get; set; } // Enum : RecipientAccountReferenceTypeEnum 
  }
  
  /// <summary>
  /// This container type specifies one or more payment methods accepted for payment the item.
  /// </summary>
  [Serializable]
  public class PaymentMethod {
    /// <summary>
    /// This field is applicable if the credit card is accepted as a payment method.
    /// This field defines one or more brands of credit cards accepted for payment of the order.
    /// In the US marketplace, sellers can set their credit card acceptance preferences in Seller
    /// Hub under the Buyer Payments node.
    /// </summary>
    public List<PaymentInstrumentBrandCode>? Brands { get; set; } // Enum : PaymentInstrumentBrandEnum 
    /// <summary>
    /// This enumeration value defines a method of payment accepted by the seller.
    /// </summary>
    public PaymentMethodTypeCode PaymentMethodType { get; set; } // Enum : PaymentMethodTypeEnum 
    /// <summary>
    /// This type defines the information that eBay needs to connect the buyer's
    /// payment to the seller's account.
    /// </summary>
    public RecipientAccountReference RecipientAccountReference { get; set; }
  }
  
  /// <summary>
  /// This container is used to define the amount of a deposit and the time
  /// frame to issue the deposit payment by a buyer.
  /// </summary>
  [Serializable]
  public class Deposit
  {
    /// <summary>
    /// The deposit amount that a bidder must send to the seller.
    /// </summary>
    public Amount Amount { get; set; }
    /// <summary>
    /// The time frame for issuing is the bidder's deposit amount once the winning bid
    /// has been placed.
    /// </summary>
    public TimeDuration? DueIn { get; set; }
    /// <summary>
    /// This field is used by the seller to specify the payment methods accepted as a
    /// deposit before the item can be purchased.
    /// </summary>
    public List<PaymentMethod>? PaymentMethods { get; set; }
  }
}
