/*
 * Explicit numbers pin RichText and WYSIWYG to the values HtmlEditorSelection gives them and add
 * Engine as 2.
 */
namespace rensatro.Models.Template
{
    public enum TemplateEditorType
    {
        RichText = 0,
        WYSIWYG = 1,
        Engine = 2
    }

}
