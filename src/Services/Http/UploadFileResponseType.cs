namespace rensatro.Services.Http
{
    /// <summary>
    /// The back-end's reply to a picture upload: the URL where the picture is now hosted.
    /// </summary>
    public class UploadFileResponseType
    {
        public string URL { get; set; }
    }
}
