/*
 * Template kinds, marked Serializable; DefaultTemplate is 0 and the default value, and
 * EngineTemplate is 1.
 */
using System;

namespace rensatro.Models.Template
{
    [Serializable]
    public enum TemplateCodeType
    {
        DefaultTemplate,
        EngineTemplate
    }

}
