using System.ComponentModel;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Tests;
using CalnoVia.TMG;
using CalnoVia.VariableFormatter;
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
	private const string SmithFamily = "0 HEAD\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n1 BIRT\n2 DATE 1 JAN 1900\n1 FAMS @F1@\n0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n1 FAMS @F1@\n0 @I3@ INDI\n1 NAME Ann /Smith/\n1 SEX F\n1 FAMC @F1@\n0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n1 CHIL @I3@\n0 TRLR\n";

	// a GEDCOM file loaded and made into an ePub book, as FormMain's open and "make book" commands do
	[Fact]
	public void GedcomFileBecomesAnEPubBook()
	{
		// the UUID that File › New stores is the book's identifier
		string uuid = Guid.NewGuid().ToString();
		var chapter = MakeGedcomBook(SmithFamily, pc => pc.File.SetPropertyValue("metadata.epub-identifier-uuid", uuid), out var opf);
		Assert.Contains("href=\"up/ch1.xhtml\"", opf);
		Assert.Contains($">urn:uuid:{uuid}</dc:identifier>", opf);
		Assert.Contains(">Ann Smith</h2>", chapter);
		// the family heading names each of the couple with the lifespan
		Assert.Contains("\">Children of: John Smith (1900–) and <a href=\"../up/ch1.xhtml#i2\">Mary Jones</a></h3>", chapter);
	}

	// the new project's person entry (with a parent section added) writes each event as a sentence of its tag type, in date order, with the note and the citation
	[Fact]
	public void PersonEntryShowsEventSentencesNotesAndCitations()
	{
		var chapter = MakeGedcomBook("0 HEAD\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n1 BIRT\n2 DATE 1 JAN 1850\n2 PLAC Leeds, Yorkshire\n2 SOUR @S1@\n3 PAGE p. 12\n1 DEAT\n2 DATE 1920\n2 PLAC York\n1 OCCU Carpenter\n2 DATE 1880\n1 NOTE He kept bees.\n1 FAMS @F1@\n0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n1 FAMS @F1@\n0 @I3@ INDI\n1 NAME Ann /Smith/\n1 SEX F\n1 FAMC @F1@\n0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n1 CHIL @I3@\n1 MARR\n2 DATE 3 MAR 1875\n2 PLAC Leeds, Yorkshire\n0 @S1@ SOUR\n1 TITL Parish register\n0 TRLR\n",
			pc => pc.File.GetValueElement("person-entry.pe-items").InnerXml += "<p k=\"pe-item-parent-section\"><p k=\"item.show-title\" v=\"1\" /></p>", out _);

		string[] sentences =
		[
			"He kept bees.",
			"John Smith was born on 1 Jan 1850 in Leeds, Yorkshire.&lt;1&gt;",
			" married <a href=\"../up/ch1.xhtml#i2\">Mary Jones</a> on 3 Mar 1875 in Leeds, Yorkshire.",
			" worked as a carpenter in 1880.",
			" died in 1920 in York.",
			"<li class=\"gs-cite-item\" id=\"i1.1\">[S1] Parish register, p. 12</li>",
		];
		int at = 0;
		foreach (string sentence in sentences)
		{
			at = chapter.IndexOf(sentence, at, StringComparison.Ordinal);
			Assert.True(at >= 0, sentence);
		}
		Assert.Contains("<h3 class=\"gs-pe-heading\">Parents</h3>", chapter);
	}

	// a citation whose template gives no text (its source has no title, it has no page) puts no reference mark after the sentence
	[Fact]
	public void CitationWithoutTextGetsNoReferenceMark()
	{
		var chapter = MakeGedcomBook(SmithFamily.Replace("2 DATE 1 JAN 1900\n", "2 DATE 1 JAN 1900\n2 SOUR @S1@\n").Replace("0 TRLR", "0 @S1@ SOUR\n0 TRLR"), null, out _);
		Assert.Contains("John Smith was born on 1 Jan 1900.", chapter);
		Assert.DoesNotContain("&lt;0&gt;", chapter);
	}

	// the tag set's virtual events with only "spouse death" ticked: a late wife's death is told in the husband's entry, a late partner's (no marriage) is not
	[Fact]
	public void VirtualEventsAreOnlyOfTheTickedKinds()
	{
		var chapter = MakeGedcomBook("0 HEAD\n1 CHAR UTF-8\n0 @I1@ INDI\n1 NAME John /Smith/\n1 SEX M\n1 FAMS @F1@\n1 FAMS @F2@\n0 @I2@ INDI\n1 NAME Mary /Jones/\n1 SEX F\n1 DEAT\n2 DATE 1930\n1 FAMS @F1@\n0 @I3@ INDI\n1 NAME Ann /Green/\n1 SEX F\n1 DEAT\n2 DATE 1960\n1 FAMS @F2@\n0 @F1@ FAM\n1 HUSB @I1@\n1 WIFE @I2@\n0 @F2@ FAM\n1 HUSB @I1@\n1 WIFE @I3@\n1 MARR\n2 DATE 1935\n0 TRLR\n",
			pc => pc.File.GetValueElement("person-entry.pe-items").SelectSingleNode("p[@k='pe-item-tag-set-narrative']")!.InnerXml += "<p k=\"pe-item-tag-set-virtual.enabled\" v=\"1\" /><p k=\"pe-item-tag-set-virtual.spouse-death\" v=\"1\" />", out _);

		Assert.Contains("John Smith's spouse <a href=\"../up/ch1.xhtml#i3\">Ann Green</a> died in 1960", chapter);
		Assert.DoesNotContain("partner", chapter);
	}

	// a TMG project (files in lower case as TMG names them, FoxPro 2 tables with memos) tells its events with the sentences of its own tag types
	[Fact]
	public void TmgProjectEventIsToldWithItsOwnSentence()
	{
		var (folder, _, project) = MakeProject(string.Empty);
		// as TMG names its files: the project "fam__.pjc", each table "fam_" and its letter
		string b = Path.Combine(folder, "fam_"), pjc = b + "_.pjc";
		TmgTests.WriteDbf(b + "$.dbf", "PER_NO,SEX,LIVING,DSID", "1~M~N~1");
		TmgTests.WriteDbf(b + "n.dbf", "RECNO,NPER,ALTYPE,PRIMARY,NDATE,SRNAMEDISP", "1~1~1~T~~Smith, John");
		TmgTests.WriteDbf(b + "g.dbf", "RECNO,ETYPE,PER1,PER2,EDATE,PLACENUM,EFOOT:M", "1~2~1~0~119000112000~1~", "2~3~1~0~119200000000~1~as a weaver");
		TmgTests.WriteDbf(b + "p.dbf", "RECNO,DETAIL,CITY,COUNTY,STATE,COUNTRY", "1~~Leeds~~~England");
		TmgTests.WriteDbf(b + "t.dbf", "ETYPENUM,ETYPENAME,GEDCOM_TAG,ETGROUP,TSENTENCE:M", "1~Name~NAME~6~", "2~Birth~BIRT~1~[P] came into the world <[D]> <[L]>", "3~Occupation~OCCU~9~[P] worked <[M]> <[D]>");
		foreach (string table in new[] { "c", "e", "f", "m", "s", "r", "w" })
		{
			TmgTests.WriteDbf(b + table + ".dbf", "DSID");
		}

		MakeBook(project, pjc, null, (form, pc) =>
		{
			var loader = new TmgLoaderAsync(form, pjc, 1, pc) { PrinterCodes = new PrinterCodes(PunctuationHandlerFactory.GetHandler("en-us")) };
			Run(loader.Run, h => loader.WorkCompleted += h);
			// as FormMain.TmgProjectLoaderCompleted takes the project
			Database.SourceApplication = "TMG Project";
			Database.People = loader.TmgProject.PersonConverter.People;
			Database.Sources = loader.TmgProject.SourceConverter.Sources;
			Database.TagTypes = loader.TmgProject.TagTypes;
			TagTypeLoader.LoadTagTypeProperties(pc);
			form.TmgSourceTextHandler = loader.TmgProject.TextHandlerForSources;
			loader.TmgProject.Loaded(false);
		});

		string book = ReadBook(folder, out _);
		Assert.Contains("John Smith came into the world on 12 Jan 1900 in Leeds, England.", book);
		Assert.Contains("He worked as a weaver in 1920.", book);
	}

	// a sentence changed in the local tag-types file (beside the data file), saved as the tag-types editor saves it, tells the event;
	// the map links of the place's first part are none (no map service is set)
	[Fact]
	public void LocalTagTypesFileChangesTheEventSentence()
	{
		string saved = string.Empty;
		var chapter = MakeGedcomBook(SmithFamily.Replace("2 DATE 1 JAN 1900\n", "2 DATE 1 JAN 1900\n2 PLAC Leeds, Yorkshire\n"), pc =>
		{
			var preparer = new TagFilePreparer(pc, "en-us", Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages"),
				Path.GetDirectoryName(pc.File.GetValueString("database.database")));
			var file = new ExternalXmlFile(preparer.GetFile(ExternalPropertyFileScope.Local)) { BaseFiles = preparer.GetBaseFiles(ExternalPropertyFileScope.Local) };
			var data = file.Load();
			((XmlElement)data.SelectSingleNode("//p[@k='tag-type'][p[@k='tag-type.name']/@v='Birth']//p[@k='role.a']")!).SetAttribute("v", "[P] first saw the light <[D]><[L:FIRST:LINKS]>[stop]");
			file.Save(data);
			saved = File.ReadAllText(preparer.OriginalFilePath);
		}, out _);

		Assert.Contains("John Smith first saw the light on 1 Jan 1900.", chapter);
		Assert.DoesNotContain("Death", saved);
	}

	// a string changed for all projects and another for the project's folder, as Edit Strings saves them, both reach the book
	[Fact]
	public void GlobalAndLocalStringsBothShow()
	{
		var chapter = MakeGedcomBook(SmithFamily, pc =>
		{
			void Change(ExternalPropertyFileScope scope, string key, string value)
			{
				var preparer = new StringsFilePreparer(pc, "en-us", Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Languages"));
				var file = new ExternalXmlFile(preparer.GetFile(scope)) { BaseFiles = preparer.GetBaseFiles(scope) };
				var data = file.Load();
				((XmlElement)data.SelectSingleNode($"p[@k='{key}']")!).SetAttribute("v", value);
				file.Save(data);
			}
			Change(ExternalPropertyFileScope.Global, "strings-family-heading-sentences.children-of-label", "Offspring of");
			Change(ExternalPropertyFileScope.Local, "strings-dates-prepositions.before-day", "upon");
			new PropertyStrings().ApplyStrings(pc, "en-us"); // as FormMain does after the edit
		}, out _);

		Assert.Contains("John Smith was born upon 1 Jan 1900.", chapter);
		Assert.Contains(">Offspring of: John Smith", chapter);
	}

	// a name icon made as the panel makes a new one (the group's defaults, and the name index place set), whose condition picks the women, shows beside their names only
	[Fact]
	public void NameIconShowsBesideThePeopleItsConditionPicks()
	{
		var (folder, ged, project) = MakeProject(SmithFamily);
		MakeBook(project, ged, pc =>
		{
			pc.File.GetValueElement("chapters.chapters").InnerXml += "<p k=\"item-chapter-name-index\" /><p k=\"item-chapter-surname-index\" />";
			pc.File.DocumentElement.InnerXml += "<p k=\"name-icons.name-icons\"><p k=\"item-name-icon\"><p k=\"item.enabled\" v=\"1\" /></p></p>";
			var icon = (XmlElement)pc.File.GetValueElement("name-icons.name-icons").FirstChild;
			// as the item's dialog gives the image: its handler copies it into the input folder
			var image = new CalnoVia.Properties.PropertyValueChangedEventArgs(new PropertyValue("item-name-icon.image", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "photo.jpg")));
			new UserIconDialogHandler(pc, "item-name-icon", true).PropertyValueChanged(null!, image);
			pc.File.SetPropertyValue(icon, image.PropertyValue.Key, image.PropertyValue.Value);
			pc.File.SetPropertyValue(icon, "item-name-icon.loc-index-name", "1");
			icon.InnerXml += "<p k=\"criteria-tree\"><p k=\"criteria-person-gender\"><p k=\"item.enabled\" v=\"1\" /></p></p>";
		});

		const string img = "<img class=\"gs-name-icon-after\" alt=\"\" src=\"../ui/photo.jpg\" />";
		string chapter = ReadBook(folder, out _);
		using var book = ZipFile.OpenRead(Path.Combine(folder, "family.epub"));
		string index = new StreamReader(book.GetEntry("OPS/up/ni1.xhtml")!.Open()).ReadToEnd();
		Assert.Contains(">Mary Jones" + img + "</h2>", chapter);
		Assert.Contains(">Ann Smith" + img + "</h2>", chapter);
		Assert.Contains(">John Smith</h2>", chapter);
		// only beside the subject names: the child's place is off
		Assert.Equal(3, chapter.Split([img], StringSplitOptions.None).Length);
		Assert.Contains(">Jones, Mary</a>" + img, index);
		Assert.Contains(">Smith, Ann</a>" + img, index);
		Assert.Contains(">Smith, John</a> (1900–)", index);
	}

	// a family's image (the Exhibits group's family image option is "link") is copied into the book and linked from the family section; its page is read out of the spine's order
	[Fact]
	public void FamilyImageIsLinkedFromTheFamilySection()
	{
		string photo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "photo.jpg");
		var chapter = MakeGedcomBook(SmithFamily.Replace("1 CHIL @I3@\n", $"1 CHIL @I3@\n1 OBJE\n2 FILE {photo}\n3 TITL The wedding\n"), null, out var opf);

		Assert.Contains("href=\"ex/photo.jpg\"", opf);
		Assert.Contains("<itemref idref=\"ep-e1.xhtml\" linear=\"no\" />", opf);
		Assert.Contains("<a href=\"../up/ch1.xhtml#i3\">Ann Smith</a></span></li></ul><div class=\"gs-exh-icons\"><a href=\"../ep/e1.xhtml\"><img alt=\"\" src=\"../st/picicon.png\" title=\"The wedding\" /></a></div></div>", chapter);
	}

	// an online image (its address ends with a query, no FORM) whose file the download button left in the media folder, under its key and type, is on the person's page
	[Fact]
	public void DownloadedImageOfAnOnlineExhibitIsOnThePersonsPage()
	{
		string media = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "photo.jpg"), Path.Combine(media, "img456.jpg"));
		var chapter = MakeGedcomBook(SmithFamily.Replace("1 FAMS @F1@\n0 @I2@", "1 OBJE\n2 FILE https://media.invalid/tree/img456.jpg?size=full\n3 TITL John at the farm\n1 FAMS @F1@\n0 @I2@"),
			pc => pc.File.SetPropertyValue("exhibits.media-folder", media), out var opf);

		Assert.Contains("href=\"ex/img456.jpg\"", opf);
		Assert.Contains("<h2 class=\"gs-sn\">John Smith</h2><div class=\"gs-exh-icons\"><a href=\"../ep/e1.xhtml\"><img alt=\"\" src=\"../st/picicon.png\" title=\"John at the farm\" /></a></div>", chapter);
	}

	// "./run -mx family.gpfile": the project opened at the start is made into a book once its data file is loaded, and the program ends
	[Fact]
	public void ProjectGivenWithMakeAndExitSwitchIsMadeAndTheProgramEnds()
	{
		var (folder, ged, project) = MakeProject(SmithFamily);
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

	/// <summary>A new project (the template's) in a folder of its own, beside a GEDCOM file of <paramref name="gedcom"/>.</summary>
	private static (string Folder, string Ged, string Project) MakeProject(string gedcom)
	{
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		var ged = Path.Combine(folder, "family.ged");
		File.WriteAllText(ged, gedcom);
		var project = Path.Combine(folder, "family.gpfile");
		File.Copy(Path.Combine(ApplicationInformation.RtPath.BaseDirectory, "Templates", "new.gpfile"), project);
		return (folder, ged, project);
	}

	private static string MakeGedcomBook(string gedcom, Action<PropertiesContext>? setup, out string opf)
	{
		var (folder, ged, project) = MakeProject(gedcom);
		MakeBook(project, ged, setup);
		return ReadBook(folder, out opf);
	}

	/// <summary>The people chapter of the folder's book, and its package file.</summary>
	private static string ReadBook(string folder, out string opf)
	{
		using var book = ZipFile.OpenRead(Path.Combine(folder, "family.epub"));
		string Read(string name) => new StreamReader(book.GetEntry(name)!.Open()).ReadToEnd();
		opf = Read("OPS/content.opf");
		return Read("OPS/up/ch1.xhtml");
	}

	/// <summary>
	/// Opens the project on the data file, changed by <paramref name="setup"/>, loads the data with <paramref name="load"/>
	/// (a GEDCOM file's loader when none) and makes the book, as FormMain's open and "make book" commands do.
	/// </summary>
	internal static void MakeBook(string project, string dataFile, Action<PropertiesContext>? setup, Action<FormMain, PropertiesContext>? load = null)
	{
		// the user's files for all projects (global strings and tag types) are the test's own
		string? config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
		Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Path.GetDirectoryName(project)!, "config"));
		try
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
			pc.File.SetPropertyValue("database.database", dataFile);
			setup?.Invoke(pc);

			Database.Clear();
			(load ?? LoadGedcom)(form, pc);
			OutputFolderManager.MakeOutputFolders(pc);
			var maker = new BookMakerAsync(form, pc);
			Run(maker.Run, h => maker.WorkCompleted += h);
		}
		finally
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
		}

		void LoadGedcom(FormMain form, PropertiesContext pc)
		{
			var loader = new GedcomLoaderAsync(form, dataFile, form.InitializeRootElement(dataFile, ApplicationInformation.RtPath, ""), pc);
			Run(loader.Run, h => loader.WorkCompleted += h);
			TagTypeLoader.LoadTagTypeProperties(pc); // as FormMain.GedcomLoaderCompleted
		}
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
