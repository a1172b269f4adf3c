/// <summary>
/// Writes a page's body HTML in a fixed order: extra header, an encoded title heading only for the
/// "pageset-standard" page set, the page image's container tag when there is one, the content, then
/// extra content, footer and JavaScript.
/// </summary>
class Content : IScriptText
{
	public IScriptSite Site { get; set; }
	public IScriptPage Page { get; set; }
	public IHtmlBuilder Html { get; set; }

	public void EmitHtml()
	{
		Html.Append(Page.ExtraHeader);
		if (Page.PageSet.GroupKey == "pageset-standard")
		{
			Html.Append("<h1 class=\"gs-page-title\">" + Site.HtmlEncode(Page.Title) + "</h1>");
		}
		if (Page.Image != null)
		{
			Page.Image.AddContainerTag(Html, new ImageOptions { ClassPrefix = "gs", SuppressImageDimensions = true });
		}
		Html.Append(Page.Content.ToString());
		Html.Append(Page.ExtraContent);
		Html.Append(Page.ExtraFooter);
		Html.Append(Page.ExtraJavaScript);
	}
}
