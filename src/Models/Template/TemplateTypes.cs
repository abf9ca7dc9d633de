/*
 * Data types for template work: a bulk revise request that pairs an item with a new HTML template
 * and carries text block and XPath replacement options, reusable text blocks, and template listing
 * details such as price, version and update availability.
 */
using rensatro.Models.Ebay;

namespace rensatro.Models.Template
{
	public class BulkReviseTemplateRequest
	{
		public ItemType Item { get; set; }
		public HTMLTemplate NewTemplate { get; set; }
		public bool UpdateTextBlocks { get; set; }
		public ItemStatusCodeType ItemStatusCode { get; set; }
		public System.Collections.Generic.List<XPathReplaceType> XPathReplace { get; set; }
	}

	public class XPathReplaceType
	{
		// XPath String welcher in der XSL Transformation durchsucht werden soll
		public string XPathString { get; set; }

		// Der Name der Variable welche im Transformationspassender zum RegexpString anglegt werden soll
		public string XPathEngineVariableName { get; set; }
	}

	[System.Serializable()]
	public class TextBlock
	{
		public TextBlock()
		{
			this.Identifier = string.Empty;
			// Each new block gets its own InternalId from a fresh GUID, separate from Identifier,
			// while Identifier and Content start empty rather than null.
			this.InternalId = System.Guid.NewGuid().ToString();
			this.Content = string.Empty;
		}
		public string Identifier { get; set; }
		public string InternalId { get; set; }
		public string Content { get; set; }
	}

	public class TemplateDetailsType
	{
		public int TemplateId { get; set; }
		public string Name { get; set; }
		public double Price { get; set; }
		public string Version { get; set; }
		public string ImageURL { get; set; }
		public bool UpdateAvailable { get; set; }
	}
}
