/*
 * Block sizes; OneLine is 0 and the default value, and MultiLine is 1.
 */
namespace rensatro.Models.Template
{
    public enum TemplateEngineBlockSize
    {
        OneLine,
        MultiLine
    }

}
