/*
 * Checks how external tools are found from a ';'-separated list of candidate paths, and how a
 * converter runs on the book a project made, writing its result beside it.
 */
using System.Diagnostics;
using System.Windows.Forms;
using CalnoVia.Properties;
using CalnoVia.Utility;
using GedSite;
using Xunit;

namespace GedcomPublisher.Tests;

public class ExternalToolTests
{
	// tools.xml lists Windows paths beside the rooted ones of this system; Mono has no Program Files folder
	[Fact]
	public void ToolIsFoundByItsRootedPath()
	{
		var tool = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		File.WriteAllText(tool, "");

		// The Windows-style relative entry matches nothing here, so the rooted temporary file is
		// returned.
		Assert.Equal(tool, FindExternalTool.Find(@"Program Files\Calibre2\ebook-convert.exe;" + tool));
		// When no entry names an existing file, Find returns an empty string, not null.
		Assert.Equal(string.Empty, FindExternalTool.Find(@"Program Files\Calibre2\ebook-convert.exe;" + tool + "-missing"));
	}

	// File > Convert Book with a converter of tools.xml: the made book goes in, the converted file comes out beside it
	[Fact]
	public void ConvertBookRunsTheToolOnTheMadeBook()
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + " books");
		Directory.CreateDirectory(folder);
		var project = Path.Combine(folder, "family.gpfile");
		File.Copy(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", "new.gpfile"), project);
		// This plays the book a build would have made. The converter reads it, and the assertion
		// on its text "book" proves that this file was the input.
		File.WriteAllText(Path.Combine(folder, "family-mobi.epub"), "book");
		var script = Path.Combine(folder, "convert.sh");
		// The copy goes through a ".part" file and is renamed, so the poll never sees a partial
		// result.
		File.WriteAllText(script, "#!/bin/sh\ncp \"$1\" \"$2.part\" && mv \"$2.part\" \"$2\"\n");
		Process.Start("chmod", "+x \"" + script + "\"")!.WaitForExit();
		Directory.CreateDirectory(ApplicationInformation.LogsFolderPath);

		var pc = new PropertiesContext(new FolderSet(ApplicationInformation.RtPath.BaseDirectory), "properties.xml", new PropertyDefinitions(), "en", "en-us") { Paths = new GedPubPaths() };
		pc.File = new PropertyFile(pc.Definitions);
		pc.File.Load(project);
		pc.Paths.BasePath = project;
		using var owner = new Form();
		owner.Show();
		// With the project folder and name "family", the second argument becomes the folder's path
		// followed by family.mobi, the file the test waits for.
		new ConverterTool("convert", script, ExternalToolAccepts.MOBI, "{input-path} \"{input-folder}{gp-name-only}.mobi\"").ConvertBook(owner, pc);

		var converted = Path.Combine(folder, "family.mobi");
		var stopwatch = Stopwatch.StartNew();
		while (!File.Exists(converted) && stopwatch.Elapsed < TimeSpan.FromSeconds(30)) Application.DoEvents();
		Assert.Equal("book", File.ReadAllText(converted));
	}
}
