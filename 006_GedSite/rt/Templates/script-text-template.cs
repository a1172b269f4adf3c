/*
 * Wraps script statements, put in place of %Script%, as the body of a generated class's EmitHtml.
 */
using System;
using System.Linq;
using CalnoVia.Html;
using GedSite.ScriptLibrary;

public class %ClassName% : IScriptText
{
	public IScriptSite Site { get; set; }
	public IScriptPage Page { get; set; }
	public IHtmlBuilder Html { get; set; }

	public void EmitHtml()
	{
%Script%
	}
}
