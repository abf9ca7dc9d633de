/*
 * Tests TemplateEngineHelper. ReadSections parses the marked sections and blocks of a template,
 * and the tests change visibility or content. AssembleHtml then fills the blocks from an ItemType
 * and the item status. UpdateTemplateEngineDescription re-renders an existing description, and
 * AppendRensatroLogo adds the logo.
 */
using System.Globalization;
using System.Linq;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Ebay.Trading;
using rensatro.Services.Templates;
using Xunit;

namespace rensatro.Tests.Services.Templates
{
    public class TemplateEngineHelperTests
    {
        /// <summary>
        /// Section 0 is "head", whose Title block is filled from the item. Section 1 is "details",
        /// with an Inline block of free text and an ItemTypeInline block whose {Name} placeholders
        /// are replaced.
        /// </summary>
        private const string Template =
            "<!--rensatro_template-->" +
            "<div data-rensatro-section=\"head\"><h1 data-rensatro-block=\"Title\" data-rensatro-type=\"ItemTypeDefault\"></h1></div>" +
            "<div data-rensatro-section=\"details\" data-rensatro-name=\"Details\">" +
            "<span data-rensatro-block=\"note\" data-rensatro-type=\"Inline\">Note</span>" +
            "<p data-rensatro-block=\"offer\" data-rensatro-type=\"ItemTypeInline\">{Quantity} for {StartPrice} ({ItemID})</p>" +
            "</div>";

        /// <summary>
        /// The angle brackets in Title check HTML escaping. The price parameter lets a test
        /// re-render with another value.
        /// </summary>
        private static ItemType Item(double price = 12.5)
        {
            return new ItemType
            {
                ItemID = "110",
                Title = "Red <Shoe>",
                Quantity = 3,
                StartPrice = new AmountType { Value = price, CurrencyID = CurrencyCodeType.EUR }
            };
        }

        /// <summary>
        /// Follows the current culture, so 12.5 becomes "12.50 EUR", or "12,50 EUR" where the
        /// decimal separator is a comma.
        /// </summary>
        private static string Price(double value)
        {
            return value.ToString("0.00", CultureInfo.CurrentCulture) + " EUR";
        }

        [Fact]
        public void AssembleHtml_FillsBlocksAndHidesUnselectedSections()
        {
            var sections = TemplateEngineHelper.ReadSections(Template);
            // Hiding the head section must survive the round trip, which is checked by reading the
            // output back.
            sections[0].Visible = false;
            // The ampersand checks that inline content is escaped.
            sections[1].InnerBlocks.First(b => b.Name == "note").Content = "a & b";

            var html = TemplateEngineHelper.AssembleHtml(Template, sections, Item(), ItemStatusCodeType.Active);

            Assert.StartsWith(TemplateEngineHelper.TemplateMarker, html);
            Assert.Contains(">Red &lt;Shoe&gt;</h1>", html);
            Assert.Contains(">a &amp; b</span>", html);
            Assert.Contains(">3 for " + Price(12.5) + " (110)</p>", html);
            Assert.False(TemplateEngineHelper.ReadSections(html)[0].Visible);
        }

        [Fact]
        public void AssembleHtml_LeavesLocalItemIdOut()
        {
            var sections = TemplateEngineHelper.ReadSections(Template);

            // Draft status leaves {ItemID} empty, yet ContainsItemId still reports that a block
            // uses it.
            var html = TemplateEngineHelper.AssembleHtml(Template, sections, Item(), ItemStatusCodeType.Draft);

            Assert.Contains(">3 for " + Price(12.5) + " ()</p>", html);
            Assert.True(TemplateEngineHelper.ContainsItemId(sections));
        }

        [Fact]
        public void UpdateTemplateEngineDescription_RefillsPriceAndKeepsOneLogo()
        {
            var sections = TemplateEngineHelper.ReadSections(Template);
            // The description is built at 12.5 and the item then carries 20. The update must
            // re-render from the description, giving the new price.
            var description = TemplateEngineHelper.AssembleHtml(Template, sections, Item(), ItemStatusCodeType.Active);
            var item = new RensatroItemType(Item(20))
            {
                ItemStatus = ItemStatusCodeType.Active
            };
            // The logo is added before the update, and the result must still end with exactly one
            // copy.
            item.EbayItemType.Description = TemplateEngineHelper.AppendRensatroLogo(description);

            var result = TemplateEngineHelper.UpdateTemplateEngineDescription(item);

            Assert.Contains(">3 for " + Price(20) + " (110)</p>", result.EbayItemType.Description);
            Assert.EndsWith(TemplateEngineHelper.AppendLogo, result.EbayItemType.Description);
            // Splitting on the logo and skipping the first piece leaves one piece per occurrence,
            // so Single means exactly one.
            Assert.Single(result.EbayItemType.Description.Split(TemplateEngineHelper.AppendLogo).Skip(1));
        }

        [Fact]
        public void UpdateTemplateEngineDescription_LeavesPlainDescription()
        {
            // Without the template marker the placeholder text stays as it is.
            var item = new RensatroItemType(new ItemType { Description = "<p>{Title}</p>" });

            var result = TemplateEngineHelper.UpdateTemplateEngineDescription(item);

            Assert.Equal("<p>{Title}</p>", result.EbayItemType.Description);
        }

        [Fact]
        public void AppendRensatroLogo_AddsOnceAndSkipsEmpty()
        {
            var once = TemplateEngineHelper.AppendRensatroLogo("<p>x</p>");

            Assert.Equal("<p>x</p>" + TemplateEngineHelper.AppendLogo, once);
            // A second append does nothing, and an empty description gets no logo.
            Assert.Equal(once, TemplateEngineHelper.AppendRensatroLogo(once));
            Assert.Equal("", TemplateEngineHelper.AppendRensatroLogo(""));
        }
    }
}
