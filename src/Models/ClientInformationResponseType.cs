using System;

namespace rensatro.Models
{
    /// <summary>
    /// What the server reports about the client (GET /v2/user/client-information): the
    /// subscription, the runners of the synchronised lists and the connected apps. Each part may be
    /// missing.
    /// </summary>
    [Serializable]
    public class ClientInformationResponseType
    {
        public SubscriptionType Subscription { get; set; }
        public ItemRunnerType QueueRunner { get; set; }
        public ItemRunnerType ScheduledRunner { get; set; }
        public ConnectedAppsType Apps { get; set; }
    }
}
