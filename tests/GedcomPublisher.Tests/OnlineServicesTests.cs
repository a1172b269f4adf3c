/*
 * Runs the version check, the window's start-up check and the Exhibits download button against a
 * local HTTP server started from stubs/server.py. The constructor reads the URL the server prints
 * and writes it into the executable's app settings. It then replaces ConfigurationManager's cached
 * configuration so the code under test reads the new URLs. It also sends log4net output to a
 * memory appender and creates the Messenger without a window. Each test runs its work through
 * AnswerMessages, which answers message boxes with No and returns the logged messages. Dispose
 * stops the server and resets logging.
 */
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using CalnoVia.GEDCOM;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.PropertyControls;
using CalnoVia.Utility;
using GedSite;
using log4net.Appender;
using Xunit;

namespace GedcomPublisher.Tests;

// Help › Check for a New Version and the Exhibits group's download button, against stubs/server.py started on a free port
[Collection("Book")]
public sealed class OnlineServicesTests : IDisposable
{
	/// <summary>
	/// Folder served by the server; tests put the files it should offer here.
	/// </summary>
	private readonly string _served = TempFolder();
	private readonly Process _server;
	private readonly MemoryAppender _log = new MemoryAppender();
	/// <summary>
	/// The same properties context the application builds, made by FormMain's non-public static
	/// initializer.
	/// </summary>
	private readonly PropertiesContext _pc = (PropertiesContext)typeof(FormMain).GetMethod("InitializePropertiesContext", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null)!;

	public OnlineServicesTests()
	{
		string root = AppDomain.CurrentDomain.BaseDirectory;
		while (!File.Exists(Path.Combine(root, "stubs", "server.py"))) root = Path.GetDirectoryName(root)!;
		// The server gets port 0 and the served folder as arguments; it prints a line whose last
		// word is its URL.
		_server = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(root, "stubs", "server.py")}\" 0 \"{_served}\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true })!;
		// Stderr is drained asynchronously so a full pipe cannot stall the server.
		_server.BeginErrorReadLine();
		string url = _server.StandardOutput.ReadLine()!.Split(' ').Last();
		// the exe's App.config names the stand-in's usual port; this run's settings name the port it took
		var config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile }, ConfigurationUserLevel.None);
		foreach (var (key, value) in new[] { ("VersionCheckUrl", url + "version"), ("MediaUrlPrefix", url + "media/") })
		{
			// The key is removed first so Add sets the value rather than extending an existing
			// entry.
			config.AppSettings.Settings.Remove(key);
			config.AppSettings.Settings.Add(key, value);
		}
		config.Save();
		// Mono keeps the configuration it read first (System.Web's, once any HTML encoding ran) and its RefreshSection does nothing: a new one reads the file again
		var client = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem")!;
		// A fresh client configuration system, created through its non-public constructor,
		// replaces the cached one, so the next settings read loads the saved file.
		typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, Activator.CreateInstance(client, true));
		log4net.Config.BasicConfigurator.Configure(log4net.LogManager.GetRepository(typeof(Messenger).Assembly), _log);
		// messages without a main window (another test's may be closed by now)
		Messenger.CreateInstance(null!, _pc);
	}

	public void Dispose()
	{
		// Waiting for exit ensures the server has stopped before another test starts its own.
		_server.Kill();
		_server.WaitForExit();
		log4net.LogManager.GetRepository(typeof(Messenger).Assembly).ResetConfiguration();
	}

	// stubs/releases.txt's newest release is 3.0.1 (newsletter 3)
	[Fact]
	public void VersionCheckTellsOfANewerReleaseTheNewestOrABeta()
	{
		// Installed 3.0.0 is older than 3.0.1, so the newer release is offered and the dialog's No
		// answer is logged. An equal version reports the latest, and 3.0.3, above the newest,
		// counts as a beta.
		string newer = AnswerMessages(() => CheckForNewVersion.Check(_pc, new Version(3, 0, 0), null!));
		Assert.Contains("A new version is available." + Environment.NewLine + Environment.NewLine + "Version 3.0.1: ", newer);
		Assert.Contains("Message answered No", newer);
		Assert.Contains("You have the latest version." + Environment.NewLine + Environment.NewLine + "Version 3.0.1: ", AnswerMessages(() => CheckForNewVersion.Check(_pc, new Version(3, 0, 1), null!)));
		Assert.Contains("You are using a beta version.", AnswerMessages(() => CheckForNewVersion.Check(_pc, new Version(3, 0, 3), null!)));
	}

	// the window's check at a start, with the weekly check not yet due, keeps the time of the last query (else it never becomes due)
	[Fact]
	public void CheckAtAStartThatIsNotDueKeepsTheLastQueryTime()
	{
		var settings = GedcomPublisher.Properties.Settings.Default;
		// Three days into a weekly period, so no query is due.
		DateTime last = DateTime.Now.AddDays(-3);
		settings.upgrade_query_period = "per-week";
		settings.upgrade_query_last = last;
		using var form = new FormMain();
		string log = AnswerMessages(() =>
		{
			typeof(FormMain).GetMethod("UpgradeQueryInBackground", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, null);
			// Pumps messages until the background check logs "no query due", for at most 20
			// seconds. A final DoEvents handles anything posted after that.
			for (var clock = Stopwatch.StartNew(); !_log.GetEvents().Any(e => e.RenderedMessage.Contains("no query due")) && clock.ElapsedMilliseconds < 20000; Thread.Sleep(20)) Application.DoEvents();
			Application.DoEvents();
		});

		Assert.Contains("(3 days ago, per-week, no query due)", log);
		// The stored time must be unchanged, since resetting it on every start would keep pushing
		// the next query back.
		Assert.Equal(last, settings.upgrade_query_last);
	}

	[Fact]
	public void DownloadButtonFetchesTheRemoteImagesOfAGedcomAndSkipsOneAlreadyThere()
	{
		// ph3.jpg already exists in the media folder with different bytes, so its unchanged
		// content shows it was skipped.
		File.WriteAllBytes(Path.Combine(_served, "ph1.jpg"), [1, 2, 3]);
		File.WriteAllBytes(Path.Combine(_served, "ph2.png"), [4, 5]);
		File.WriteAllBytes(Path.Combine(_served, "ph3.jpg"), [6]);
		string media = TempFolder();
		File.WriteAllBytes(Path.Combine(media, "ph3.jpg"), [9]);
		string ged = Path.Combine(media, "family.ged");
		// Three media links are remote: ph1 through the linked OBJE record, ph2 with no extension
		// but FORM PNG, and ph3.jpg. The relative photos/local.jpg is not a candidate, which gives
		// "Candidates: 3".
		File.WriteAllText(ged, "0 HEAD\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 OBJE @O1@\n1 OBJE\n2 FILE https://media.invalid/tree/ph2?size=full\n3 FORM PNG\n1 OBJE\n2 FILE https://media.invalid/tree/ph3.jpg\n1 OBJE\n2 FILE photos/local.jpg\n0 @O1@ OBJE\n1 FILE https://media.invalid/tree/ph1.jpg\n0 TRLR\n");
		var document = new GedDocument(Encoding.UTF8);
		new GedFile(document).Load(ged, Encoding.UTF8, 65536);
		new ConvertFromGedcom(document, _pc).ConvertRecords(ApplicationInformation.RtPath, null, null);
		_pc.File = new PropertyFile(_pc.Definitions);
		_pc.File.Load(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", "new.gpfile"));
		_pc.File.SetPropertyValue("exhibits.media-folder", media);

		// as the panel's button does with the Exhibits group's button definition
		var button = (PropertyDefinitionButton)_pc.Definitions.GetGroup("exhibits").Properties.Values.Single(p => p is PropertyDefinitionButton);
		var handler = (DownloadAncestryMediaHandler)_pc.Definitions.CreateHandler(button.Handler, _pc, button);
		using var sender = new Button();
		// The control is created so the button has a handle, like one shown on a panel.
		sender.CreateControl();
		string log = AnswerMessages(() =>
		{
			var click = handler.ClickAsync(sender);
			while (!click.IsCompleted) Application.DoEvents();
			click.GetAwaiter().GetResult();
		});

		Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(media, "ph1.jpg")));
		// The extensionless ph2 link is saved as ph2.png, matching its PNG form.
		Assert.Equal(new byte[] { 4, 5 }, File.ReadAllBytes(Path.Combine(media, "ph2.png")));
		Assert.Equal(new byte[] { 9 }, File.ReadAllBytes(Path.Combine(media, "ph3.jpg")));
		Assert.Contains("Candidates: 3", log);
		Assert.Contains("Skipped:    1", log);
		Assert.Contains("Downloaded: 2", log);
		Assert.Contains("'Download media' is done: ", log);
	}

	// runs the job, answering "No" to each message box it shows, and returns what it logged
	private string AnswerMessages(Action job)
	{
		// Cleared so the returned text holds only this job's messages.
		_log.Clear();
		using var timer = new System.Windows.Forms.Timer { Interval = 50 };
		timer.Tick += (s, e) =>
		{
			// Every 50 ms, each modal form is given DialogResult.No, which closes it. The list is
			// copied first because closing forms changes OpenForms.
			foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) form.DialogResult = DialogResult.No;
		};
		timer.Start();
		job();
		return string.Join(Environment.NewLine, _log.GetEvents().Select(e => e.RenderedMessage));
	}

	/// <summary>
	/// Creates a new GUID-named temporary folder and returns its full path.
	/// </summary>
	private static string TempFolder() => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
}
