/*
 * Checks that CheckTemplateType marks a template as EngineTemplate when its text carries the
 * marker comment or its source is bull_media, and as DefaultTemplate otherwise.
 */
using rensatro.Models.Template;
using Xunit;

namespace rensatro.Tests.Models.Template
{
    public class HTMLTemplateTests
    {
        [Fact]
        public void BullMediaTemplateGetsTheMarkerOnce()
        {
            var template = new HTMLTemplate { Source = "bull_media", Template = "<div></div>" };

            template.CheckTemplateType();
            // The second call shows that the marker and its newline are put in front of a
            // bull_media template only once.
            template.CheckTemplateType();

            Assert.Equal(TemplateCodeType.EngineTemplate, template.TemplateType);
            Assert.Equal("<!--rensatro_template-->\n<div></div>", template.Template);
        }

        [Fact]
        public void MarkedTemplateIsAnEngineTemplate()
        {
            var marked = new HTMLTemplate { Template = "<!--rensatro_template--><p></p>" };
            var plain = new HTMLTemplate { Template = "<p></p>" };

            marked.CheckTemplateType();
            plain.CheckTemplateType();

            Assert.Equal(TemplateCodeType.EngineTemplate, marked.TemplateType);
            Assert.Equal(TemplateCodeType.DefaultTemplate, plain.TemplateType);
        }

        [Fact]
        public void NullTemplateIsADefaultTemplate()
        {
            var template = new HTMLTemplate { Template = null, TemplateType = TemplateCodeType.EngineTemplate };

            // A null template gives DefaultTemplate, overwriting the preset EngineTemplate.
            template.CheckTemplateType();

            Assert.Equal(TemplateCodeType.DefaultTemplate, template.TemplateType);
        }
    }
}
