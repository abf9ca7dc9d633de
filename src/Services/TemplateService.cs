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
        /// <summary>
        /// Lock for TemplateCollection; synchronisation may continue off the UI thread.
        /// </summary>
        public static readonly object TemplateLock = new();

        public static ObservableCollection<HTMLTemplate> TemplateCollection { get; set; } = new();

        public static TemplateServer TemplateAPI { get; } = new TemplateServer();

        /// <summary>
        /// Unix time (seconds) of the last synchronisation; 0 fetches every template.
        /// </summary>
        private static int LastUpdate { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// Fetches the templates changed on the back-end since the last call and adds them to
        /// TemplateCollection, replacing older copies with the same TemplateId. A failure is
        /// captured and leaves TemplateCollection as it was; the result tells whether it worked.
        /// </summary>
        public static async Task<bool> SynchronizeTemplates()
        {
            try
            {
                int syncStarted = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                List<HTMLTemplate> templates = await TemplateAPI.GetServerTemplates(LastUpdate);

                lock (TemplateLock)
                {
                    foreach (HTMLTemplate template in templates ?? new List<HTMLTemplate>())
                    {
                        AddOrReplace(template);
                    }
                }

                LastUpdate = syncStarted;
                return true;
            }
            catch (Exception ex)
            {
                App.CaptureException(ex);
                return false;
            }
        }

        /// <summary>
        /// Stores a new template on the back-end and adds the server's copy (with its TemplateId)
        /// to TemplateCollection. Returns that copy.
        /// </summary>
        public static async Task<HTMLTemplate> CreateServerTemplate(HTMLTemplate template)
        {
            HTMLTemplate created = await TemplateAPI.CreateServerTemplate(template);
            if (created == null)
            {
                return null;
            }

            created.CheckTemplateType();

            lock (TemplateLock)
            {
                AddOrReplace(created);
            }

            return created;
        }

        /// <summary>
        /// Forgets the templates of the signed-out user; the next synchronisation fetches all again.
        /// </summary>
        public static void ClearTemplates()
        {
            lock (TemplateLock)
            {
                TemplateCollection.Clear();
            }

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
