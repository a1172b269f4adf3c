/*
 * Runs the scripts shared by one group of page types. The constructor derives the set name, CSS
 * class and group key from the pageset key, reads the layout.htm template, and loads the head and
 * content scripts that the configuration names. RenderPage copies configured static fragments into
 * the page, pushes a script context for it, and walks the layout in order: it copies markup as is
 * and runs embedded inline and "=" scripts. HeadSection and ContentSection run the prepared
 * scripts and pass their output through an HTML-to-XML converter.
 */
namespace GedSite;

using System.Reflection;
using System.Text;
using GedSite.Scripting;
using GedSite.ScriptLibrary;
using HtmlToXml;
using CalnoVia.Properties;
using CalnoVia.Scripting;
using CalnoVia.Text;
using CalnoVia.Utility;

/// <summary>
/// PageSet refers to a set of pages in the GedSite website that share the same Head, Header, Content, Footer, and Navigation Menu scripts.
/// </summary>
public sealed class PageSet : IScriptPageSet
{
	/// <summary>
	/// Fallback prefix used when a property is set to "inherit". For "head-script" the fallback key
	/// is "pageset-default.head-script".
	/// </summary>
	const string kDefaultGroupPrefix = "pageset-default.";
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	/// <summary>
	/// These two script instances are loaded once per page set in the constructor and reused for
	/// every page rendered with it.
	/// </summary>
	private IScriptText headScriptInstance;
	private IScriptText contentScriptInstance;
	private readonly HtmlToXml.HtmlConverter htmlToXml;

	/// <summary>
	/// This property returns the Cascading Style Sheet class that is used to generically style a pageset of GedSite pages.
	/// </summary>
	public string CssClass { get; set; }

	/// <summary>
	/// Key used for styling and script file names
	/// </summary>
	public string GroupKey { get; set; }

	public string Name { get; private set; }

	public IScriptMenu Menu { get; set; }

	private readonly ScriptSite site;
	private readonly PropertiesContext _pc;

	const string kLayoutHtmlScriptName = "layout.htm";
	/// <summary>
	/// Parsed once in the constructor; RenderPage walks the same item list for each page.
	/// </summary>
	private readonly MixedContent layoutHtmlScript;

	#region Write to the renderer

	public void HeaderSection()
	{
		// Possibly for future use.  Advise to use the Include feature instead.
	}

	public void FooterSection()
	{
		// Possibly for future use.  Advise to use the Include feature instead.
	}

	public void Compiler()
	{
		// Possibly for future use.  Advise to use the Include feature instead.
	}

	public void HeadSection()
	{
		// The same script instance serves every page, so its context is applied again on each call
		// before it emits.
		ScriptManager.ApplyContext(headScriptInstance, null);
		Page page = (Page)headScriptInstance.Page;

		// ExtraHead on the page is replaced by its converted form before the head script emits, so
		// the script sees the converted text.
		page.ExtraHead = htmlToXml.Convert(page.ExtraHead);
		headScriptInstance.EmitHtml();
	}

	public void ContentSection()
	{
		ScriptManager.ApplyContext(contentScriptInstance, null);
		StringBuilder sbPage = contentScriptInstance.Html.StringBuilder;
		// Records where the content script's output will start, so that only the new text is
		// converted. If the buffer holds 1200 characters and the script appends 300, the parser
		// skips 1200, converts the 300, the buffer is cut back to 1200, and the converted text is
		// appended.
		int startLength = sbPage.Length;
		contentScriptInstance.EmitHtml();
		StringBuilderParser parser = new StringBuilderParser(sbPage);
		parser.MoveAhead(startLength);
		StringBuilder sbConvert = new StringBuilder();
		htmlToXml.Convert(parser, sbConvert);
		// Removes the raw script output before the converted version replaces it.
		sbPage.Length = startLength;
		sbPage.Append(sbConvert);
	}

	public PageSet(OutputContext outputContext, PropertiesContext context, string pageSetKey)
	{
		_pc = context;
		string name = pageSetKey;
		int length = PageSets.kPageSetKeyPrefix.Length;
		// Name is the key without its prefix, so "pageset-standard" becomes "standard". A key
		// shorter than the prefix makes Substring throw.
		Name = name.Substring(length, name.Length - length);

		GroupKey = pageSetKey;
		// For example "gs-pageset-standard".
		CssClass = "gs-" + GroupKey;
		site = new ScriptSite(_pc, outputContext.IsXHtml, outputContext);
		// These two calls must follow the assignments above, because they read Name, GroupKey and
		// _pc.
		layoutHtmlScript = LoadLayoutHtmlScript();
		InitializePageScripts();
		htmlToXml = new HtmlToXml.HtmlConverter();
	}

	private MixedContent LoadLayoutHtmlScript()
	{
		string path = GetLayoutHtmlPath();
		log.Debug("PageSet={0} LayoutHtmlPath={1}", Name, path);
		// File.ReadAllText throws if the layout file cannot be read, so constructing the page set
		// fails.
		return new MixedContent(File.ReadAllText(path), "Layout text");
	}

	private string GetLayoutHtmlPath()
	{
		return _pc.FolderSet.GetFilePath(kLayoutHtmlScriptName);
	}

	public void RenderPage(Page page)
	{
		AddStaticContentToPage(page);
		// Inline script items and "=" script items are wrapped by different templates, so each
		// kind gets its own preparer.
		PrepareWithTemplate preparer = new PrepareWithTemplate(_pc.FolderSet, @"Templates\script-text-template.cs");
		PrepareWithTemplate equalSignPreparer = new PrepareWithTemplate(_pc.FolderSet, @"Templates\script-equal-text-template.cs");

		try
		{
			// Pushed inside try/finally so the context is popped even when a script throws partway
			// through the layout.
			ScriptManager.Context.Push(new ScriptContext(site, page, page.Html));

			foreach (IMixedContentItem item in layoutHtmlScript)
			{
				if (item.ItemType == MixedContentItemType.MarkupText)
				{
					// Markup between script blocks is copied verbatim into the page's HTML buffer.
					item.AppendToStringBuilder(page.Html.StringBuilder);

					continue;
				}

				if (item.ItemType == MixedContentItemType.InlineScript)
				{
					RenderScriptItem(item, preparer);
					continue;
				}

				if (item.ItemType == MixedContentItemType.EqualSignScript)
				{
					RenderScriptItem(item, equalSignPreparer);

					continue;
				}

				// Any other item type stops rendering this page.
				throw new NotImplementedException(string.Format("Unrecognized MixedContentItemType '{0}'", item.ItemType.ToString()));
			}
		}
		finally
		{
			ScriptManager.Context.Pop();
		}
	}

	private static void RenderScriptItem(IMixedContentItem item, PrepareWithTemplate preparer)
	{
		IScriptText renderer = ScriptManager.GetTextScript(item.ToString(), preparer, item.Name);
		ScriptManager.ApplyContext(renderer, null);

		try
		{
			renderer.EmitHtml();
		}
		catch (Exception ex)
		{
			// Wraps the failure with the script text and the original message, and keeps the
			// original exception as the inner exception.
			throw new Exception(string.Format("Error calling text script '{0}' ({1})", item.ToString(), ex.Message), ex);
		}
	}

	private void InitializePageScripts()
	{
		headScriptInstance = GetPageScript(@"Scripts\Head", "head-script");
		contentScriptInstance = GetPageScript(@"Scripts\Content", "content-script");
	}

	private IScriptText GetPageScript(string parentFolder, string scriptProperty)
	{
		PrepareWithTemplate preparer = new PrepareWithTemplate(_pc.FolderSet, @"Templates\script-file-template.cs");
		// The file name is the configured value plus ".cs". For example, if the value for
		// "head-script" is "standard-head", this looks for "standard-head.cs" under Scripts\Head.
		string path = GetPageScriptPath(parentFolder, GetInheritedValue(scriptProperty) + ".cs");
		log.Debug("PageSet={0} {1}={2}", Name, scriptProperty, path);
		return ScriptManager.GetTextFileScript(path, preparer);
	}

	private string GetPageScriptPath(string parentFolder, string fileName)
	{
		return _pc.FolderSet.NewFolderSetForSubFolder(parentFolder, false).GetFilePath(fileName);
	}

	private string GetInheritedValue(string propertyName)
	{
		string value = _pc.File.GetValueString(GroupKey + '.' + propertyName);

		// Only the literal "inherit", in any letter case, triggers the fallback. The fallback is a
		// single lookup, so a default value of "inherit" is returned as is.
		if (string.Equals(value, "inherit", StringComparison.OrdinalIgnoreCase))
		{
			value = _pc.File.GetValueString(kDefaultGroupPrefix + propertyName);
		}

		return value;
	}

	private void AddStaticContentToPage(Page page)
	{
		// Appends rather than assigns, so text already on the page is kept and the configured text
		// follows it.
		page.ExtraContent += GetStaticContent("extra-content");
		page.ExtraCss += GetStaticContent("extra-css");
		page.ExtraExtra += GetStaticContent("extra-section");
		page.ExtraFooter += GetStaticContent("extra-footer");
		page.ExtraHead += GetStaticContent("extra-head");
		page.ExtraHeader += GetStaticContent("extra-header");
		page.ExtraJavaScript += GetStaticContent("extra-javascript");
		page.ExtraSideBar += GetStaticContent("extra-sidebar");
	}

	private string GetStaticContent(string subKey)
	{
		string groupKey = GroupKey;

		// A set other than the default uses its own value only when its override flag for this
		// subKey is exactly "1". Otherwise it reads the pageset-default value; for example,
		// pageset-standard without that flag takes pageset-default's extra-css.
		if (!groupKey.Equals("pageset-default", StringComparison.OrdinalIgnoreCase))
		{
			string overiddenKey = PropertyKey.Combine(groupKey, "override-", subKey);

			if (!_pc.File.GetValueString(overiddenKey).Equals("1"))
			{
				groupKey = "pageset-default";
			}
		}

		string key = PropertyKey.Combine(groupKey, subKey);

		return _pc.File.GetValueString(key);
	}
	#endregion
}
