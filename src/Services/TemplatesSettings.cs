using System;
using rensatro.Models.Template;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the listing templates.
    /// </summary>
    [Serializable]
    public class TemplatesSettings
    {
        #region Properties

        /// <summary>
        /// The editor a template opens in.
        /// </summary>
        public TemplateEditorType DefaultTemplateEditor { get; set; } = TemplateEditorType.WYSIWYG;

        /// <summary>
        /// The HTML editor of the WYSIWYG view: "ckeditor", "ckeditor5" or "tinymce".
        /// </summary>
        public string WysiwygEditorType { get; set; } = "tinymce";

        #endregion
    }
}
