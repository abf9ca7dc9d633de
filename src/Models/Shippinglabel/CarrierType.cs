using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace rensatro.Models.Shippinglabel
{
	/// <summary>
	/// Carrier description from the server, including its services and the raw response values.
	/// </summary>
	[Serializable()]
	public class CarrierType
	{
		// Enthält den als String vorliegenden CarrierCode.
		//  Mögliche Werte müssen entweder noch vom Server angezogen werden
		// Gültige Werte sind:
		//   DHL - Deutsche Post DHL
		//   DEX - Deutsche Post
		//   DPD - DPDGroup
		// Hinweis: Diese Liste wird permanent durch die Implementierung von weiteren Frachtdienstleistern erweitert.
		public CarrierCodeType CarrierCode { get; set; }

		// Enthält den Namen des Frachdienstleisters, z.B. Deutsche Post DHL
		public string Name { get; set; }

		/// <summary>
		/// Ein Boolean-Feld, welches das Carrierobjekt als Standardcarrier auszeichnet.
		/// Es sind nur Fälle realisiert, in denen ein Standardcarrier definiert wurde. 
		/// <para>Es ist möglich, dass kein Standardcarrier in der Struktur vorhanden ist.</para>
		/// <para>In diesem Fall muss nach wie vor der Carrier direkt über den CarrierCode angesprochen werden.</para>
		/// <para>Hinweis: Im Kontext von generalisierten, carrierübergreifenden Eigenschaften und Services zeichnet der IsDefault-Flag
		/// zusätzlich aus, dass der/die als Standard ausgezeichneten Services bei der Sendungserstellung verwendet werden.</para>
		/// </summary>
		public bool IsDefault { get; set; }

		// Enthält einen String mit den für den Carrier verfügbaren Produktcodes.
		//  Mögliche Werte müssen entweder noch vom Server angezogen werden
		// Gültige Werte sind:
		//   DHL - Deutsche Post DHL
		//     V01PAK - DHL Paket
		//     V53WPAK - DHL Warenpost International
		//   DEX - Deutsche Post
		//     V87PARCEL - DHL Kleinpaket
		//     V66WPI - DHL Warenpost mit Einschreiben Einwurf
		//   DPD - DPD Deutschland
		//     2710 - DPD Classic
		//     2720 - DPD Security
		//     2700 - DPD.de Privatpaket
		public string Product { get; set; }

		// String mit dem als String vorliegenden LabelFormat von PDF, HTML oder JSON.
		// Dieser Wert ist Bedeutung niedrig.
		// Das Selektor-Feld ist '{Carrier}.LabelFormat'.
		public string LabelFormat { get; set; }

		/// <summary>
		/// Liste der Services, welche von dem Carrier verfügbar sind
		/// </summary>
		public List<CarrierServiceType> Services { get; set; }

		/// <summary>
		/// Hilfsstruktur, die es ermöglicht, generische Zugriffe auf Werte im Responsebody zu ermöglichen,
		/// ohne diese erst implementieren zu müssen.
		/// <para>Diese beinhaltet auch den Service mit den jeweiligen versendeten Parametern</para>
		/// </summary>
		public Dictionary<string, JToken> Parameters { get; set; }

	}

	[Serializable()]
	public class DHLDetailsType
	{
		public List<ProductType> Products { get; set; }
	}

	#region CarrierService

	/// <summary>
	/// Attribute, welche von rensatro.Services.Data.ManageShippingLabel benutzt werden. 
	/// Kommt während der Initialisierung aus den jeweiligen Services.ManageCarriers
	/// </summary>
	[System.Serializable()]
	public class CarrierServiceType
	{
		
		public CarrierServiceType()
		{
		}

		/// <summary>
		/// Parameters is always created here, so Parameters.Value can be set without a null check.
		/// The parameterless constructor leaves Parameters null, which lets the serializer fill it
		/// in.
		/// </summary>
		public CarrierServiceType(CarrierServiceCodeType service)
		{
			this.Service = service;
			this.Parameters = new CarrierServiceParameter();
		}

		/// <summary>
		/// Shortcut for a service that takes a single value, which is stored in Parameters.Value.
		/// </summary>
		public CarrierServiceType(CarrierServiceCodeType service, string value)
		{
			this.Service = service;
			this.Parameters = new CarrierServiceParameter { Value = value };
		}
		/// <summary>
		/// Enthält den als String vorliegenden Codeword eines Services, interner Code welches immer Englisch, kleingeschrieben ist und Unterstriche enthalten kann
		/// Beispiel: "bulky_goods"
		/// </summary>
		public CarrierServiceCodeType Service { get; set; }


		/// <summary>
		/// Ein Object, welches mögliche Parameter für den Versand enthält. 
		/// Diese Werte sind Optional, können also bei der Parametrisierung eines Services entfallen.
		/// </summary>
		public CarrierServiceParameter Parameters { get; set; }


		/// <summary>
		/// Checkbox state for the UI only. It is left out of JSON, so it is not sent and is lost
		/// after a round trip.
		/// </summary>
		[JsonIgnore]
		public bool IsChecked { get; set; }
	}
	#endregion
}
