namespace rensatro.Services.Http
{
    /// <summary>
    /// Marks a request as a multipart file upload: the request content (a byte[]) is sent as the
    /// form field FieldName with the file name FileName.
    /// </summary>
    public class FileContentDetails
    {
        #region Constructors

        public FileContentDetails() : this("file", "file")
        {
        }

        public FileContentDetails(string fieldName, string fileName)
        {
            FieldName = fieldName;
            FileName = fileName;
        }

        #endregion

        #region Properties

        public string FieldName { get; set; }

        public string FileName { get; set; }

        #endregion
    }
}
