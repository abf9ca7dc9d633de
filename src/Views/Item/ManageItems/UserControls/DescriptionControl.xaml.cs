using System.Windows;
using System.Windows.Controls;

namespace rensatro.Views.Item.ManageItems.UserControls
{
    /// <summary>
    /// Interaction logic for DescriptionControl.xaml: hosts the template editor of the item
    /// description.
    /// </summary>
    public partial class DescriptionControl : UserControl
    {
        private bool _HideWebView;
        private bool _EnableDescription = true;

        #region Properties

        /// <summary>
        /// Hides the editor while an overlay or dialog lies over the window, because the web view
        /// would be drawn above it.
        /// </summary>
        public bool HideWebView
        {
            get => _HideWebView;
            set
            {
                _HideWebView = value;
                TemplateEditor.Visibility = value ? Visibility.Hidden : Visibility.Visible;
            }
        }

        /// <summary>
        /// False locks the description (revise of an auction with bids).
        /// </summary>
        public bool EnableDescription
        {
            get => _EnableDescription;
            set
            {
                _EnableDescription = value;
                TemplateEditor.IsEnabled = value;
            }
        }

        #endregion Properties

        public DescriptionControl()
        {
            InitializeComponent();

            // The editor picks its default editor type before any description is set.
            TemplateEditor.Init();
        }
    }
}
