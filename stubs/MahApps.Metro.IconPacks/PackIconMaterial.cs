// Stand-in for MahApps.Metro.IconPacks' PackIconMaterial: shows the name of its kind as text in place of the glyph.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/iconpacks", "MahApps.Metro.IconPacks")]
[assembly: XmlnsPrefix("http://metro.mahapps.com/winfx/xaml/iconpacks", "iconPacks")]

namespace MahApps.Metro.IconPacks
{
    public class PackIconMaterial : TextBlock
    {
        public static readonly DependencyProperty KindProperty =
            DependencyProperty.Register(nameof(Kind), typeof(PackIconMaterialKind), typeof(PackIconMaterial));

        public PackIconMaterial()
        {
            SetBinding(TextProperty, new Binding(nameof(Kind)) { Source = this });
        }

        public PackIconMaterialKind Kind
        {
            get => (PackIconMaterialKind)GetValue(KindProperty);
            set => SetValue(KindProperty, value);
        }
    }

    /// <summary>The kinds that the program names; kinds it gives only as numbers show as those numbers.</summary>
    public enum PackIconMaterialKind
    {
        ClipboardCheck,
        Close,
        CloseBoxMultipleOutline,
        CloudUploadClockOutline,
        CloudUploadOutline,
        ContentCopy,
        Delete,
        DeleteForeverOutline,
        FormatListText,
        HelpCircleOutline,
        Plus,
        Refresh,
        Star,
        Store
    }
}
