/// <summary>
/// Writes the page's head HTML: the HTML-encoded title, a stylesheet link one folder up
/// (../st/gs-site.css), then the page's extra head markup, CSS and head JavaScript.
/// </summary>
class Head : IScriptText
{
	public IScriptSite Site { get; set; }
	public IScriptPage Page { get; set; }
	public IHtmlBuilder Html { get; set; }

	public void EmitHtml()
	{
		Html.Append("<title>" + Site.HtmlEncode(Page.Title) + "</title>");
		Html.Append("<link rel=\"stylesheet\" type=\"text/css\" href=\"../st/gs-site.css\"/>");
		Html.Append(Page.ExtraHead);
		Html.Append(Page.ExtraCss);
		Html.Append(Page.ExtraHeadJavascript);
	}
}
