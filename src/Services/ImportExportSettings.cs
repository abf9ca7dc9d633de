using System;
using System.IO;
using System.Text;
using rensatro.Models;

namespace rensatro.Services
{
    /// <summary>
    /// Settings of the CSV import and export. New CSV profiles take their defaults from here.
    /// </summary>
    [Serializable]
    public class ImportExportSettings
    {
        #region Properties

        /// <summary>
        /// When set, an item specific with more than 30 values is combined on import.
        /// </summary>
        public bool CsvCombineItemSpecifics { get; set; }

        public string CsvDefaultDelimiter { get; set; } = ";";

        public CSVDecimalCharCodeType CsvDefaultDecimalChar { get; set; } = CSVDecimalCharCodeType.Comma;

        public string CsvDefaultValueDateFormat { get; set; } = "dd.MM.yyyy HH:mm:ss";

        public CSVFileEncodingCodeType CSVDefaultFileEncoding { get; set; } = CSVFileEncodingCodeType.UTF8;

        public string CsvDefaultListSplitChar { get; set; } = "|";

        /// <summary>
        /// The first part of an export file name.
        /// </summary>
        public string FileNameValue { get; set; } = "rensatro";

        /// <summary>
        /// The date format appended to an export file name.
        /// </summary>
        public string FileDateTimeValue { get; set; } = "yyyy-MM-dd_HH-mm-ss";

        /// <summary>
        /// When set, the pictures of local items are kept in the program's own folder.
        /// </summary>
        public bool ManageLocalImages { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Builds an export file name: name, the kind of export and the current time in the given
        /// format, joined by "_", with the extension .csv. Characters not allowed in a file name
        /// become "_".
        /// </summary>
        public string GetConvertedFileName(string fileName, string dateTimeFormat, string specific)
        {
            string name = string.IsNullOrWhiteSpace(fileName) ? FileNameValue : fileName;

            if (!string.IsNullOrEmpty(specific))
            {
                name += "_" + specific;
            }

            if (!string.IsNullOrEmpty(dateTimeFormat))
            {
                name += "_" + DateTime.Now.ToString(dateTimeFormat);
            }

            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }

            return name + ".csv";
        }

        /// <summary>
        /// Returns the encoding of the given kind; ANSI is Windows-1252.
        /// </summary>
        public Encoding GetFileEncoding(CSVFileEncodingCodeType type)
        {
            return type switch
            {
                CSVFileEncodingCodeType.UTF8WithoutBOM => new UTF8Encoding(false),
                CSVFileEncodingCodeType.ANSI => CodePagesEncodingProvider.Instance.GetEncoding(1252),
                CSVFileEncodingCodeType.Unicode => Encoding.Unicode,
                _ => new UTF8Encoding(true)
            };
        }

        #endregion
    }
}
