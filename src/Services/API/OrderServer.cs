/*
 * Wraps the server's eBay order endpoints under one base path: paged order queries, single and
 * bulk patches, deletion, an update trigger, and shipping-label creation, download and removal,
 * per order or in batches. Every call goes through the static ApiClient. Typed Post results are
 * tuples whose second item holds the parsed body, while label downloads use SendRequest and return
 * the raw response bytes.
 */
using rensatro.Models;
using rensatro.Models.Shippinglabel;
using rensatro.Services.Http;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace rensatro.Services.API
{
	public class OrderServer
	{
		readonly string APIPath = @"/v2/ebay/orders";
		#region Server

		/// <summary>
		/// Only builds the request and does not send it; the caller does that. For skip 50, limit
		/// 25 and lastUpdate 0 the path is "/v2/ebay/orders?s=50&amp;l=25&amp;la=0".
		/// </summary>
		public RequestResource GetServerOrders(int lastUpdate, int limit, int skip)
		{
			return new RequestResource($"{APIPath}?s={skip}&l={limit}&la={lastUpdate}") { PreventMinimal = true };
		}
		/// <summary>
		/// Reports failure as false instead of throwing, unlike the patch methods, which let
		/// exceptions reach the caller.
		/// </summary>
		public async Task<bool> DeleteServerOrders(List<string> orderIds)
		{
			try
			{
				await ApiClient.Patch($@"{APIPath}/delete", orderIds);
				return true;
			}
			catch (Exception ex)
			{
				return false;
			}
		}
		public async Task PatchServerOrder(string orderId, List<KeyValueType> values)
		{
			try
			{
				await ApiClient.Patch($@"{APIPath}/{orderId}", values);
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		public async Task PatchServerOrders(List<string> orderIds, List<KeyValueType> values)
		{
			try
			{
				var patchData = new
				{
					orderIds,
					values
				};
				await ApiClient.Patch(APIPath, patchData);
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		#endregion

		#region Ebay

		/// <summary>
		/// Posts with no body, and any exception is caught here, so the caller gets no sign that
		/// the call failed.
		/// </summary>
		public async Task UpdateOrders()
		{
			try
			{
				await ApiClient.Post($@"{APIPath}/update", null);
			}
			catch (Exception e) { }
		}

		#endregion

		#region Shipping label

		public async Task<ShipmentType> CreateOrderLabel(string orderId, ShipmentType body)
		{
			var result = await ApiClient.Post<ShipmentType>($@"{APIPath}/{orderId}/label", body);
			return result.Item2;
		}
		public async Task<byte[]> GetOrderLabel(string orderId)
		{
			var data = new RequestResource($@"{APIPath}/{orderId}/label"){ Method = HttpMethod.GET, ReadBody=true};
			ApiClientResult result = await ApiClient.SendRequest(data);
			return result.Body;
		}
		public async Task DeleteOrderLabel(string orderId)
		{
			await ApiClient.Delete($@"{APIPath}/{orderId}/label");
		}

		public async Task<List<ShipmentType>> CreateOrderLabels(List<ShipmentType> body)
		{
			var result = await ApiClient.Post<List<ShipmentType>>($@"{APIPath}/label", body);
			return result.Item2;
		}
		public async Task<byte[]> GetOrderLabels(List<string> orders)
		{
			// Order ids are comma-joined into the path, so ["A","B"] requests
			// "/v2/ebay/orders/label/A,B" and returns the response body as bytes.
			var data = new RequestResource($@"{APIPath}/label/{string.Join(",", orders)}") { Method = HttpMethod.GET, ReadBody = true };
			ApiClientResult result = await ApiClient.SendRequest(data);
			return result.Body;
		}
		public async Task DeleteOrderLabels(List<string> orders)
		{
			await ApiClient.Delete($@"{APIPath}/label/{string.Join(",", orders)}");
		}

		#endregion

	}
}
