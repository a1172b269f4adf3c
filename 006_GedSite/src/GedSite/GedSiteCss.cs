using CalnoVia.Html;
using CalnoVia.Properties;

using GedSite.Scripting;

namespace GedSite;

/// <summary>Interface object from the STYLESHEETS element.  Its methods return strings
/// that can be used in the publishing script.</summary>
public sealed class GedSiteCss
{
	private EmitMixedContent? _mixer;
	private readonly PropertiesContext _pc;

	public GedSiteCss(PropertiesContext propertiesContext)
	{
		_pc = propertiesContext;
	}

	/// <summary>Replace MixedCase content in CSS.</summary>
	/// <param name="cssText"></param>
	/// <param name="context"></param>
	/// <returns></returns>
	public string Compile(string cssText, string context)
	{
		_mixer ??= new EmitMixedContent(_pc);
		HtmlBuilder html = new();
		_ = _mixer.EmitContent(html, cssText, context);
		CssCompile compiler = new();
		return compiler.Compile(html.ToString());
	}
}
