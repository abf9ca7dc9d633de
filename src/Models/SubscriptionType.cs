using System;
using System.Collections.Generic;

namespace rensatro.Models
{
	[Serializable]
	public class SubscriptionType
	{
		public int SubscriptionId { get; set; }

		//Zeit der Subscription
		public DateTime StartTime { get; set; }
		public DateTime ExpirationTime { get; set; }

		//Der Aktuelle Plan Inhalt dazu
		public SubscriptionPlanType Plan { get; set; }

		public List<SubscriptionModuleType> Modules { get; set; }

		public bool Expires { get; set; }

		public SubscriptionTypeCodeType Type { get; set; }

		public int MaxSyncItems { get; set; }

		//Gibt es ein Abo?
		public bool HasSubscription()
		{
			// Only FREE and SUBSCRIPTION count as having a subscription. Every other type code
			// returns false.
			if(Type == SubscriptionTypeCodeType.FREE || Type == SubscriptionTypeCodeType.SUBSCRIPTION) { return true; }
			return false;
		}

		/// <summary>
		/// Expires is reset first, so an object that is re-initialised never keeps a stale flag
		/// when the plan has changed or no longer counts as a subscription.
		/// </summary>
		public void InitExpiration()
		{
			Expires = false;

			if(!HasSubscription()) { return; }
			// A zero-tick ExpirationTime means no end date was set, so the subscription never
			// counts as expiring.
			if(ExpirationTime.Ticks == 0) { return; }

			// The flag is set from five days before the end. Example: an expiry on the 20th sets
			// Expires from the 15th. An expiry date already in the past also sets it.
			if(ExpirationTime.AddDays(-5) < DateTime.UtcNow)
			{
				Expires = true;
			}
		}
	}


	[Serializable]
	public class SubscriptionPlanType
	{
		public int PlanId { get; set; }
		public string Description { get; set; }
		//Menge der Items die man syncen darf
		public int ItemLimit { get; set; }
		//Anzahl der Free Accounts
		public int FreeAccounts { get; set; }
		//Anzahl der Items die man kostenfrei synchronisieren darf
		public int FreeSyncItems { get; set; }
	}


	[Serializable]
	public class SubscriptionModuleType
	{
		public int ModuleId { get; set; }
		public string Description { get; set; }
		public int Value { get; set; }
		public int Quantity { get; set; }
	}
}
