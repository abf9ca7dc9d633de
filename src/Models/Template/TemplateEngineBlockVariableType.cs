/*
 * Block variable kinds numbered from Default at 0 to ItemTypeInline at 4.
 */
namespace rensatro.Models.Template
{
    public enum TemplateEngineBlockVariableType
    {
        Default,
        Image,
        Inline,
        ItemTypeDefault,
        ItemTypeInline,

    }

}
