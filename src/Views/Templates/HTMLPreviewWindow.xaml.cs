/*
 * Shows the given HTML at the given zoom in its Browser control, forwards the zoom buttons to it,
 * and disposes the control when the window closes.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls;

namespace rensatro.Views.Templates;

/// <summary>
/// Shows a description as the buyer sees it, with zoom.
/// </summary>
public partial class HTMLPreviewWindow : MetroWindow
{
    public HTMLPreviewWindow(string html, double zoom)
    {
        InitializeComponent();
        Browser.SetHTML(html, zoom);
    }

    private void ZoomIn_Click(object sender, RoutedEventArgs e)
    {
        Browser.ZoomIn();
    }

    private void ZoomOut_Click(object sender, RoutedEventArgs e)
    {
        Browser.ZoomOut();
    }

    private void Window_Closed(object sender, EventArgs e)
    {
        Browser?.Dispose();
    }
}
