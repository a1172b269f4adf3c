/*
 * Runs the GEDCOM import from start to finish. The main test writes a rules XML and a small GEDCOM
 * text to the temp folder. It reads the header with GedcomPreviewLoader, loads rule sets into a
 * GedDocument and its element factory, parses the lines with GedFile and converts the records into
 * Database. It then checks the people, families, events, citations and exhibits that result. The
 * other tests check that the CHAR header picks the decoding and the user's choice replaces it, and
 * how continuation lines, misplaced lines and line edits are handled while lines are read.
 */
using System.IO;
using System.Linq;
using System.Text;
using CalnoVia.GEDCOM;
using CalnoVia.Genealogy;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Genealogy.Tests;

/// <summary>
/// Conversion fills Database, read here through static members, so these tests sit in the
/// "Database" xUnit collection and never run at the same time as other tests in that collection.
/// </summary>
[Collection("Database")]
public class GedcomTests
{
	/// <summary>
	/// The Default set maps tags to names and groups. The second set is found by the SOUR value
	/// FAMILY_HISTORIAN, and its application attribute is what the test expects back as
	/// Database.SourceApplication.
	/// </summary>
	private const string kRules = @"<gedcom>
<rules name='Default'>
<tag tag='BIRT' name='Birth' group='Birth'/><tag tag='MARR' name='Marriage' group='MarriageEvent'/>
<tag tag='OCCU' name='Occupation' group='Other'/><keyword tag='TITL' part='Title'/>
</rules>
<rules name='FAMILY_HISTORIAN' application='Family Historian'/>
</gedcom>";

	/// <summary>
	/// Counting HEAD and TRLR, this text has 38 lines, the figure checked against LineCount. The
	/// CONC value starts with a space, and that space is what separates the joined words.
	/// </summary>
	private const string kGedcom = @"0 HEAD
1 SOUR FAMILY_HISTORIAN
2 VERS 7.0.3
1 CHAR UTF-8
0 @I1@ INDI
1 NAME José /Smith/
1 SEX M
1 BIRT
2 DATE 12 JAN 1900
2 PLAC Leeds, Yorkshire, England
2 SOUR @S1@
3 PAGE p. 12
1 OBJE @O1@
0 @I2@ INDI
1 NAME Mary /Brown/
1 SEX F
1 OCCU Weaver
0 @I3@ INDI
1 NAME Ann /Smith/
1 BIRT
2 DATE ABT 1925
2 NOTE Born at home,
3 CONC  in the front room.
3 CONT Second line.
0 @F1@ FAM
1 HUSB @I1@
1 WIFE @I2@
1 CHIL @I3@
1 MARR
2 DATE 3 MAR 1924
2 _SHAR @I3@
3 ROLE Bridesmaid
0 @S1@ SOUR
1 TITL Parish register
0 @O1@ OBJE
1 FILE photos/jose.jpg
2 TITL José
0 TRLR
";

	/// <summary>
	/// The same name always maps to the same temp path, so each run overwrites the file left by the
	/// previous run.
	/// </summary>
	private static string WriteTemp(string name, byte[] bytes)
	{
		string path = Path.Combine(Path.GetTempPath(), "gedcomtests-" + name);
		File.WriteAllBytes(path, bytes);
		return path;
	}

	[Fact]
	public void LoadAndConvert_FillsPeopleFamiliesEventsSourcesAndExhibits()
	{
		// UTF8Encoding(true) puts a byte order mark in front of the GEDCOM bytes; the rules file
		// is written without one.
		string gedPath = WriteTemp("family.ged", new UTF8Encoding(true).GetBytes(kGedcom));
		string rulePath = WriteTemp("gedcom.xml", Encoding.UTF8.GetBytes(kRules));

		// As FormMain.InitializeRootElement and GedcomLoaderAsync do.
		var preview = new GedcomPreviewLoader(gedPath) { CharRecordValue = "" };
		var doc = new GedDocument(preview.FileEncoding);
		var rules = new GedcomLoaderRules();
		// Rule sets load from general to specific: Default first, then the set named by the SOUR
		// value, then that set again for the major version taken from VERS.
		rules.LoadRuleTagSet(rulePath, "Default", "");
		rules.LoadRuleTagSet(rulePath, preview.SourRecordValue, "");
		rules.LoadRuleTagSet(rulePath, preview.SourRecordValue, rules.GetMajorVersion(preview.VersRecordValue));
		doc.SourceApplication = rules.Application;
		rules.AddTagTypesToDocument(doc);
		rules.AddSourceKeywordsToDocument(doc);
		rules.AddTagsToFactory(doc.ElementFactory);
		var file = new GedFile(doc);
		file.Load(gedPath, doc.FileEncoding, 65536);
		new ConvertFromGedcom(doc, null!).ConvertRecords(new RuntimeConfigurationPath(Path.GetTempPath()), null, null);

		Assert.Equal(38, file.LineCount);
		Assert.Equal("Family Historian", Database.SourceApplication);
		Assert.Equal(3, Database.People.Count);
		// People 1 to 3 are read as the records @I1@ to @I3@ in file order.
		Person jose = Database.People[1], mary = Database.People[2], ann = Database.People[3];
		Assert.Equal("José", jose.Name.Parts["Given"]);
		Assert.Same(jose, ann.Father);
		Assert.Same(mary, ann.Mother);
		Assert.Equal(1924, Database.Families[1].Marriage!.Date!.Year);
		// The _SHAR line under MARR, with its ROLE, makes Ann a participant in the marriage with
		// the role Bridesmaid.
		Assert.Equal("Bridesmaid", Database.Families[1].Marriage!.Participants.Get(ann)!.Role);
		Assert.Equal(1900, jose.Birth!.Date!.Year);
		// PLAC is split at commas, so its first part, Leeds, is Part1.
		Assert.Equal("Leeds", jose.Birth.Place!.Parts["Part1"]);
		Citation citation = jose.Birth.Citations.Single();
		Assert.Equal("Parish register", citation.Source!.Parts["Title"]);
		Assert.Equal("p. 12", citation.Parts["Page"]);
		// CONC appends its value with nothing in between, so the leading space in " in the front
		// room." gives the gap. CONT adds "\n" before "Second line.".
		Assert.Equal("Born at home, in the front room.\nSecond line.", ann.Birth!.Memo["NOTE"]);
		// The OCCU rule gives the name Occupation in the Other group, and its value is stored as
		// an attribute of the person.
		Assert.Equal("Weaver", mary.Attributes["Occupation"]);
		var photo = Assert.IsType<ImageExhibit>(jose.Exhibits.Single());
		Assert.Equal("photos/jose.jpg", photo.RawFilePath);
	}

	/// <summary>
	/// In the ANSEL case, the diacritic byte comes before its base letter, and the pair must come
	/// out as one character in the expected name.
	/// </summary>
	[Theory]
	[InlineData("ANSI", new byte[] { 0xE9 }, "Ren\u00e9")]
	[InlineData("ANSEL", new byte[] { 0xE2, (byte)'e', (byte)' ', 0xB5 }, "Ren\u00e9 \u00e6")]
	public void Preview_CharRecordChoosesEncoding_UserChoiceOverridesIt(string charValue, byte[] name, string expected)
	{
		// The header is ASCII with CRLF endings. The name's bytes are appended raw, so they reach
		// the file exactly as given in each case.
		byte[] head = Encoding.ASCII.GetBytes("0 HEAD\r\n1 CHAR " + charValue + "\r\n1 SOUR X\r\n0 @I1@ INDI\r\n1 NAME Ren");
		string path = WriteTemp(charValue + ".ged", head.Concat(name).Concat(new byte[] { 13, 10 }).ToArray());
		var preview = new GedcomPreviewLoader(path);
		// SOUR comes after CHAR here, yet the preview still reads it.
		Assert.Equal("X", preview.SourRecordValue);

		var doc = new GedDocument(preview.FileEncoding);
		new GedFile(doc).Load(path, doc.FileEncoding, 4096);
		Assert.Equal(expected, doc.GetRecord("I1")!.ChildValue("NAME"));
		// Once CharRecordValue is set after construction, FileEncoding follows the new value
		// (UTF-8, code page 65001) and no longer the file's CHAR.
		preview.CharRecordValue = "UTF-8";
		Assert.Equal(65001, preview.FileEncoding.CodePage);
	}

	[Fact]
	public void Load_ContinuationOutOfPlaceLinesAndLineEdits()
	{
		// "1 CONT" with no value adds an empty line. "  1 CONC  end" has leading spaces and the
		// value " end". "2 DATE orphan" jumps from level 0 to 2, and the test expects INDI to end
		// up with NAME as its only child.
		string path = WriteTemp("lines.ged", Encoding.ASCII.GetBytes(
			"0 @N1@ NOTE First\n1 CONT\n1 CONT third\n  1 CONC  end\n0 @I1@ INDI\n2 DATE orphan\n1 NAME A /B/\n0 TRLR\n"));
		var doc = new GedDocument(Encoding.ASCII) { Editor = new GedLineEditor() };
		// The rule has an empty record type and is tested against "First\n\nthird end", the value
		// after CONT and CONC are joined. That is why "$" matches the end of the whole note.
		doc.Editor.Add("", "NOTE", "third end$", "3rd end"); // sees the joined value
		doc.Editor.Add("INDI", "NAME", "/B/", "/Bee/");
		// This rule is for FAM records, so the INDI name keeps its "A".
		doc.Editor.Add("FAM", "NAME", "A", "X");
		new GedFile(doc).Load(path, doc.FileEncoding, 4096);
		// GetRecord finds records both with the @ signs ("@N1@") and without them ("I1").
		Assert.Equal("First\n\n3rd end", doc.GetRecord("@N1@")!.Value);
		GedElement indi = doc.GetRecord("I1")!;
		Assert.Equal("A /Bee/", indi.Children.Single().Value);
	}
}
