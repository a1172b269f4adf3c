class Content : IScriptText
{
	public IScriptSite Site { get; set; }
	public IScriptPage Page { get; set; }
	public IHtmlBuilder Html { get; set; }

	public void EmitHtml()
	{
		Html.Append(Page.ExtraHeader);
		Html.Append(Page.Content.ToString());
		Html.Append(Page.ExtraContent);
		Html.Append(Page.ExtraFooter);
	}
}
