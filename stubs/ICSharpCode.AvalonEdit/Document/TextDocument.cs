// Stand-in for AvalonEdit's TextDocument: the text a TextEditor shows, with an event when it changes.
namespace ICSharpCode.AvalonEdit.Document
{
    public class TextDocument
    {
        private string text = string.Empty;

        public string Text
        {
            get => text;
            set
            {
                value ??= string.Empty;
                if (text == value) return;
                text = value;
                TextChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler TextChanged;
    }
}
