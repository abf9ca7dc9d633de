/*
 * Syncs HTML item templates with the server's "/v2/item-templates" resource through create, read,
 * update and delete calls and a changed-since listing. It also fetches template details from the
 * Core host. Templates in the listing each have CheckTemplateType run on them before they are
 * returned.
 */
using rensatro.Models.Template;
using rensatro.Services.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace rensatro.Services.API
{
	public class TemplateServer
	{
		readonly string DefaultAPIPath = @"/v2/item-templates";
		#region Server

		public async Task<List<HTMLTemplate>> GetServerTemplates(int lastUpdate)
		{
			try
			{
				var result = await ApiClient.Get<List<HTMLTemplate>>($@"{DefaultAPIPath}?la={lastUpdate}");
				// Runs CheckTemplateType on each downloaded template, so every template in the
				// returned list has had it applied.
				if (result.Item2.Any())
				{
					result.Item2.ForEach(x => { x.CheckTemplateType(); });
				}
				return result.Item2;
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		public async Task<HTMLTemplate> CreateServerTemplate(HTMLTemplate template)
		{
			try
			{
                var result = await ApiClient.Post<HTMLTemplate>(DefaultAPIPath, template);
                template = result.Item2;
				return template;
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		public async Task<HTMLTemplate> GetServerTemplate(string templateId)
		{
			try
			{
				var result = await ApiClient.Get<HTMLTemplate>($@"{DefaultAPIPath}/{templateId}");
				return result.Item2;
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		public async Task UpdateServerTemplate(HTMLTemplate template)
		{
			try
			{
				// The template's own TemplateId selects the resource path, so it must be set
				// before calling.
				await ApiClient.Put($@"{DefaultAPIPath}/{template.TemplateId}", template);
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		public async Task DeleteServerTemplate(string templateId)
		{
			try
			{
				await ApiClient.Delete($@"{DefaultAPIPath}/{templateId}");
			}
			catch (Exception ex)
			{
				throw;
			}
		}
		#endregion

		#region Client
		public async Task<List<TemplateDetailsType>> GetServerTemplatesInformation()
		{
			try
			{
				// Cache buster
				long currentTicks = DateTime.UtcNow.Ticks;
				var result = await ApiClient.SendRequest<List<TemplateDetailsType>>(new RequestResource(APIHostCodeType.Core, $"/templates?ts={currentTicks}"));
				return result.Item2;
			}
			catch
			{
				return null;
			}
		}
		#endregion
	}
}
