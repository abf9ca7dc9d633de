namespace rensatro.Models
{
    /// <summary>
    /// One entry of the client changelog: the version as header and the notes as HTML.
    /// </summary>
    public class ClientChangelogType
    {
        public string Header { get; set; }

        public string Body { get; set; }
    }
}
