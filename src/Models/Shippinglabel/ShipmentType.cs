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

	/// <summary>
	/// The label data loaded from the server: addresses, carriers, parcels and metadata.
	/// </summary>
	[Serializable()]
	public class ShippinglabelDetailsType
	{
		public ShippinglabelDetailsType()
		{
			this.Carriers = new List<CarrierType>();
		}

		public DateTime LastUpdate { get; set; }
		public List<CarrierMetadataType> Metadata { get; set; }
		public List<CarrierType> Carriers { get; set; }
		public List<ParcelType> Parcels { get; set; }
		public List<AddressModelType> Addresses { get; set; }
	}
}
