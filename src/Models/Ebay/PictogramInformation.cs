/*
 * Holds selectable label entries: signal words, plus statements and pictograms that each carry an
 * IsChecked flag, with pictograms also holding an image URL.
 */
namespace rensatro.Models.Ebay
{
    public class Signalword
    {
        public string SignalWordId { get; set; }
        public string SignalWordDescription { get; set; }
    }

    public class Statement
    {
        public bool IsChecked { get; set; }
        public string StatementId { get; set; }
        public string StatementDescription { get; set; }
    }

    public class Pictogram
    {
        public bool IsChecked { get; set; }
        public string PictogramId { get; set; }
        public string PictogramDescription { get; set; }
        public string PictogramUrl { get; set; }
    }
}
