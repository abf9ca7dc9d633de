/*
 * RichText 0 and WYSIWYG 1 match the same names in TemplateEditorType, so a cast between the two
 * keeps them.
 */
namespace rensatro.Models.Template
{
    public enum HtmlEditorSelection
    {
        RichText,
        WYSIWYG
    }

}
