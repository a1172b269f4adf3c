/*
 * Checks that the main window's Input Folder > Explore command opens the project's input folder.
 * It does this through an xdg-open script placed first on PATH, which records its first argument.
 * The form is created without its constructor, then given only a properties context and project
 * path. Its click handler is called by reflection, and the test polls up to 30 seconds for the
 * record.
 */
using System.Diagnostics;
using System.Reflection;
using CalnoVia.Properties;
using CalnoVia.Utility;
using Xunit;

namespace GedcomPublisher.Tests;

public class ExploreTests
{
	// Input Folder > Explore hands the folder to the desktop's opener, the xdg-open found first on PATH
	[Fact]
	public void ExploreOpensTheInputFolderWithXdgOpen()
	{
		// The space in the folder name checks that the path reaches the opener as one argument.
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + " books");
		Directory.CreateDirectory(folder);
		var recorded = Path.Combine(folder, "opened.txt");
		var opener = Path.Combine(folder, "xdg-open");
		// The script writes "$0.txt" and then renames it, so the polling loop never reads a
		// half-written record.
		File.WriteAllText(opener, "#!/bin/sh\nprintf '%s' \"$1\" > \"$0.txt\" && mv \"$0.txt\" \"" + recorded + "\"\n");
		Process.Start("chmod", "+x \"" + opener + "\"")!.WaitForExit();

		// the window is made bare; Explore needs only its open project and that project's folders
		var form = (FormMain)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(FormMain));
		var pc = new PropertiesContext(new FolderSet(ApplicationInformation.RtPath.BaseDirectory), "properties.xml", new PropertyDefinitions(), "en", "en-us") { Paths = new GedPubPaths() };
		// SetPropertiesContext is a non-public member of FormMain's base class, so it is looked up
		// there.
		typeof(FormMain).BaseType!.GetMethod("SetPropertiesContext", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, [pc]);
		pc.File = new PropertyFile(pc.Definitions);
		pc.Paths.BasePath = Path.Combine(folder, "family.gpfile");
		Directory.CreateDirectory(pc.Paths.InputFolder());

		var path = Environment.GetEnvironmentVariable("PATH");
		Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
		try
		{
			typeof(FormMain).GetMethod("MenuInputFolderExplore_Click", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, [form, EventArgs.Empty]);
		}
		finally
		{
			// PATH is restored in finally, even when the handler throws.
			Environment.SetEnvironmentVariable("PATH", path);
		}

		var stopwatch = Stopwatch.StartNew();
		while (!File.Exists(recorded) && stopwatch.Elapsed < TimeSpan.FromSeconds(30)) Thread.Sleep(50);
		Assert.Equal(pc.Paths.InputFolder(), File.ReadAllText(recorded));
	}
}
