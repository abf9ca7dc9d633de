/*
 * Reads and writes shipping-label data under "/v2/sl". Carrier metadata, addresses, parcels and
 * carriers are fetched as lists, and shipments are created, validated, read, deleted and printed.
 * Each typed method returns the second item of the ApiClient result tuple, while label printing
 * sends a raw GET request and hands back the body bytes.
 */
using rensatro.Models;
using rensatro.Models.Shippinglabel;
using rensatro.Services.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.API
{
	public class ShippinglabelServer
	{
		readonly string APIPath = @"/v2/sl";
		#region Shippinglabel

		public async Task<List<CarrierMetadataType>> GetMetadata()

		{
			var result = await ApiClient.Get<List<CarrierMetadataType>>($@"{APIPath}/metadata");
			return result.Item2;
		}
		public async Task<List<AddressModelType>> GetAddresses()
		{
			var result = await ApiClient.Get<List<AddressModelType>>($@"{APIPath}/addresses");
			return result.Item2;
		}
		public async Task<List<ParcelType>> GetParcels()
		{
			var result = await ApiClient.Get<List<ParcelType>>($@"{APIPath}/parcels");
			return result.Item2;
		}
		public async Task<List<CarrierType>> GetCarriers()
		{
			var result = await ApiClient.Get<List<CarrierType>>($@"{APIPath}/carriers");
			return result.Item2;
		}
		public async Task<CarrierType> GetCarrier(CarrierCodeType carrierCode)
		{
			// The enum value is interpolated into the path, so a defined member appears by its
			// name rather than its number.
			var result = await ApiClient.Get<CarrierType>($@"{APIPath}/carriers/{carrierCode}");
			return result.Item2;
		}
		public async Task<ShipmentType> CreateShipment(ShipmentType body)
		{
			var result = await ApiClient.Post<ShipmentType>($@"{APIPath}/shipments", body);
			return result.Item2;
		}
		public async Task<ShipmentType> ValidateShipment(ShipmentType body)
		{
			var result = await ApiClient.Post<ShipmentType>($@"{APIPath}/shipments/validate", body);
			return result.Item2;
		}
		public async Task<ShipmentType> GetShipment(int id)
		{
			var result = await ApiClient.Get<ShipmentType>($@"{APIPath}/shipments/{id}");
			return result.Item2;
		}
		/// <summary>
		/// Any exception from Delete propagates to the caller, so this method never returns false.
		/// </summary>
		public async Task<bool> DeleteShipment(int id)
		{
			await ApiClient.Delete($@"{APIPath}/shipments/{id}");
			return true;
		}

		public async Task<byte[]> GetLabels(List<int> ids)
		{
			// Ids [3, 7] give "/v2/sl/shipments/labels/3,7", and the result's Body is returned as
			// raw bytes.
			var data = new RequestResource($@"{APIPath}/shipments/labels/{string.Join(",", ids)}") { Method = HttpMethod.GET, ReadBody = true };
			ApiClientResult result = await ApiClient.SendRequest(data);
			return result.Body;
		}
		#endregion

	}
}
