/*
 * Tests that TemplateService sends template creates and deletes to the back-end's item-templates
 * endpoint and updates its static TemplateCollection to match.
 */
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
            // The collection is static and shared between tests, so it is cleared first; otherwise
            // Single could see earlier entries.
            TemplateService.ClearTemplates();

            // The request has no TemplateId. The stored entry takes id 7 from the reply, and the
            // type is expected to be EngineTemplate.
            await TemplateService.CreateServerTemplate(new HTMLTemplate { Name = "Shoes", Template = "<!--rensatro_template--><p></p>" });

            Assert.Equal("POST /v2/item-templates", backend.Last.Method + " " + backend.Last.Path);
            Assert.Equal("Shoes", (string)backend.Last.Json["Name"]);
            var stored = Assert.Single(TemplateService.TemplateCollection);
            Assert.Equal(7, stored.TemplateId);
            Assert.Equal(TemplateCodeType.EngineTemplate, stored.TemplateType);
        }

        [Fact]
        public async Task DeleteServerTemplate_RemovesItOnTheBackEndAndLocally()
        {
            // An empty 200 reply is enough for the delete.
            using var backend = new LoopbackBackend().Reply("");
            TemplateService.ClearTemplates();
            var template = new HTMLTemplate { TemplateId = 9, Name = "Old" };
            TemplateService.TemplateCollection.Add(template);

            await TemplateService.DeleteServerTemplate(template);

            // The template id goes into the path.
            Assert.Equal("DELETE /v2/item-templates/9", backend.Last.Method + " " + backend.Last.Path);
            Assert.Empty(TemplateService.TemplateCollection);
        }
    }
}
