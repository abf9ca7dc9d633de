using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Template;

namespace rensatro.Services.Templates
{
    /// <summary>
    /// The template engine's HTML assembly. An engine template is HTML that holds the marker
    /// <c>&lt;!--rensatro_template--&gt;</c>; its editable parts are marked with attributes:
    /// <list type="bullet">
    /// <item><c>data-rensatro-section="label"</c> (+ <c>data-rensatro-name</c>): a section the user can hide;</item>
    /// <item><c>data-rensatro-block="name"</c> (+ <c>data-rensatro-name</c>, <c>data-rensatro-type</c>,
    /// <c>data-rensatro-size</c>) inside a section: a block whose content the user fills in (Default: HTML,
    /// Inline: text, Image: the src) or that is filled from the item (ItemTypeDefault: the item property
    /// named by the block name, e.g. "Title" or "StartPrice"; ItemTypeInline: the text in
    /// <c>data-rensatro-inline</c> with {Property} placeholders).</item>
    /// </list>
    /// The markup stays in the assembled description, so a stored description can be loaded into the
    /// engine again and refilled from a changed item.
    /// </summary>
    public static class TemplateEngineHelper
    {
        #region Properties

        public const string TemplateMarker = "<!--rensatro_template-->";

        private const string SectionAttribute = "data-rensatro-section";
        private const string BlockAttribute = "data-rensatro-block";
        private const string NameAttribute = "data-rensatro-name";
        private const string TypeAttribute = "data-rensatro-type";
        private const string SizeAttribute = "data-rensatro-size";
        private const string InlineAttribute = "data-rensatro-inline";
        private const string HiddenAttribute = "hidden";

        /// <summary>
        /// The footer added to a final description. Editors strip exactly this text again.
        /// </summary>
        public static string AppendLogo { get; } =
            "<!--rensatro_logo--><p style=\"text-align:center;font-size:11px;color:#888888;\">Created with rensatro</p>";

        private static readonly Regex PlaceholderRegex = new Regex(@"\{([A-Za-z][A-Za-z0-9_]*)\}", RegexOptions.Compiled);

        #endregion

        #region Methods

        /// <summary>
        /// Adds the logo footer once at the end of a description. An empty description stays empty.
        /// </summary>
        public static string AppendRensatroLogo(string html)
        {
            if (string.IsNullOrWhiteSpace(html) || html.Contains(AppendLogo))
                return html;

            return html + AppendLogo;
        }

        /// <summary>
        /// Reads the sections and blocks of an engine template (or of a description assembled from
        /// one).
        /// </summary>
        public static List<TemplateEngineSection> ReadSections(string html)
        {
            var sections = new List<TemplateEngineSection>();
            if (string.IsNullOrWhiteSpace(html))
                return sections;

            foreach (var (sectionNode, blockNodes) in GroupNodes(LoadDocument(html)))
            {
                var section = new TemplateEngineSection
                {
                    Label = sectionNode.GetAttributeValue(SectionAttribute, string.Empty),
                    Visible = sectionNode.Attributes[HiddenAttribute] == null
                };
                section.DisplayName = Attribute(sectionNode, NameAttribute) ?? section.Label;

                foreach (var blockNode in blockNodes)
                {
                    section.InnerBlocks.Add(ReadBlock(blockNode));
                }

                sections.Add(section);
            }

            return sections;
        }

        /// <summary>
        /// Writes the sections' visibility and the blocks' contents into the template and fills the
        /// item-bound blocks from the item. The ItemID is filled only for items hosted on eBay;
        /// other statuses carry local ids. Without an item, item-bound blocks keep their text, or
        /// show their placeholders when <paramref name="showPlaceholders"/> is set (previews).
        /// </summary>
        public static string AssembleHtml(string templateHtml, IList<TemplateEngineSection> sections, ItemType item,
            ItemStatusCodeType itemStatus, bool showPlaceholders = false)
        {
            if (string.IsNullOrEmpty(templateHtml))
                return templateHtml;

            var document = LoadDocument(templateHtml);
            var groups = GroupNodes(document);

            for (int i = 0; i < groups.Count && i < (sections?.Count ?? 0); i++)
            {
                var (sectionNode, blockNodes) = groups[i];
                var section = sections[i];

                SetHidden(sectionNode, !section.Visible);

                for (int b = 0; b < blockNodes.Count && b < section.InnerBlocks.Count; b++)
                {
                    WriteBlock(blockNodes[b], section.InnerBlocks[b], item, itemStatus, showPlaceholders);
                }
            }

            return document.DocumentNode.OuterHtml;
        }

        /// <summary>
        /// True when a shown block carries the eBay ItemID, which is known only after the upload.
        /// </summary>
        public static bool ContainsItemId(IEnumerable<TemplateEngineSection> sections)
        {
            if (sections == null)
                return false;

            return sections.Where(s => s.Visible)
                           .SelectMany(s => s.InnerBlocks)
                           .Where(b => !b.Hidden)
                           .Any(b => (b.Type == TemplateEngineBlockVariableType.ItemTypeDefault && b.Name == "ItemID")
                                     || (b.Type == TemplateEngineBlockVariableType.ItemTypeInline
                                         && b.ItemTypeInlineNames != null && b.ItemTypeInlineNames.Contains("ItemID")));
        }

        /// <summary>
        /// Refills the item-bound blocks of an engine description from the item (e.g. after a price
        /// change). Descriptions without the engine marker are left alone.
        /// </summary>
        public static RensatroItemType UpdateTemplateEngineDescription(RensatroItemType item)
        {
            var description = item?.EbayItemType?.Description;
            if (description == null || !description.Contains(TemplateMarker))
                return item;

            bool hadLogo = description.Contains(AppendLogo);
            description = description.Replace(AppendLogo, string.Empty);

            description = AssembleHtml(description, ReadSections(description), item.EbayItemType, item.ItemStatus);
            item.EbayItemType.Description = hadLogo ? AppendRensatroLogo(description) : description;

            return item;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The text of the item property with this name, such as "Title" or "StartPrice". Prices show
        /// two decimals and the currency, pictures ("PictureDetails") their URLs; any other value that
        /// is not plain text, a number, a date or an enum gives an empty text; an unknown name gives null.
        /// </summary>
        private static string GetItemValue(ItemType item, string name, ItemStatusCodeType itemStatus)
        {
            var property = item == null ? null : typeof(ItemType).GetProperty(name);
            if (property == null)
                return null;

            if (name == "ItemID" && !IsHostedOnEbay(itemStatus))
                return string.Empty;

            var value = property.GetValue(item);
            if (value is PictureDetailsType pictures)
                return string.Join(" ", pictures.PictureURL ?? new List<string>());
            return value is AmountType amount
                ? $"{amount.Value.ToString("0.00", CultureInfo.CurrentCulture)} {amount.CurrencyID}"
                : value is IConvertible ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Empty;
        }

        private static HtmlDocument LoadDocument(string html)
        {
            var document = new HtmlDocument { OptionOutputOriginalCase = true };
            document.LoadHtml(html);
            return document;
        }

        /// <summary>
        /// The section nodes in document order, each with its blocks.
        /// </summary>
        private static List<(HtmlNode SectionNode, List<HtmlNode> BlockNodes)> GroupNodes(HtmlDocument document)
        {
            return document.DocumentNode.Descendants()
                           .Where(n => n.Attributes[SectionAttribute] != null)
                           .Select(n => (n, n.Descendants().Where(b => b.Attributes[BlockAttribute] != null).ToList()))
                           .ToList();
        }

        private static TemplateEngineBlock ReadBlock(HtmlNode node)
        {
            var block = new TemplateEngineBlock
            {
                Name = node.GetAttributeValue(BlockAttribute, string.Empty),
                Type = ParseEnum(Attribute(node, TypeAttribute), TemplateEngineBlockVariableType.Default),
                BlockSize = ParseEnum(Attribute(node, SizeAttribute), TemplateEngineBlockSize.OneLine),
                Hidden = node.Attributes[HiddenAttribute] != null
            };
            block.DisplayName = Attribute(node, NameAttribute) ?? block.Name;

            switch (block.Type)
            {
                case TemplateEngineBlockVariableType.Image:
                    block.Content = Attribute(node, "src") ?? string.Empty;
                    break;
                case TemplateEngineBlockVariableType.Inline:
                case TemplateEngineBlockVariableType.ItemTypeDefault:
                    block.Content = WebUtility.HtmlDecode(node.InnerText);
                    break;
                case TemplateEngineBlockVariableType.ItemTypeInline:
                    block.InlineContent = Attribute(node, InlineAttribute) ?? node.InnerHtml;
                    block.ItemTypeInlineNames = PlaceholderRegex.Matches(block.InlineContent)
                                                                .Select(m => m.Groups[1].Value)
                                                                .Distinct()
                                                                .ToList();
                    block.Content = node.InnerHtml;
                    break;
                default:
                    block.Content = node.InnerHtml;
                    break;
            }

            return block;
        }

        private static void WriteBlock(HtmlNode node, TemplateEngineBlock block, ItemType item, ItemStatusCodeType itemStatus, bool showPlaceholders)
        {
            SetHidden(node, block.Hidden);

            switch (block.Type)
            {
                case TemplateEngineBlockVariableType.Image:
                    node.SetAttributeValue("src", WebUtility.HtmlEncode(block.Content ?? string.Empty));
                    break;
                case TemplateEngineBlockVariableType.Inline:
                    node.InnerHtml = WebUtility.HtmlEncode(block.Content ?? string.Empty);
                    break;
                case TemplateEngineBlockVariableType.ItemTypeDefault:
                    var value = GetItemValue(item, block.Name, itemStatus);
                    if (value != null)
                        block.Content = value;
                    else if (showPlaceholders)
                        value = "{" + block.Name + "}";
                    node.InnerHtml = WebUtility.HtmlEncode(value ?? block.Content ?? string.Empty);
                    break;
                case TemplateEngineBlockVariableType.ItemTypeInline:
                    var inline = block.InlineContent ?? string.Empty;
                    node.SetAttributeValue(InlineAttribute, WebUtility.HtmlEncode(inline));
                    if (item != null)
                    {
                        block.Content = PlaceholderRegex.Replace(inline, m =>
                        {
                            var itemValue = GetItemValue(item, m.Groups[1].Value, itemStatus);
                            return itemValue == null ? m.Value : WebUtility.HtmlEncode(itemValue);
                        });
                    }
                    node.InnerHtml = item == null && showPlaceholders ? inline : block.Content ?? string.Empty;
                    break;
                default:
                    node.InnerHtml = block.Content ?? string.Empty;
                    break;
            }
        }

        private static void SetHidden(HtmlNode node, bool hidden)
        {
            if (hidden)
                node.SetAttributeValue(HiddenAttribute, HiddenAttribute);
            else
                node.Attributes.Remove(HiddenAttribute);
        }

        private static string Attribute(HtmlNode node, string name)
        {
            var value = node.Attributes[name]?.Value;
            return value == null ? null : WebUtility.HtmlDecode(value);
        }

        private static T ParseEnum<T>(string value, T fallback) where T : struct
        {
            return Enum.TryParse(value, true, out T result) ? result : fallback;
        }

        private static bool IsHostedOnEbay(ItemStatusCodeType itemStatus)
        {
            return itemStatus == ItemStatusCodeType.Active || itemStatus == ItemStatusCodeType.Scheduled
                   || itemStatus == ItemStatusCodeType.Sold || itemStatus == ItemStatusCodeType.Unsold;
        }

        #endregion
    }
}
