/*
 * Builds a book project once for the test class and checks the pages, spine and navigation files
 * of the two books it writes. ChapterBook copies the project into a new temporary folder and
 * builds it through BookTests.MakeBook, with a callback that points the exhibits' alternate folder
 * at the test data and copies the photo in. It then reads every zip entry of both outputs into a
 * map from entry path to text. xUnit gives that one instance to ChapterTests as a class fixture,
 * so the book is built once and each test only reads the maps.
 */
using System.IO.Compression;
using GedSite;
using System.Text.RegularExpressions;
using Xunit;

namespace GedcomPublisher.Tests;

// Data/book.gpfile holds one chapter of each kind over Data/book.ged (sources, a repository, citations, one image)
public sealed class ChapterBook
{
	/// <summary>
	/// Output is written beside the copied project, so each construction gets its own GUID-named
	/// folder and never sees another run's books.
	/// </summary>
	public ChapterBook()
	{
		var data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data");
		var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		var project = Path.Combine(folder, "book.gpfile");
		// The build runs on a copy so nothing it writes lands in the test's Data folder.
		File.Copy(Path.Combine(data, "book.gpfile"), project);
		BookTests.MakeBook(project, Path.Combine(data, "book.ged"), pc =>
		{
			// the GEDCOM names its image relative to its own folder; the exhibits' alternate folder finds it
			pc.File.SetPropertyValue("exhibits.alternate-folder", data);
			// as the image item's dialog leaves it: copied into the project's input folder
			UserImageDialogHandler.CopyImageToInputFolder(pc, Path.Combine(data, "photo.jpg"));
		});
		// Both output names come from the project name "book": the ePub as book.epub and the
		// Mobi-targeted ePub as book-mobi.epub.
		EPub = Read(Path.Combine(folder, "book.epub"));
		Mobi = Read(Path.Combine(folder, "book-mobi.epub"));
	}

	public Dictionary<string, string> EPub { get; }

	public Dictionary<string, string> Mobi { get; }

	/// <summary>
	/// Keys are the entries' full zip paths, e.g. "OPS/up/ch4.xhtml". Every entry, binary ones
	/// included, is decoded as text. Two entries with the same path would make ToDictionary throw.
	/// </summary>
	private static Dictionary<string, string> Read(string path)
	{
		using var zip = ZipFile.OpenRead(path);
		return zip.Entries.ToDictionary(e => e.FullName, e => new StreamReader(e.Open()).ReadToEnd());
	}
}

/// <summary>
/// Classes in the "Book" collection run one after another, never in parallel with each other.
/// </summary>
[Collection("Book")]
public class ChapterTests : IClassFixture<ChapterBook>
{
	private readonly ChapterBook _book;

	public ChapterTests(ChapterBook book)
	{
		_book = book;
	}

	// each chapter kind writes its page from the GEDCOM's data
	[Theory]
	[InlineData("up/cover.xhtml", "<img src=\"../ui/cover.jpg\" alt=\"\" />")]
	[InlineData("up/title-page.xhtml", "<h1 class=\"gs-book-title\">The Smiths of Leeds</h1><div class=\"gs-author\">Jane Author</div><div class=\"gs-meta-details\"><div class=\"gs-publisher\">Published by Family Press</div>")]
	[InlineData("up/toc.xhtml", "<p class=\"gs-toc1\"><a href=\"../up/si1.xhtml\">Surnames</a></p>\n<p class=\"gs-toc1\"><a href=\"../sp/s1.xhtml\">Sources</a></p>\n<p class=\"gs-toc1\"><a href=\"../up/ch12.xhtml\">Pictures</a></p>")]
	[InlineData("up/ch4.xhtml", "<h1 class=\"gs-page-title\">Lucy</h1><h2>About Lucy</h2><p>Lucy kept the family papers.</p><div class=\"gs-img gs-img-\"><img src=\"../ui/photo.jpg\" alt=\"\" /><div class=\"gs-img-caption\">The mill</div></div><ul class=\"gs-pg-ul\"><li class=\"gs-pg-li\"><a href=\"https://example.org/\">Family site</a></li></ul><!-- People=6 --><table class=\"gs-lop\"><tbody>\n<tr id=\"aui10-1\" class=\"gs-lop-np\"><td class=\"gs-lop-name\"><a href=\"../up/ch6.xhtml#i1\">Smith, John</a></td><td class=\"gs-lop-lifespan\">(1900–1970)</td></tr>")]
	[InlineData("up/ch4.xhtml", "<a id=\"gpa-top\"></a><h3><a id=\"gpa-seca\"></a>Section A</h3><h3>On this page</h3><ul class=\"gs-toc\"><li class=\"gs-toc-h3\"><a href=\"../up/ch4.xhtml#gpa-seca\">Section A</a></li></ul><ul class=\"gs-pg-ul\"><li class=\"gs-pg-li\"><a href=\"../up/ch4.xhtml#gpa-seca\">Go to A</a></li><li class=\"gs-pg-li\"><a href=\"https://example.com/\">Fixed</a></li><li class=\"gs-pg-li\"><a href=\"../up/ch6.xhtml#i1\">John</a></li></ul>")]
	[InlineData("up/ch4.xhtml", "<style>h2 { color: red; }</style><link rel=\"stylesheet\" href=\"../st/extra.css\" /><script>var a = 1;</script>\n</head>")]
	[InlineData("up/ch4.xhtml", "</ul>\n<div id=\"i5\" class=\"gs-pe\"><h2 class=\"gs-sn\">Lucy Brown</h2></div>\n<script src=\"../js/x.js\"></script>")]
	[InlineData("up/ch5.xhtml", "<div id=\"i2\" class=\"gs-pe\"><h2 class=\"gs-sn\">Mary Jones</h2>")]
	[InlineData("up/ch6.xhtml", "<h1 class=\"gs-pe-generation gs-page-break\">Parents</h1>\n<div id=\"i1\" class=\"gs-pe\"><h2 class=\"gs-sn\">John Smith")]
	[InlineData("up/ch7.xhtml", "<h1 class=\"gs-pe-generation\">Generation One</h1>\n<div id=\"i4\" class=\"gs-pe\"><h2 class=\"gs-sn\">Peter Brown</h2>")]
	[InlineData("up/ch8.xhtml", "<h1 class=\"gs-page-title\">Everyone Else</h1><!-- People=1 --><table class=\"gs-lop\"><tbody>")]
	[InlineData("up/ch8.xhtml", "<td class=\"gs-lop-name\"><a href=\"../up/ch8.xhtml#i6\">Alice Green</a></td></tr>\n</tbody></table>\n<div id=\"i6\" class=\"gs-pe gs-page-break\">")]
	[InlineData("up/ch8.xhtml", "Alice Green<span class=\"gs-cite-ref\">&lt;1&gt;</span></h2>\n<ol class=\"gs-cite-list\"><li class=\"gs-cite-item\" id=\"i6.1\">[<a href=\"../sp/s1.xhtml#s2\">S2</a>] York Census 1911, Folio 9</li></ol>")]
	[InlineData("up/ni1.xhtml", "<li id=\"s4\">Smith<ul class=\"gs-name-index-names\"><li><a href=\"../up/ch6.xhtml#i3\">Smith, Ann</a> (1925–)</li><li><a href=\"../up/ch6.xhtml#i1\">Smith, John</a> (1900–1970)</li></ul></li>")]
	[InlineData("up/si1.xhtml", "<li id=\"ci83\">S<ul class=\"gs-surname-list\"><li><a href=\"../up/ni1.xhtml#s4\">Smith</a></li></ul></li>")]
	[InlineData("sp/s1.xhtml", "<li class=\"gs-source-item\" id=\"s1\">[S1] Church of England, Leeds Parish Registers. West Yorkshire Archive, Wakefield</li>")]
	[InlineData("up/ch12.xhtml", "<h1 class=\"gs-page-title\">Pictures</h1>")]
	[InlineData("ep/e1.xhtml", "<img src=\"../ex/photo.jpg\" alt=\"John at the mill\" title=\"John at the mill\" /><div>John at the mill</div>")]
	public void ChapterWritesItsPage(string page, string expected)
	{
		// Entries sit under "OPS/" in the zip. A page that was not written fails with a
		// missing-key exception, while a written page only has to contain the expected fragment
		// somewhere.
		Assert.Contains(expected, _book.EPub["OPS/" + page]);
	}

	// both books list the chapters in their reading order and contents; the cover is the ePub's alone
	[Fact]
	public void BothBooksListTheChapters()
	{
		// The expected reading order, without the cover page that only the ePub has.
		string[] pages = ["up/title-page.xhtml", "up/toc.xhtml", "up/ch4.xhtml", "up/ch5.xhtml", "up/ch6.xhtml", "up/ch7.xhtml", "up/ch8.xhtml", "up/ni1.xhtml", "up/si1.xhtml", "sp/s1.xhtml", "up/ch12.xhtml", "ep/e1.xhtml"];
		// Collects the idref of each itemref in content.opf's spine, in document order, joined by
		// spaces.
		string Spine(Dictionary<string, string> book) => string.Join(" ", Regex.Matches(book["OPS/content.opf"], "<itemref idref=\"([^\"]+)\"").Cast<Match>().Select(m => m.Groups[1].Value));
		// Spine ids are the page paths with '/' turned into '-': "up/ch4.xhtml" becomes
		// "up-ch4.xhtml", and the ePub's list starts with "up-cover.xhtml".
		Assert.Equal(string.Join(" ", new[] { "up/cover.xhtml" }.Concat(pages).Select(p => p.Replace('/', '-'))), Spine(_book.EPub));
		Assert.Equal(string.Join(" ", pages.Select(p => p.Replace('/', '-'))), Spine(_book.Mobi));
		Assert.Contains("<a href=\"up/ch12.xhtml\">Pictures</a>", _book.EPub["OPS/nav.xhtml"]);
		Assert.Contains("<content src=\"sp/s1.xhtml\" />", _book.Mobi["OPS/toc.ncx"]);
		// The Mobi book's nav must not contain the word "cover" anywhere, not just as a link.
		Assert.DoesNotContain("cover", _book.Mobi["OPS/nav.xhtml"]);
	}
}
