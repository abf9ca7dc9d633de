using rensatro.Models.Template;
using rensatro.Services;
using rensatro.Tests.Services.Http;
using Xunit;

namespace rensatro.Tests.Services.Templates
{
    [Collection("Backend")]
    public class TemplateServiceTests
    {
        [Fact]
        public async Task CreateServerTemplate_KeepsTheServersCopy()
        {
            using var backend = new LoopbackBackend()
                .Reply("{\"TemplateId\":7,\"Name\":\"Shoes\",\"Template\":\"<!--rensatro_template--><p></p>\"}");
            TemplateService.ClearTemplates();

            await TemplateService.CreateServerTemplate(new HTMLTemplate { Name = "Shoes", Template = "<!--rensatro_template--><p></p>" });

            Assert.Equal("POST /v2/item-templates", backend.Last.Method + " " + backend.Last.Path);
            Assert.Equal("Shoes", (string)backend.Last.Json["Name"]);
            var stored = Assert.Single(TemplateService.TemplateCollection);
            Assert.Equal(7, stored.TemplateId);
            Assert.Equal(TemplateCodeType.EngineTemplate, stored.TemplateType);
        }
    }
}
