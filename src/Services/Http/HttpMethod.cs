namespace rensatro.Services.Http
{
    /// <summary>
    /// Inside rensatro.Services.Http this enum takes precedence over an imported
    /// System.Net.Http.HttpMethod. ToString() returns the upper-case verb name.
    /// </summary>
    public enum HttpMethod
    {
        GET,
        POST,
        DELETE,
        PUT,
        PATCH
    }
}
