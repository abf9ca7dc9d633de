using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Template;
using rensatro.Services.Templates;

namespace rensatro.Views.Templates;

/// <summary>
/// The template engine editor: the sections and blocks of an engine template as fields on the
/// left, the assembled description as a preview on the right.
/// </summary>
public partial class UcEngineTemplateEditor : UserControl
{
    #region Properties

    private ObservableCollection<TemplateEngineSection> Sections { get; } = new();

    /// <summary>
    /// The loaded template (or description) the sections were read from.
    /// </summary>
    private string TemplateHtml { get; set; }

    /// <summary>
    /// Delays the preview until typing pauses.
    /// </summary>
    private DispatcherTimer PreviewTimer { get; set; }

    #endregion

    public UcEngineTemplateEditor()
    {
        InitializeComponent();
        SectionList.ItemsSource = Sections;
        PreviewTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(700) };
        PreviewTimer.Tick += PreviewTimer_Tick;
    }

    #region Public Methods

    public void LoadTemplate(HTMLTemplate template)
    {
        LoadHtml(template?.Template);
    }

    /// <summary>
    /// Loads an engine template or a description assembled from one; the blocks keep the
    /// contents written into it.
    /// </summary>
    public void LoadHtml(string html)
    {
        try
        {
            TemplateHtml = html;
            Sections.Clear();
            foreach (var section in TemplateEngineHelper.ReadSections(html))
            {
                Sections.Add(section);
            }

            RefreshPreview();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    /// <summary>
    /// The assembled description, the item-bound blocks filled from the item. Null while no
    /// template is loaded.
    /// </summary>
    public string GetHtml(ItemType item, bool showPlaceholders, ItemStatusCodeType itemStatus)
    {
        return TemplateEngineHelper.AssembleHtml(TemplateHtml, Sections, item, itemStatus, showPlaceholders);
    }

    public bool ContainsItemId()
    {
        return TemplateEngineHelper.ContainsItemId(Sections);
    }

    public void ClearAll()
    {
        TemplateHtml = null;
        Sections.Clear();
        PreviewTimer.Stop();
        Browser?.SetHTML(string.Empty);
    }

    public void Dispose()
    {
        PreviewTimer.Stop();
        Browser?.Dispose();
    }

    #endregion

    #region Helpers

    private void RefreshPreview()
    {
        PreviewTimer.Stop();
        if (string.IsNullOrEmpty(TemplateHtml) || Browser == null)
            return;

        Browser.SetHTML(GetHtml(null, true, ItemStatusCodeType.Default), Browser.GetZoomLevel(), true);
    }

    private void Content_Changed(object sender, RoutedEventArgs e)
    {
        PreviewTimer.Stop();
        PreviewTimer.Start();
    }

    private void PreviewTimer_Tick(object sender, EventArgs e)
    {
        RefreshPreview();
    }

    #endregion
}
