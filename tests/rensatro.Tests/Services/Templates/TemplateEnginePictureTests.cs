/*
 * Checks how AssembleHtml renders ItemTypeDefault blocks bound to complex item properties. A
 * picture list becomes its URLs as text, while an empty shipping object leaves its block unfilled.
 */
using System.Collections.Generic;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Services.Templates;
using Xunit;

namespace rensatro.Tests.Services.Templates
{
    public class TemplateEnginePictureTests
    {
        [Fact]
        public void AssembleHtml_PictureBlockShowsThePictureUrls()
        {
            const string template = "<!--rensatro_template--><div data-rensatro-section=\"pictures\">" +
                                    "<div data-rensatro-block=\"PictureDetails\" data-rensatro-type=\"ItemTypeDefault\"></div>" +
                                    "<p data-rensatro-block=\"ShippingDetails\" data-rensatro-type=\"ItemTypeDefault\"></p></div>";
            var item = new ItemType
            {
                PictureDetails = new PictureDetailsType { PictureURL = new List<string> { "https://i.example/1.jpg", "https://i.example/2.jpg" } },
                ShippingDetails = new ShippingDetailsType()
            };

            var html = TemplateEngineHelper.AssembleHtml(template, TemplateEngineHelper.ReadSections(template), item, ItemStatusCodeType.Active);

            // The URLs are joined by a single space, in list order.
            Assert.Contains(">https://i.example/1.jpg https://i.example/2.jpg</div>", html);
            // A new ShippingDetailsType produces no text, so the paragraph stays empty.
            Assert.Contains("data-rensatro-type=\"ItemTypeDefault\"></p>", html);
        }
    }
}
