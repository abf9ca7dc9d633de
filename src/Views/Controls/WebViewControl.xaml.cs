/*
 * Wraps a WebView2 browser with lazy initialisation, a queue of deferred calls, zoom clamping and
 * host-based navigation filtering. InitWebView starts the runtime. IsExecuting then stays true
 * until the first completed navigation, which sets IsReady and drains the queue one action every
 * 500 ms. SetHTML and ExecuteScriptAsync park their work in the queue when the view is not usable
 * yet, while SetURL navigates directly. If the runtime cannot be started, the install warning is
 * shown; if the browser process fails, IsReady is cleared and the view is initialised again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;
using rensatro.Services;

namespace rensatro.Views.Controls;

public partial class WebViewControl
{
	private Queue<Action> Queue { get; set; }
	private bool IsExecuting { get; set; }
	public bool IsReady { get; set; }
	private double ZoomFactor { get; set; }
	private string AllowedHost { get; set; }

	public WebViewControl()
	{
		InitializeComponent();
		ZoomFactor = 1;
		Queue = new Queue<Action>();
	}

	/// <summary>
	/// Returns false while an initialisation is already running. Otherwise it subscribes the
	/// handlers, awaits the core with the shared environment from Caching.WebEnv, and returns true
	/// even though IsReady only becomes true after the first navigation completes.
	/// </summary>
	private async Task<bool> InitWebView()
	{
		try
		{
			if (IsExecuting) return false;
			if (IsReady) return true;
			IsExecuting = true;
			WebView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
			await WebView.EnsureCoreWebView2Async(Caching.WebEnv);
			WebView.NavigationCompleted += WebView2_NavigationCompleted;
			InstallWarning.Visibility = Visibility.Collapsed;
			return true;
		}
		catch (WebView2RuntimeNotFoundException)
		{
			// Each of these start-up failures clears IsExecuting so a later call can retry, and it
			// shows the install warning.
			IsExecuting = false;
			InstallWarning.Visibility = Visibility.Visible;
			Progress.Visibility = Visibility.Visible;
			return false;
		}
		catch (FileNotFoundException)
		{
			IsExecuting = false;
			InstallWarning.Visibility = Visibility.Visible;
			Progress.Visibility = Visibility.Visible;
			return false;
		}
		catch (AggregateException)
		{
			IsExecuting = false;
			InstallWarning.Visibility = Visibility.Visible;
			Progress.Visibility = Visibility.Visible;
			return false;
		}
		catch (NullReferenceException)
		{
			IsExecuting = false;
			InstallWarning.Visibility = Visibility.Visible;
			Progress.Visibility = Visibility.Visible;
			return false;
		}
		catch (COMException)
		{
			IsExecuting = false;
			InstallWarning.Visibility = Visibility.Visible;
			Progress.Visibility = Visibility.Visible;
			return false;
		}
		catch (Exception ex)
		{
			// Any other failure is only reported, without showing the warning.
			IsExecuting = false;
			App.CaptureException(ex);
			return false;
		}
	}

	public async void SetHTML(string html, double zoomFactor = 1, bool keepScrollPosition = false)
	{
		try
		{
			if (WebView == null) return;
			if (!await InitWebView())
			{
				// The replay passes only html and zoomFactor, so keepScrollPosition falls back to
				// false when it runs.
				Queue.Enqueue(() => { SetHTML(html, zoomFactor); });
				return;
			}

			var scrollPosition = "";
			// The result is the JSON number as text, e.g. "240" for a page scrolled 240 pixels,
			// and is inserted as-is into the scrollTo call below.
			if (keepScrollPosition) scrollPosition = await WebView.ExecuteScriptAsync("window.scrollY");
			if (!string.IsNullOrEmpty(html))
			{
				// The appended script makes every link on the page ignore clicks once the page has
				// loaded.
				html += "<script>window.onload = function() {\n    var anchors = document.getElementsByTagName(\"a\");\n    for (var i = 0; i < anchors.length; i++) {\n        anchors[i].onclick = function() {return false;};\n    }\n};\n";
				if (keepScrollPosition && scrollPosition != null && scrollPosition != "0")
					html += $"window.scrollTo(0, {scrollPosition})\n";

				html += "</script>";
			}

			SetZoomLevel(zoomFactor);
			WebView.NavigateToString(html);
		}
		catch (InvalidOperationException ex)
		{
			App.CaptureException(ex);
		}
		catch (Exception ex)
		{
			App.CaptureException(ex);
		}
	}

	public async void SetURL(string url)
	{
		try
		{
			if (WebView == null) return;
			if (url == null) return;
			await InitWebView();
			WebView.Source = new Uri(url);
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	public async Task<string> ExecuteScriptAsync(string script, bool setQueue = false)
	{
		try
		{
			if (WebView == null) return null;
			if (!IsReady)
			{
				// The queued replay drops setQueue and discards its result; the caller gets null
				// straight away.
				if (setQueue) Queue.Enqueue(async () => { await ExecuteScriptAsync(script); });
				return null;
			}

			return await WebView.ExecuteScriptAsync(script);
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
			return null;
		}
	}

	public void SetAllowedHost(string host)
	{
		if (WebView == null) return;
		AllowedHost = host;
		// Once the view is ready, every navigation is checked against this host in
		// NavigationStarting.
		WebView.NavigationStarting += WebView2_NavigationStarting;
	}

	private async void ExecuteQueue()
	{
		try
		{
			// Runs one action, waits 500 ms and recurses. With three queued actions, the third
			// starts about one second after the first. Draining stops while an initialisation is
			// running or when the queue is empty.
			if (IsExecuting) return;
			if (!Queue.Any()) return;
			var call = Queue.Dequeue();
			call.Invoke();
			await Task.Delay(500);
			ExecuteQueue();
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	public void Dispose()
	{
		try
		{
			// Clearing first keeps pending actions from running. Setting WebView to null makes the
			// other methods return early.
			Queue.Clear();
			if (WebView == null) return;
			WebView.Dispose();
			WebView = null;
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	public void ZoomIn()
	{
		// Steps by 0.1 up to the cap; from 1.45 the result 1.55 is clamped to 1.5.
		if (ZoomFactor < 1.5) SetZoomLevel(ZoomFactor + 0.1);
	}

	public void ZoomOut()
	{
		if (ZoomFactor > 0.1) SetZoomLevel(ZoomFactor - 0.1);
	}

	private void SetZoomLevel(double zoomFactor)
	{
		try
		{
			// For example, 2 becomes 1.5 and 0 becomes 0.1. A factor equal to the current one
			// returns without touching the browser.
			if (zoomFactor <= 0) zoomFactor = 0.1;
			else if (zoomFactor >= 1.5) zoomFactor = 1.5;
			if (WebView == null) return;
			if (zoomFactor == ZoomFactor) return;
			ZoomFactor = zoomFactor;
			// The zoom is applied through the application dispatcher, so the WebView property is
			// set on the UI thread.
			Application.Current.Dispatcher.BeginInvoke(() => { WebView.ZoomFactor = zoomFactor; });
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	public double GetZoomLevel()
	{
		return ZoomFactor;
	}

	private void WebView2_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
	{
		if (WebView == null) return;
		// Unsubscribing means only the first completed navigation after initialisation sets
		// IsReady and starts the queue.
		WebView.NavigationCompleted -= WebView2_NavigationCompleted;
		IsReady = true;
		IsExecuting = false;
		ExecuteQueue();
	}

	private void WebView2_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
	{
		// Before the view is ready, every navigation passes, including the first page load.
		if (!IsReady) return;
		if (!IsAllowedUri(e.Uri))
		{
			e.Cancel = true;
			return;
		}
	}

	private bool IsAllowedUri(string uriString)
	{
		if (string.IsNullOrEmpty(AllowedHost)) return false;
		if (!Uri.TryCreate(uriString, UriKind.Absolute, out var uri)) return false;
		var allowed = AllowedHost.Trim().TrimEnd('.');
		if (allowed.Contains("://") && Uri.TryCreate(allowed, UriKind.Absolute, out var allowedUri)) allowed = allowedUri.Authority;
		var host = uri.Host.TrimEnd('.');
		if (string.Equals(uri.Authority, allowed, StringComparison.OrdinalIgnoreCase)) return true;
		if (string.Equals(host, allowed, StringComparison.OrdinalIgnoreCase)) return true;
		return host.EndsWith("." + allowed, StringComparison.OrdinalIgnoreCase);
	}

	private void WebView_CoreWebView2InitializationCompleted(object sender,
		CoreWebView2InitializationCompletedEventArgs e)
	{
		if (WebView == null) return;
		WebView.CoreWebView2InitializationCompleted -= WebView_CoreWebView2InitializationCompleted;
		// Process failures are routed to the recovery handler; the status bar and dev tools are
		// turned off, and the progress indicator is hidden.
		WebView.CoreWebView2.ProcessFailed += CoreWebView2_ProcessFailed;
		WebView.CoreWebView2.Settings.IsStatusBarEnabled = false;
		WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
		Progress.Visibility = Visibility.Collapsed;
	}

	private async void CoreWebView2_ProcessFailed(object sender, CoreWebView2ProcessFailedEventArgs e)
	{
		try
		{
			IsReady = false;
			// The reinitialised view becomes ready again with the navigation that follows.
			if (await InitWebView()) WebView?.Reload();
		}
		catch (Exception exception)
		{
			App.CaptureException(exception);
		}
	}

	private void OpenWebViewRunTimeDownload_Click(object sender, RoutedEventArgs e)
	{
		try
		{
			// UseShellExecute lets the system's default handler open the link.
			Process.Start(new ProcessStartInfo("https://go.microsoft.com/fwlink/p/?LinkId=2124703")
			{
				UseShellExecute = true
			});
		}
		catch (Exception)
		{
		}
	}
}
