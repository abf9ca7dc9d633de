/*
 * Lets the user edit an item's HTML description in one of three editors (plain text, a
 * browser-based WYSIWYG editor, or the template engine), chosen with a combo box, and load, save,
 * delete or preview HTML templates kept by TemplateService. SelectedEditor decides which editor
 * GetHtml reads from and which one SetHtml writes to. HTML caches the last text set or read, so
 * the text survives an editor switch. Init must run first: it maps the default editor from
 * settings to the combo index, enables the selection handler and fills the template list. An
 * editor switch reads the outgoing editor's text, resyncs the state in ResetEditors and writes the
 * text back with SetHtml, while the engine marker comment in the HTML forces or blocks the engine
 * editor.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using rensatro.Models;
using rensatro.Models.Ebay;
using rensatro.Models.Template;
using rensatro.Services;
using rensatro.Services.Data;
using rensatro.Services.Templates;
using rensatro.Views.Controls;
using rensatro.Views.Item.ManageItems;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace rensatro.Views.Templates;

public partial class UcManageItemTemplate : UserControl
{
    /// <summary>
    /// The active editor. ResetEditors derives it from the combo index: 0 is rich text, 1 is
    /// WYSIWYG and 2 is the engine.
    /// </summary>
    private TemplateEditorType SelectedEditor { get; set; }
    /// <summary>
    /// The last text passed to SetHtml or read during an editor switch, with AppendLogo removed.
    /// GetHtml falls back to it while the WYSIWYG browser has not started.
    /// </summary>
    private string HTML { get; set; }
    /// <summary>
    /// Stays false until Init has set the combo index, so the selection handler ignores the combo
    /// changes that Init itself makes.
    /// </summary>
    private bool ViewInitialized { get; set; }

    /// <summary>
    /// Set once the user accepts the WYSIWYG warning, so that dialog is shown at most once for each
    /// instance of the control.
    /// </summary>
    private bool WarnedEditorChange { get; set; }

    public UcManageItemTemplate()
    {
        InitializeComponent();
    }

    #region Public Methods

    public void Init()
    {
        try
        {
            SelectedEditor = SettingsHelper.Settings.TemplatesSettings.DefaultTemplateEditor;

            switch (SelectedEditor)
            {
                case TemplateEditorType.RichText:
                    CmbEditorSelection.SelectedIndex = 0;
                    break;

                case TemplateEditorType.WYSIWYG:
                    CmbEditorSelection.SelectedIndex = 1;
                    // The WYSIWYG browser has to be started before it can take content.
                    WYSIWYGEditor.InitEditor(false);
                    break;
                case TemplateEditorType.Engine:
                    CmbEditorSelection.SelectedIndex = 2;
                    break;
            }

            ViewInitialized = true;

            // Re-derives SelectedEditor from the index just set and fills CmbTemplates with
            // templates of the matching kind.
            ResetEditors();

            //reload html because sometimes control editor does not start properly..
            Task.Run(() =>
            {
                // Runs on a pool thread and waits half a second. It then marshals back through the
                // Dispatcher, because the editor controls may only be touched on the UI thread.
                System.Threading.Thread.Sleep(500);
                Application.Current.Dispatcher.Invoke(() =>
                {
                    // If nothing has been set by now, the editor gets the first template marked
                    // IsDefault of its kind: DefaultTemplate for the text editors, EngineTemplate
                    // for the engine. Nothing is loaded when no template is marked.
                    if (string.IsNullOrWhiteSpace(HTML))
                    {
                        switch (SelectedEditor)
                        {
                            case TemplateEditorType.RichText:
                            case TemplateEditorType.WYSIWYG:

                                var defaultTemplate = TemplateService.TemplateCollection.FirstOrDefault(i => i.TemplateType == TemplateCodeType.DefaultTemplate && i.IsDefault);

                                if (defaultTemplate != null)
                                    SetHtml(defaultTemplate.Template);

                                break;
                            case TemplateEditorType.Engine:

                                var engineTemplate = TemplateService.TemplateCollection.FirstOrDefault(i => i.TemplateType == TemplateCodeType.EngineTemplate && i.IsDefault);

                                if (engineTemplate != null)
                                    EngineTemplateEditor.LoadTemplate(engineTemplate);

                                break;
                        }
                    }
                    else
                    {

                        //Missing engine tag, go back to the rich text editor
                        if (SelectedEditor == TemplateEditorType.Engine 
                            && !HTML.Contains("<!--rensatro_template-->"))
                        {
                            // Content without the engine marker is moved out of the engine editor.
                            // ResetEditors then turns SelectedEditor into RichText to match index
                            // 0.
                            CmbEditorSelection.SelectedIndex = 0;
                            ResetEditors();
                        }
                    }
                });
            });


        }
        catch (Exception e)
        {
            // Errors are only captured. The control keeps whatever state it had reached before the
            // failure.
            App.CaptureException(e);
        }
    }

    /// <summary>
    /// Reads the text of the active editor. item and itemStatus are used only by the engine, which
    /// renders its template with them. With isFinal set, TemplateEngineHelper appends its logo.
    /// Callers that store the text or put it back into an editor pass false.
    /// </summary>
    public async Task<string> GetHtml(ItemType item = null, ItemStatusCodeType itemStatus = ItemStatusCodeType.Default, bool isFinal = true)
    {
        string html;
        switch (SelectedEditor)
        {
            case TemplateEditorType.RichText:
                html = AvalonEditor.Text;
                break;
            case TemplateEditorType.WYSIWYG:
                // Until the browser has started, the WYSIWYG editor cannot be queried, so the
                // cached HTML is returned instead.
                if (WYSIWYGEditor.HasStarted)
                {
                    html = await WYSIWYGEditor.GetHTML();
                }
                else
                {
                    html = HTML;
                }
                break;
            case TemplateEditorType.Engine:
                html = EngineTemplateEditor.GetHtml(item, false, itemStatus);
                break;
            default:
                html = HTML;
                break;
        }

        if (isFinal)
        {
            html = TemplateEngineHelper.AppendRensatroLogo(html);
        }

        return html;
    }

    /// <summary>
    /// Empty or whitespace input is ignored, and the editors and cache stay unchanged. Unless
    /// ignoreEngine is set, text containing the marker switches to the engine editor. analyzeCode
    /// also moves text without the marker out of the engine editor. Example: unmarked text,
    /// SelectedEditor Engine, analyzeCode true gives index 0 and RichText, and the text goes to
    /// AvalonEditor.
    /// </summary>
    public void SetHtml(string html, bool ignoreEngine = false, bool analyzeCode = false)
    {
        if (string.IsNullOrWhiteSpace(html)) return;

        if (!ignoreEngine)
        {
            if (html.Contains("<!--rensatro_template-->"))
            {
                SelectedEditor = TemplateEditorType.Engine;
                CmbEditorSelection.SelectedIndex = 2;
            }
        }
        
        if (analyzeCode)
        {
            if (html.Contains("<!--rensatro_template-->"))
            {
                CmbEditorSelection.SelectedIndex = 2;
                SelectedEditor = TemplateEditorType.Engine;
            }
            else if (SelectedEditor == TemplateEditorType.Engine)
            {
                CmbEditorSelection.SelectedIndex = 0;
                SelectedEditor = TemplateEditorType.RichText;
            }
        }

        // AppendLogo is removed before the text is cached and shown, so the editors and HTML hold
        // the text without it.
        html = html.Replace(TemplateEngineHelper.AppendLogo, "");

        HTML = html;
        switch (SelectedEditor)
        {
            case TemplateEditorType.RichText:
                AvalonEditor.Text = HTML;
                break;
            case TemplateEditorType.WYSIWYG:
                // Starts the browser on demand, so this path works even if the WYSIWYG editor was
                // never opened.
                if (!WYSIWYGEditor.HasStarted)
                {
                    WYSIWYGEditor.InitEditor(false);
                }
                WYSIWYGEditor.SetHTML(HTML, false);
                break;
            case TemplateEditorType.Engine:
                EngineTemplateEditor.LoadHtml(html);
                break;
        }
    }

    /// <summary>
    /// True only while the engine editor is active and EngineTemplateEditor.ContainsItemId reports
    /// an item id in its template.
    /// </summary>
    public bool NeedRevise()
    {
        return SelectedEditor == TemplateEditorType.Engine && EngineTemplateEditor.ContainsItemId();
    }

    /// <summary>
    /// Clears only the active editor. The cached HTML is left as it is, so the WYSIWYG fallback in
    /// GetHtml can still return earlier text.
    /// </summary>
    public void ClearContent()
    {
        switch (SelectedEditor)
        {
            case TemplateEditorType.RichText:
                AvalonEditor.Text = string.Empty;
                break;
            case TemplateEditorType.WYSIWYG:
                if (!WYSIWYGEditor.HasStarted)
                {
                    WYSIWYGEditor.InitEditor(false);
                }
                WYSIWYGEditor.SetHTML(string.Empty, false);
                break;
            case TemplateEditorType.Engine:
                EngineTemplateEditor.ClearAll();
                break;
        }
    }
    #endregion

    #region Helpers
    /// <summary>
    /// Resyncs SelectedEditor from the combo index. When WYSIWYG is first chosen, it starts the
    /// browser and seeds it from the cache. It then reloads the template list for the new editor
    /// kind.
    /// </summary>
    private void ResetEditors()
    {
        switch (CmbEditorSelection.SelectedIndex)
        {
            case 0:
                SelectedEditor = TemplateEditorType.RichText;
                break;
            case 1:
                SelectedEditor = TemplateEditorType.WYSIWYG;
                // The seed from HTML happens only when the browser starts. A browser that is
                // already running keeps its content here, and SetHtml supplies new text
                // afterwards.
                if (!WYSIWYGEditor.HasStarted)
                {
                    WYSIWYGEditor.InitEditor(false);
                    if (!string.IsNullOrEmpty(HTML))
                    {
                        WYSIWYGEditor.SetHTML(HTML, false);
                    }
                }
                break;
            case 2:
                SelectedEditor = TemplateEditorType.Engine;
                break;
        }

        LoadTemplates();
    }

    /// <summary>
    /// Fills CmbTemplates with templates of the kind matching the editor: DefaultTemplate for both
    /// text editors, EngineTemplate for the engine. The error dialog is shown only when the control
    /// sits in a MetroWindow.
    /// </summary>
    private async void LoadTemplates()
    {
        try
        {
            switch (SelectedEditor)
            {
                case TemplateEditorType.RichText:
                case TemplateEditorType.WYSIWYG:
                    CmbTemplates.ItemsSource =
                        TemplateService.TemplateCollection.Where(i =>
                            i.TemplateType == TemplateCodeType.DefaultTemplate);
                    break;
                case TemplateEditorType.Engine:
                    CmbTemplates.ItemsSource =
                        TemplateService.TemplateCollection.Where(i =>
                            i.TemplateType == TemplateCodeType.EngineTemplate);
                    break;
            }
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            MetroWindow metroWindow = (MetroWindow)Window.GetWindow(this);

            if (metroWindow != null)
                await ManageData.ShowErrorMessageAsync(metroWindow, null);
        }
    }

    /// <summary>
    /// Releases the engine editor and the WYSIWYG browser. Null-conditional access lets it run when
    /// either control or the browser is absent.
    /// </summary>
    public void Dispose()
    {
        EngineTemplateEditor?.Dispose();
        WYSIWYGEditor?.Browser?.Dispose();
    }
    #endregion

    private async void CmbEditorSelection_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            // IsInitialized is false while XAML is still being loaded. ViewInitialized is false
            // until Init finishes. Either one makes early selection events return at once.
            if(!IsInitialized || !ViewInitialized)
                return;

            var thisWindow = Window.GetWindow(this) as MetroWindow;

            // The warning appears only when the default editor in settings is rich text, the
            // warning setting is on, the user has not accepted it yet and WYSIWYG is being chosen.
            // Cancelling sets index 0 again, which raises this handler once more.
            if (SettingsHelper.Settings.TemplatesSettings.DefaultTemplateEditor == TemplateEditorType.RichText
                && SettingsHelper.Settings.MngItemSettings.ShowEditorWarning
                && !WarnedEditorChange 
                && CmbEditorSelection.SelectedIndex == 1 && thisWindow != null)
            {
                var result = await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("warning"),
                    ManageData.FindResource("wysiwygwarningmessage"), "OK", ManageData.FindResource("cancel"));
                if (result == MessageDialogResult.Affirmative)
                {
                    WarnedEditorChange = true;
                }
                else
                {
                    CmbEditorSelection.SelectedIndex = 0;
                    return;
                }
                
            }

            // Leaving the engine editor: its output, rendered without an item, is read first. If
            // it still contains the marker, the user must confirm losing the template text.
            // Cancelling restores index 2 and resyncs.
            if (CmbEditorSelection.SelectedIndex != 2 && SelectedEditor == TemplateEditorType.Engine)
            {
                //Load current engine
                HTML = await GetHtml(isFinal:false) ?? string.Empty;

                //ask if want to lose the template text
                if (HTML.Contains("<!--rensatro_template-->") && thisWindow != null)
                {
                    var result = await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("warning"),
                        ManageData.FindResource("warningloadedwithtemplatetext"), "OK", ManageData.FindResource("cancel"));
                    if (result != MessageDialogResult.Affirmative)
                    {
                        CmbEditorSelection.SelectedIndex = 2;
                        ResetEditors();
                        return;
                    }
                }
                
            }

            // SelectedEditor still names the outgoing editor at this point, so GetHtml captures
            // its text before ResetEditors switches to the new index. SetHtml with ignoreEngine
            // then loads the text into the new editor without the marker pulling it back to the
            // engine.
            HTML = await GetHtml(isFinal: false) ?? string.Empty;

            ResetEditors();
            
            SetHtml(HTML,true);

        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            ManageData.ShowErrorMessage(Window.GetWindow(this) as MetroWindow, ex.Message);
        }
    }

    private async void Preview_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // The preview gets the final text, logo included. Any failure here is swallowed
            // without a message.
            Window previewWindow = new HTMLPreviewWindow(await GetHtml(isFinal: true), 1d);

            previewWindow.Owner = Window.GetWindow(this);
            previewWindow.ShowDialog();
        }
        catch (Exception)
        {
        }
    }

    private async void SaveHtmlTemplate_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            MetroWindow thisWindow = Window.GetWindow(this) as MetroWindow;
            if (thisWindow == null)
            {
                return;
            }

            MetroDialogSettings settings = new MetroDialogSettings
            {
                ColorScheme = MetroDialogColorScheme.Accented,
                AnimateHide = false,
                AnimateShow = false,
                DefaultText = LoadedTemplate?.Name
            };

            // When hosted in ManageItem, the HTML view is hidden while the input dialog is open
            // and shown again at the end or on error.
            ManageItem manageItemWindow = thisWindow as ManageItem;
            manageItemWindow?.HideHTMLView(true);

            // The loop repeats only for a whitespace-only name. A null result, meaning the dialog
            // was cancelled, and a completed save both reach the break.
            do
            {
                var result = await thisWindow.ShowInputAsync(ManageData.FindResource("name"), ManageData.FindResource("pleasetypeinnamefortemplate"), settings);
                if (result != null)
                {
                    // Inside do-while(true), continue jumps to the condition, which is always
                    // true, so the name is asked for again.
                    if (string.IsNullOrWhiteSpace(result)) continue;

                    HTMLTemplate template = new HTMLTemplate
                    {
                        Template = await GetHtml(isFinal: false), Name = result
                    };

                    // Keeping the name of the template loaded from the list updates that template
                    // (in an editor of its kind); another name saves a new one.
                    if (LoadedTemplate != null && LoadedTemplate.Name == result &&
                        (SelectedEditor == TemplateEditorType.Engine) == (LoadedTemplate.TemplateType == TemplateCodeType.EngineTemplate))
                    {
                        // Example: an EngineTemplate named "Shop A" was loaded, the engine editor
                        // is active and the name is kept, so that template is updated. The same
                        // name in the rich-text editor creates a new template instead.
                        LoadedTemplate.Template = template.Template;
                        await TemplateService.UpdateServerTemplate(LoadedTemplate);
                    }
                    else
                    {
                        await TemplateService.CreateServerTemplate(template);
                    }
                    // Reloads the list so a created or updated template appears in CmbTemplates.
                    LoadTemplates();
                    await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("templatesaved"));
                }

                break;
            } while (true);

            manageItemWindow?.HideHTMLView(false);
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            (Window.GetWindow(this) as ManageItem)?.HideHTMLView(false);
            ManageData.ShowErrorMessage(Window.GetWindow(this) as MetroWindow, ex.Message);
        }
    }

    /// <summary>
    /// The template last loaded from the template list; Delete removes it on the back-end, and
    /// Save under its name updates it.
    /// </summary>
    private HTMLTemplate LoadedTemplate { get; set; }

    /// <summary>
    /// Works only on a template loaded from the list. After confirmation it deletes the template on
    /// the back end and clears LoadedTemplate, so a later Save under that name creates a new
    /// template. It then reloads the list.
    /// </summary>
    private async void DeleteTemplate_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            MetroWindow thisWindow = Window.GetWindow(this) as MetroWindow;
            if (thisWindow == null || LoadedTemplate == null) return;

            var result = await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("areyousure"), LoadedTemplate.Name,
                ManageData.FindResource("delete"), ManageData.FindResource("cancel"));
            if (result != MessageDialogResult.Affirmative) return;

            await TemplateService.DeleteServerTemplate(LoadedTemplate);
            LoadedTemplate = null;
            LoadTemplates();
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
        }
    }

    /// <summary>
    /// The combo serves only as a picker. After each choice the index is reset to -1, which raises
    /// this handler again and returns at the first check. Default templates go through SetHtml,
    /// where the marker can switch editors. Engine templates, listed only while the engine editor
    /// is active, go straight to EngineTemplateEditor.
    /// </summary>
    private async void CmbTemplates_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        try
        {
            if (CmbTemplates.SelectedIndex <= -1) return;

            MetroWindow thisWindow = (MetroWindow)Window.GetWindow(this);
            if (thisWindow == null) return;

            var result = await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("warning"),
                ManageData.FindResource("warningoverwritedescription"),
                ManageData.FindResource("load"), ManageData.FindResource("cancel"));

            if (result == MessageDialogResult.Affirmative)
            {
                HTMLTemplate template = (HTMLTemplate)CmbTemplates.SelectedItem;
                LoadedTemplate = template;

                if (template.TemplateType == TemplateCodeType.DefaultTemplate)
                {
                    SetHtml(template.Template);
                }
                else
                {
                    EngineTemplateEditor.LoadTemplate(template);
                }
            }

            CmbTemplates.SelectedIndex = -1;
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// After the overwrite warning, a modal LoadDescription window is opened. With analyzeCode set,
    /// a chosen description containing the marker opens in the engine editor, and one without it
    /// leaves the engine editor for rich text.
    /// </summary>
    private async void LoadFromItem_Click(object sender, RoutedEventArgs e)
    {
        var thisWindow = (MetroWindow)Window.GetWindow(this);
        if (thisWindow == null) return;

        try
        {
            var result = await thisWindow.ShowMessageDialogAsync(ManageData.FindResource("warning"),
            ManageData.FindResource("warningoverwritedescription"),
            "OK", ManageData.FindResource("cancel"));

            if (result != MessageDialogResult.Affirmative)
            {
                return;
            }

            LoadDescription loadDescription = new LoadDescription
            {
                Owner = thisWindow
            };
            loadDescription.ShowDialog();

            if (!string.IsNullOrWhiteSpace(loadDescription.SelectedDescription))
            {
                SetHtml(loadDescription.SelectedDescription,false,true);
            }
        }
        catch (Exception ex)
        {
            App.CaptureException(ex);
            ManageData.ShowErrorMessage(thisWindow, ex.Message);
        }

    }

    /// <summary>
    /// Opens the German help page when the app language is de-DE and the English page otherwise.
    /// Failures to start the process are ignored.
    /// </summary>
    private void OpenHelp_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            if (SettingsHelper.Settings.GlobalSettings.AppLanguage == "de-DE")
            {
                ManageData.StartProcess("https://help.listinghelp.example/de/vorlagen/", null);
            }
            else
            {
                ManageData.StartProcess("https://help.listinghelp.example/en/templates/", null);
            }
        }
        catch (Exception)
        {
        }
    }

}
