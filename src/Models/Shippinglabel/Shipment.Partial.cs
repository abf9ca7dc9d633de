using System;
using System.Collections.Generic;

namespace rensatro.Models.Shippinglabel
{
	/// <summary>
	/// A shipping label created for an order.
	/// </summary>
	[Serializable()]
	public class ShipmentLabelType
	{
		public long ID { get; set; }
		public DateTime Created { get; set; }
		public string ShipmentNumber { get; set; }
	}

	/// <summary>
	/// A shipment as the label server creates, validates and returns it.
	/// </summary>
	[Serializable()]
	public class ShipmentType
	{
	}

	[Serializable()]
	public class ParcelType
	{
	}

	[Serializable()]
	public class CarrierMetadataType
	{
	}

	[Serializable()]
	public class ProductType
	{
	}

	[Serializable()]
	public class CarrierServiceParameter
	{
		public string Value { get; set; }
	}
}
