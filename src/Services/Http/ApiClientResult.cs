namespace rensatro.Services.Http
{
    /// <summary>
    /// The outcome of a request that is not read as JSON. Body holds the raw reply bytes when the
    /// resource asked for them (RequestResource.ReadBody), otherwise null.
    /// </summary>
    public class ApiClientResult
    {
        public byte[] Body { get; set; }
    }
}
