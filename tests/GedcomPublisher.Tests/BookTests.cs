using System.ComponentModel;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Utility;
using GedSite;
using Xunit;

// one test at a time: the windows' background work reports back through the test thread's message loop
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GedcomPublisher.Tests;

// books are made one at a time: the database and the item factories are shared
[Collection("Book")]
public class BookTests
{
	// a GEDCOM file loaded and made into an ePub book, as FormMain's open and "make book" commands do
	[Fact]
	public void GedcomFileBecomesAnEPubBook()
	{
		var (folder, ged, project) = MakeProject();
		// the UUID that File › New stores is the book's identifier
		string uuid = Guid.NewGuid().ToString();
		MakeBook(project, ged, pc => pc.File.SetPropertyValue("metadata.epub-identifier-uuid", uuid));

		using var book = ZipFile.OpenRead(Path.Combine(folder, "family.epub"));
		string Read(string name) => new StreamReader(book.GetEntry(name)!.Open()).ReadToEnd();
		var opf = Read("OPS/content.opf");
		Assert.Contains("href=\"up/ch1.xhtml\"", opf);
		Assert.Contains($">urn:uuid:{uuid}</dc:identifier>", opf);
		var chapter = Read("OPS/up/ch1.xhtml");
		Assert.Contains(">Ann Smith</h2>", chapter);
		Assert.Contains("\">Children of John Smith and <a href=\"../up/ch1.xhtml#i2\">Mary Jones</a>: (1900–)</h3>", chapter);
	}

	// the project opened and its data file loaded as FormMain does, then File › Make Book; prepare sees the project before the book is made
	internal static void MakeBook(string project, string ged, Action<PropertiesContext>? prepare = null)
	{
		// the window is made bare (its own constructor builds the whole UI); its start-up steps are called as it calls them
		var form = (FormMain)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(FormMain));
		typeof(FormMain).BaseType!.GetConstructor(Type.EmptyTypes)!.Invoke(form, null);
		var pc = (PropertiesContext)typeof(FormMain).GetMethod("InitializePropertiesContext", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null)!;
		typeof(FormMain).BaseType!.GetMethod("SetPropertiesContext", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, [pc]);
		typeof(FormMain).GetMethod("SetScriptAssemblies", BindingFlags.NonPublic | BindingFlags.Static)!.Invoke(null, null);
		new ApplicationFile(form, pc, "Gedcom Publisher", ".gpfile").Open(project);
		pc.Paths.BasePath = project;
		Directory.CreateDirectory(pc.Paths.InputFolder());
		pc.Localizer.LocalizeFileValues("en-us", pc.Definitions);
		new PropertyStrings().ApplyStrings(pc, "en-us");
		pc.File.SetPropertyValue("database.database", ged);

		prepare?.Invoke(pc);

		Database.Clear();
		var loader = new GedcomLoaderAsync(form, ged, form.InitializeRootElement(ged, ApplicationInformation.RtPath, ""), pc);
		Run(loader.Run, h => loader.WorkCompleted += h);
		OutputFolderManager.MakeOutputFolders(pc);
		var maker = new BookMakerAsync(form, pc);
		Run(maker.Run, h => maker.WorkCompleted += h);
	}

	// "./run -mx family.gpfile": the project opened at the start is made into a book once its data file is loaded, and the program ends
	[Fact]
	public void ProjectGivenWithMakeAndExitSwitchIsMadeAndTheProgramEnds()
	{
		var (folder, ged, project) = MakeProject();
		var file = new PropertyFile(new PropertyDefinitions());
		file.Load(project);
		file.SetPropertyValue("database.database", ged);
		file.SaveAs(project);

		// as Main starts it; the licence form that FormLoad shows first is left out, its next step is called
		typeof(Program).GetProperty("Log4netFactory", BindingFlags.NonPublic | BindingFlags.Static)!.SetValue(null, new CalnoVia.Logging.Log4netFactory(folder));
		using var form = new FormMain();
		var startup = new Startup(["GedcomPublisher.exe", "-mx", project]);
		typeof(FormMain).GetField("_startup", BindingFlags.NonPublic | BindingFlags.Instance)!.SetValue(form, startup);
		bool closed = false;
		form.FormClosed += (s, e) => closed = true;
		_ = form.Handle;
		typeof(FormMain).GetMethod("OpenStartupDocument", BindingFlags.NonPublic | BindingFlags.Instance)!.Invoke(form, [startup]);
		var until = DateTime.Now.AddMinutes(1);
		while (!closed && DateTime.Now < until) Application.DoEvents();

		Assert.True(closed);
		Assert.True(File.Exists(Path.Combine(folder, "family.epub")));
		Assert.True(File.Exists(Path.Combine(folder, "family-mobi.epub")));
	}

	private static (string Folder, string Ged, string Project) MakeProject()
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		var ged = Path.Combine(folder, "family.ged");
		File.WriteAllText(ged, "0 HEAD\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n1 BIRT\n2 DATE 1 JAN 1900\n1 FAMS @F1@\n0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n1 FAMS @F1@\n0 @I3@ INDI\n1 NAME Ann /Smith/\n1 SEX F\n1 FAMC @F1@\n0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n1 CHIL @I3@\n0 TRLR\n");
		var project = Path.Combine(folder, "family.gpfile");
		File.Copy(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", "new.gpfile"), project);
		return (folder, ged, project);
	}

	private static void Run(Action run, Action<RunWorkerCompletedEventHandler> subscribe)
	{
		RunWorkerCompletedEventArgs? done = null;
		subscribe((s, e) => done = e);
		run();
		while (done == null) Application.DoEvents();
		if (done.Error != null) throw new Exception("task failed", done.Error);
	}
}
