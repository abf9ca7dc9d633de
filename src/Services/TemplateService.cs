using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using rensatro.Models.Template;
using rensatro.Services.API;

namespace rensatro.Services
{
    /// <summary>
    /// The description templates of the signed-in user. The back-end keeps them
    /// (/v2/item-templates); TemplateCollection is the copy the editors read, refreshed by
    /// SynchronizeTemplates and emptied at logout.
    /// </summary>
    public static class TemplateService
    {
        #region Properties
        public static ObservableCollection<HTMLTemplate> TemplateCollection { get; set; } = new();

        private static TemplateServer TemplateAPI { get; } = new TemplateServer();

        /// <summary>
        /// Unix time (seconds) of the last synchronisation; 0 fetches every template.
        /// </summary>
        private static int LastUpdate { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Fetches the templates changed on the back-end since the last call and adds them to
        /// TemplateCollection, replacing older copies with the same TemplateId. A failure is
        /// captured and leaves TemplateCollection as it was.
        /// </summary>
        public static async Task SynchronizeTemplates()
        {
            try
            {
                int syncStarted = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                List<HTMLTemplate> templates = await TemplateAPI.GetServerTemplates(LastUpdate);

                foreach (HTMLTemplate template in templates)
                {
                    AddOrReplace(template);
                }

                LastUpdate = syncStarted;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
            }
        }

        /// <summary>
        /// Stores a new template on the back-end and adds the server's copy (with its TemplateId)
        /// to TemplateCollection.
        /// </summary>
        public static async Task CreateServerTemplate(HTMLTemplate template)
        {
            HTMLTemplate created = await TemplateAPI.CreateServerTemplate(template);
            created.CheckTemplateType();
            AddOrReplace(created);
        }

        /// <summary>
        /// Stores the changed template on the back-end under its TemplateId and checks its
        /// TemplateType against the new text.
        /// </summary>
        public static async Task UpdateServerTemplate(HTMLTemplate template)
        {
            await TemplateAPI.UpdateServerTemplate(template);
            template.CheckTemplateType();
            AddOrReplace(template);
        }

        /// <summary>
        /// Deletes a template on the back-end and removes it from TemplateCollection.
        /// </summary>
        public static async Task DeleteServerTemplate(HTMLTemplate template)
        {
            await TemplateAPI.DeleteServerTemplate(template.TemplateId.ToString());
            TemplateCollection.Remove(template);
        }

        /// <summary>
        /// Forgets the templates of the signed-out user; the next synchronisation fetches all again.
        /// </summary>
        public static void ClearTemplates()
        {
            TemplateCollection.Clear();
            LastUpdate = 0;
        }

        private static void AddOrReplace(HTMLTemplate template)
        {
            HTMLTemplate existing = TemplateCollection.FirstOrDefault(x => x.TemplateId == template.TemplateId);
            if (existing != null)
            {
                TemplateCollection[TemplateCollection.IndexOf(existing)] = template;
            }
            else
            {
                TemplateCollection.Add(template);
            }
        }
        #endregion
    }
}
