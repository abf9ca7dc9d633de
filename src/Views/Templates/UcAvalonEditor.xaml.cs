using System.Windows.Controls;

namespace rensatro.Views.Templates;

/// <summary>
/// The rich text editor of the description: the HTML source in an AvalonEdit text editor.
/// </summary>
public partial class UcAvalonEditor : UserControl
{
    public UcAvalonEditor()
    {
        InitializeComponent();
    }

    #region Properties

    public string Text
    {
        get => Editor.Text;
        set => Editor.Text = value ?? string.Empty;
    }

    #endregion
}
