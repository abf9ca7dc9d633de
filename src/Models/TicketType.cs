using System;
using System.Collections.Generic;

namespace rensatro.Models
{
	public class TicketType
	{
		/// <summary>
		/// TicketID identifies the ticket. Replies may be null when no replies were loaded.
		/// </summary>
		public int TicketID { get; set; }
		//Enthält die Betreffzeile des Tickets, wird vom Server automatisch erzeugt. MULTILINGUAL
		public string Subject { get; set; }

		//Enthält die Ticketklasse
		public TicketTypeCodeType Type { get; set; }

		// Replies
		public List<TicketReplyType> Replies { get; set; }

	}

	/// <summary>
	/// Reply Body is multilingual, like the ticket Subject.
	/// </summary>
	public class TicketReplyType
	{
		public int ReplyID { get; set; }
		//MULTILINGUAL
		public string Body { get; set; }

	}
}
