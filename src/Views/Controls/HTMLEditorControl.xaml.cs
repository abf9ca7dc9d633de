/*
 * Hosts a WYSIWYG editor page in the browser control and moves HTML in and out of it through
 * script calls. The editor kind is read from settings at construction. It picks both the page URL
 * in InitEditor and the script used by SetHTML and GetHTML; any value other than "ckeditor" or
 * "ckeditor5", null included, falls to the default branch. SetHTML keeps a copy of the HTML, so
 * GetHTML can return it while the browser is not ready or the editor gives back nothing.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using rensatro.Services;

namespace rensatro.Views.Controls;

public partial class HTMLEditorControl
{
	public bool HasStarted { get; set; }

	public string SelectedEditor { get; set; }

	private string SourceHTML { get; set; }

	public HTMLEditorControl()
	{
		InitializeComponent();
		SelectedEditor = SettingsHelper.Settings?.TemplatesSettings?.WysiwygEditorType;
	}

	public void InitEditor(bool fromEngine = false)
	{
		try
		{
			string url;
			switch (SelectedEditor)
			{
				case "ckeditor":
					url = $"https://services.rensatro.example/editors/ck.php?lang={SettingsHelper.Settings.GlobalSettings.AppLanguage}";
					break;
				case "ckeditor5":
					url = $"https://services.rensatro.example/editors/ck5.php?lang={SettingsHelper.Settings.GlobalSettings.AppLanguage}";
					break;
				default:
					url = $"https://services.rensatro.example/editors/tinymce.php?lang={SettingsHelper.Settings.GlobalSettings.AppLanguage}";
					break;
			}

			// Callers passing fromEngine add the noFullPage query flag to the editor page URL.
			if (fromEngine) url += "&noFullPage=true";
			Browser.SetURL(url);
			HasStarted = true;
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	public async void SetHTML(string html, bool fromEngine = false)
	{
		SourceHTML = html;
		await SetHtmlExecuteJavascript(html, fromEngine);
	}

	private async Task SetHtmlExecuteJavascript(string html, bool fromEngine = false)
	{
		try
		{
			if (html == null) return;
			var callMethod = "";
			switch (SelectedEditor)
			{
				case "ckeditor":
					// For "ckeditor", a fragment without a body tag is wrapped in a minimal
					// html/head/body skeleton, unless fromEngine is set.
					if (!html.Contains("<body") && !fromEngine)
						html = "<html>\r\n<head>\r\n\t<title></title>\r\n</head>\r\n<body>@BODY@</body>\r\n</html>".Replace("@BODY@", html);
					// SerializeObject turns the HTML into a quoted, escaped JSON string, which is
					// also a valid JavaScript string literal, so quotes and line breaks in the
					// content cannot break the call.
					callMethod = "CKEDITOR.instances['editor1'].setData(" + JsonConvert.SerializeObject(html) +
					             ", { internal: false, noSnapshot: false })";
					break;
				case "ckeditor5":
					callMethod = "setHtml(" + JsonConvert.SerializeObject(html) + ")";
					break;
				default:
					callMethod = "tinyMCE.activeEditor.setContent(" + JsonConvert.SerializeObject(html) + ")";
					break;
			}

			// Passing true queues the call in the browser control while it is not ready, so
			// content set before the page loads is applied afterwards.
			await Browser.ExecuteScriptAsync(callMethod, true);
		}
		catch (Exception)
		{
		}
	}

	public async Task<string> GetHTML()
	{
		if (!Browser.IsReady) return SourceHTML;
		var callMethod = SelectedEditor switch
		{
			"ckeditor" => "(function() { return CKEDITOR.instances.editor1.getData(); })();",
			"ckeditor5" => "(function() { return editor.getData(); })();",
			_ => "(function() { return tinyMCE.activeEditor.getContent(); })();"
		};

		var html = await Browser.ExecuteScriptAsync(callMethod);
		if (html != null)
		{
			// Script results come back JSON-encoded, so the returned HTML arrives as a quoted
			// string and is unwrapped here.
			html = JsonConvert.DeserializeObject<string>(html);
		}

		// For "ckeditor", the editor's http CDN references are rewritten to https.
		if (!string.IsNullOrWhiteSpace(html) && SelectedEditor == "ckeditor")
			html = html.Replace("http://cdn.ckeditor.com", "https://cdn.ckeditor.com");
		// An empty or whitespace result falls back to the last HTML passed to SetHTML.
		if (string.IsNullOrWhiteSpace(html)) html = SourceHTML;
		return html;
	}
}
