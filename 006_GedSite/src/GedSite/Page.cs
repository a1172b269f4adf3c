/*
 * Holds the state that a layout script reads and writes while one page of the site is rendered:
 * page numbers and navigation items, title, image, place, the Extra text fragments, and a store of
 * named string values. The section methods and Menu forward to the PageSet assigned to PageSet, so
 * that property must be set before any of them is used. PageSet.RenderPage appends configured
 * static text to the Extra properties and then runs the layout against this page.
 */
namespace GedSite;

using System.Text;
using GedcomPublisher;
using CalnoVia.Html;
using CalnoVia.Scripting;
using CalnoVia.Utility;
using GedSite.ScriptLibrary;

/// <summary>
/// Score the final output as an HTML or XHTML page.
/// </summary>
public sealed class Page : IScriptPage
{
	/// <summary>
	/// Backing store for the indexer and the property methods. It uses the default comparer, so
	/// names are case-sensitive.
	/// </summary>
	private readonly Dictionary<string, string> properties;
	/// <summary>
	/// Buffer exposed through Content. It is created empty here and is a different buffer from the
	/// one the constructor hands to Html.
	/// </summary>
	private readonly StringBuilder al;

	public string BuildInformation
	{
		get { return string.Empty; }
	}

	public string BuildStamp
	{
		[System.Diagnostics.DebuggerStepThrough]
		get { return OutputContext.BuildStamp; }
	}

	public StringBuilder Content
	{
		[System.Diagnostics.DebuggerStepThrough]
		get { return al; }
	}

	public string FileName { get; set; }

	public IHtmlBuilder Html { get; private set; }

	public bool IsErrorPage { get; set; }

	public bool IsMainPage { get; set; }

	/// <summary>
	/// Read from the page set on every access, so a page with no PageSet throws a
	/// NullReferenceException here.
	/// </summary>
	public IScriptMenu Menu
	{
		get { return PageSet.Menu; }
	}

	public int Number { get; set; }

	public int FirstPageNumber { get; set; }

	public int LastPageNumber { get; set; }

	public OutputContext OutputContext { get; }

	public int PreviousPageNumber { get; set; }

	public int NextPageNumber { get; set; }

	public IMenuItem PreviousPageItem { get; set; }

	public IMenuItem NextPageItem { get; set; }

	public IScriptPageSet PageSet { get; set; }

	public string Title { get; set; }

	public IHtmlImage Image { get; set; }

	public IScriptPlace Place { get; set; }

	public string Version
	{
		get { return ProgramVersion.ShortVersionString(); }
	}

	/// <summary>
	/// Convenience constructor that gives Html a new buffer of its own.
	/// </summary>
	public Page(OutputContext outputContext)
		: this(outputContext, new StringBuilder())
	{
	}

	/// <summary>
	/// All Extra properties start empty, so a script reading one that nothing set gets an empty
	/// string, not null.
	/// </summary>
	public string ExtraContent { get; set; } = string.Empty;
	public string ExtraCss { get; set; } = string.Empty;
	public string ExtraDocumentReady { get; set; } = string.Empty;
	public string ExtraExtra { get; set; } = string.Empty;
	public string ExtraFooter { get; set; } = string.Empty;
	public string ExtraHead { get; set; } = string.Empty;
	public string ExtraHeader { get; set; } = string.Empty;
	public string ExtraHeadJavascript { get; set; } = string.Empty;
	public string ExtraJavaScript { get; set; } = string.Empty;
	public string ExtraSideBar { get; set; } = string.Empty;

	public Page(OutputContext outputContext, StringBuilder sb)
	{
		OutputContext = outputContext;
		properties = new Dictionary<string, string>();
		// Html is built over the caller's sb, while al starts empty, so markup written through
		// Html and text in Content live in separate buffers.
		Html = new HtmlBuilder(sb);
		al = new StringBuilder();
	}

	/// <summary>
	/// Each section method below only delegates to the page set, which owns the scripts shared by
	/// every page in the set.
	/// </summary>
	public void HeadSection()
	{
		PageSet.HeadSection();
	}

	public void HeaderSection()
	{
		PageSet.HeaderSection();
	}

	public void ContentSection()
	{
		PageSet.ContentSection();
	}

	public void FooterSection()
	{
		PageSet.FooterSection();
	}

	public void Compiler()
	{
		PageSet.Compiler();
	}

	public void SideBarSection()
	{
	}

	public void ExtraSection()
	{
	}

	/// <summary>
	/// Local variable storage.
	/// </summary>
	/// <param name="name">Name of the local variable.</param>
	/// <returns>Value of the local variable.</returns>
	public string this[string name]
	{
		// Reads and writes go through GetProperty and SetProperty, so reading a missing name
		// yields an empty string and does not throw.
		get { return GetProperty(name); }
		set { SetProperty(name, value); }
	}

	/// <summary>
	/// Local variable storage.
	/// </summary>
	/// <param name="name">Name of the local variable.</param>
	/// <returns>Value of the local variable.</returns>
	public string GetProperty(string name)
	{
		string value;

		// A missing name returns an empty string, so callers cannot tell an unset name from one
		// set to "". A null name throws ArgumentNullException from the dictionary.
		if (properties.TryGetValue(name, out value))
		{
			return value;
		}

		return string.Empty;
	}

	/// <summary>
	/// Set local variable.
	/// </summary>
	public void SetProperty(string name, string value)
	{
		// Overwrites any earlier value for the same name. A null value is stored as is, and
		// GetProperty then returns null for that name.
		properties[name] = value;
	}

	/// <summary>
	/// Get local variable as a boolean.
	/// </summary>
	public bool GetPropertyBoolean(string name)
	{
		string value = GetProperty(name);

		// Only the exact string "1" counts as true. "true", " 1" or an unset name all give false.
		return value == "1";
	}
}
