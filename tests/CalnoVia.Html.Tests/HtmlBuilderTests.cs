/*
 * Builds XHTML fragments through HtmlBuilder and its list builder, then parses the output, so any
 * markup that is not well-formed fails the test. It also checks the escaping helpers, HtmlImage's
 * container, link and caption output, and HtmlConverter turning loose HTML into XML, either for a
 * whole string or from a parser's current position.
 */
using System.Text;
using System.Xml;
using CalnoVia.Html;
using CalnoVia.Text;
using HtmlToXml;
using Xunit;

namespace CalnoVia.Html.Tests;

/// <summary>
/// The XHTML that the page writers build through HtmlBuilder, its escaping, and the conversion
/// of loose HTML to well-formed XML.
/// </summary>
public class HtmlBuilderTests
{
	/// <summary>
	/// The fragment is wrapped in a root element because it may have several top-level nodes.
	/// LoadXml throws if it is not well-formed.
	/// </summary>
	private static XmlElement Parse(string xml)
	{
		var doc = new XmlDocument();
		doc.LoadXml("<root>" + xml + "</root>");
		return doc.DocumentElement!;
	}

	[Fact]
	public void FragmentIsWellFormedAndTagCloseClosesInnermostFirst()
	{
		var html = new HtmlBuilder { IsXHtml = true };
		// AttributeStart, AttributeAdd and AttributeEnd build one class attribute from pieces,
		// "gs-pe gs-page-break". AttributeId joins its prefix and number into "i7".
		html.TagOpenStart("div").AttributeId("i", 7).AttributeStart("class", "gs-pe");
		html.AttributeAdd(name: "gs-page-break", value: " ").AttributeEnd().TagOpenEnd();
		UserListOf(html, "dl");
		// The empty middle class is skipped, giving "a b".
		html.TagOpen("p", HtmlUtility.GetClassAttribute("a", "", "b"))
			.Append("x").TagOpen("br").Append("y");
		html.Tag("img", string.Empty, HtmlUtility.GetAttribute("alt", string.Empty), HtmlUtility.GetAttribute("src", "i.png"));
		// The br is written self-closed, so these two calls close p and then div. A third call
		// finds nothing open and throws.
		html.TagClose().TagClose();

		string xml = html.ToString();
		Assert.EndsWith("</dl><p class=\"a b\">x<br />y<img alt=\"\" src=\"i.png\" /></p></div>", xml);
		XmlElement div = (XmlElement)Parse(xml).FirstChild!;
		Assert.Equal("gs-pe gs-page-break", div.GetAttribute("class"));
		Assert.Equal("i7", div.GetAttribute("id"));
		Assert.Equal("dt,dd,dt", string.Join(",", ChildNames(div["dl"]!)));
		Assert.Equal("<a href=\"ch1.xhtml\">One</a>", div["dl"]!["dt"]!.InnerXml);
		Assert.Throws<InvalidOperationException>(() => html.TagClose());
	}

	private static void UserListOf(HtmlBuilder html, string listType)
	{
		// Open and Close are each called twice, and the test still expects one dl whose children
		// are dt, dd, dt.
		html.ListBuilder = new HtmlListBuilder(html, listType, "dt", "dd") { ListAttributes = HtmlUtility.GetClassAttribute("gs-pg-dl") };
		html.ListBuilder.Open();
		html.ListBuilder.Open();
		// The term is markup and is kept unescaped. The empty description of "Two" writes no dd.
		html.ListBuilder.Add("<a href=\"ch1.xhtml\">One</a>", "First");
		html.ListBuilder.Add("Two", string.Empty);
		html.ListBuilder.Close();
		html.ListBuilder.Close();
	}

	private static IEnumerable<string> ChildNames(XmlNode node)
	{
		foreach (XmlNode child in node.ChildNodes)
		{
			yield return child.Name;
		}
	}

	[Fact]
	public void AttributesAndTextAreEscapedOnce()
	{
		var html = new HtmlBuilder { IsXHtml = true };
		// The href and the title are escaped once. An existing "&amp;" is not escaped again.
		html.TagOpenStart("a").AttributeHRef("p.xhtml?a=1&b=2").Attribute("title", "Tom \"T\" <Smith> &amp; Co").TagOpenEnd()
			.Append(HtmlUtility.TextToHtml("Smith & Jones <b>Ltd</b> &copy; 1 < 2\r\nnext", "<br/>")).TagClose();

		Assert.Equal("<a href=\"p.xhtml?a=1&amp;b=2\" title=\"Tom &quot;T&quot; &lt;Smith&gt; &amp; Co\">"
			+ "Smith &amp; Jones <b>Ltd</b> &copy; 1 &lt; 2<br/>next</a>", html.ToString());
		// Tags are stripped and entities kept. The attribute ends with a space, and Replace evens
		// out doubled spaces before comparing.
		Assert.Equal("title=\"x &lt;y&gt;\" ", HtmlUtility.GetTitleAttribute("x <b>&lt;y&gt;</b>").Replace("  ", " "));
		// A single newline becomes <br/>; a blank line starts a new paragraph.
		Assert.Equal("<p>a<br/>b</p><p>c &amp; d</p>", "a\nb\n\nc & d".TextToHtml("p", true));
	}

	[Fact]
	public void ImageTakesItsSizeFromTheFileAndWritesContainerLinkAndCaption()
	{
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
		using (var bitmap = new System.Drawing.Bitmap(30, 20))
		{
			bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
		}

		// The size is read from the file here: the file is deleted on the next line, before the
		// tag is written.
		var image = new HtmlImage(path) { HRef = "t/a.png", Caption = "Ann &amp; Bob", ContainerClass = "gs-img", CaptionClass = "gs-img-caption", AltAttribute = "A \"B\"" };
		File.Delete(path);
		var html = new HtmlBuilder { IsXHtml = true };
		// The container's width style comes from the image's 30 px width, the link wraps the img,
		// and the caption is written as given.
		image.AddContainerTag(html, new ImageOptions { LinkHRef = "p1.xhtml", SuppressImageDimensions = false });

		Assert.Equal("<div class=\"gs-img\" style=\"width:30px\"><a href=\"p1.xhtml\"><img src=\"t/a.png\" alt=\"A &quot;B&quot;\" width=\"30\" height=\"20\" /></a>"
			+ "<div class=\"gs-img-caption\">Ann &amp; Bob</div></div>", html.ToString());
	}

	[Fact]
	public void ConverterMakesLooseHtmlWellFormed()
	{
		// The input has an upper-case tag, an unquoted attribute, unclosed p and li elements,
		// named entities, a boolean attribute, a comment, and a script containing "<".
		string loose = "<P class=x>one<br>two & three&nbsp;&copy;<p>four <img src=a.png alt=\"a\" title='b \"c\"'>"
			+ "<audio controls><source src=s.mp3></audio><!-- note --> <script>if (a < b) x();</script><div><ul><li>five<li>six</div>end<p>last";
		string xml = new HtmlConverter().Convert(loose);

		XmlElement root = Parse(xml);
		// Named entities become characters (U+00A0, U+00A9), and the bare & is escaped.
		Assert.Contains("two &amp; three\u00A0\u00A9", xml);
		Assert.Contains("<br />", xml);
		// A boolean attribute gets its own name as its value.
		Assert.Contains("<audio controls=\"controls\">", xml);
		Assert.Equal("b \"c\"", root.SelectSingleNode("//img/@title")!.Value);
		// Each open li is closed before the next li and before </div> closes the ul. The last p is
		// closed at the end.
		Assert.Contains("<li>five</li><li>six</li></ul></div>end<p>last</p>", xml);
		// The script text reads back unchanged once parsed as XML.
		Assert.Equal("if (a < b) x();", root.SelectSingleNode("//script")!.InnerText);
	}

	[Fact]
	public void ConverterConvertsFromTheParserPosition()
	{
		var page = new StringBuilder("<head>kept as it is<br></head>");
		int start = page.Length;
		page.Append("<div>a<br>b</div>");
		var parser = new StringBuilderParser(page);
		// Conversion starts here, so the head before this point is neither converted nor copied.
		parser.MoveAhead(start);
		var converted = new StringBuilder();

		new HtmlConverter().Convert(parser, converted);

		Assert.Equal("<div>a<br />b</div>", converted.ToString());
	}
}
