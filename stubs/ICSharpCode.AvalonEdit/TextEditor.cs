// Stand-in for AvalonEdit's TextEditor: a plain multi-line TextBox whose Text and Document stay in step.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>
    /// AvalonEdit's TextEditor is a Control that hosts a TextArea; this stub is a TextBox, so it
    /// has no syntax highlighting, folding or line numbers.
    /// </summary>
    public class TextEditor : TextBox
    {
        public static readonly DependencyProperty DocumentProperty = DependencyProperty.Register(
            nameof(Document), typeof(TextDocument), typeof(TextEditor),
            new PropertyMetadata(null, (d, e) => ((TextEditor)d).OnDocumentChanged((TextDocument)e.OldValue, (TextDocument)e.NewValue)));

        public TextEditor()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            FontFamily = new FontFamily("Consolas");
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            Document = new TextDocument();
        }

        public TextDocument Document
        {
            get => (TextDocument)GetValue(DocumentProperty);
            set => SetValue(DocumentProperty, value);
        }

        private void OnDocumentChanged(TextDocument oldDocument, TextDocument newDocument)
        {
            if (oldDocument != null) oldDocument.TextChanged -= Document_TextChanged;
            if (newDocument == null) return;
            newDocument.TextChanged += Document_TextChanged;
            Text = newDocument.Text;
        }

        private void Document_TextChanged(object sender, EventArgs e)
        {
            if (Text != Document.Text) Text = Document.Text;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            if (Document != null) Document.Text = Text;
            base.OnTextChanged(e);
        }
    }
}
