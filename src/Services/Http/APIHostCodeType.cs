namespace rensatro.Services.Http
{
    /// <summary>
    /// MainAPI is 0, so an unset host choice selects MainAPI. Core (the template catalogue) and
    /// TemplateAPI are served by the main back-end.
    /// </summary>
    public enum APIHostCodeType
    {
        MainAPI,
        TemplateAPI,
        DataAPI,
        Core
    };

}
