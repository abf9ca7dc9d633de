/*
 * Editor actions; AddNew is 0, so an unset action reads as AddNew, not Revise.
 */
namespace rensatro.Models.Template
{
    public enum TemplateEditorAction
    {
        AddNew,
        Revise
    }

}
