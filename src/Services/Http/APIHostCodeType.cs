namespace rensatro.Services.Http
{
    /// <summary>
    /// MainAPI is 0, so an unset host choice selects MainAPI.
    /// </summary>
    public enum APIHostCodeType
    {
        MainAPI,
        TemplateAPI,
        DataAPI
    };

}
