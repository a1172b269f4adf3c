/*
 * Inserts the text of an external file into the page, optionally inside a clearing div. The same
 * file is read again when anchors are collected, so [anchor:name] codes in it are registered
 * against the parent page's HREF. Text containing '<' is treated as HTML; otherwise line breaks
 * become the break tag.
 */
using CalnoVia.Html;
using CalnoVia.Text;
using CalnoVia.Properties;
using System;
using System.Xml;

namespace GedSite
{
	public sealed class UserItemInclude : UserItem, IAnchorSource
	{
		public UserItemInclude(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
		  : base(oc, pc, element, id)
		{
		}
		#region IAnchorSource Members
		public void AddAnchors(AnchorManager anchors, string parentHRef)
		{
			string text = GetIncludeFileText();
			AddAnchorsFromText(anchors, parentHRef, text);
		}
		#endregion

		public override void EmitContent(Page page, HtmlBuilder html)
		{
			string clear = _pc.File.GetValueString(_valueElement, "item.clear");
			if (!clear.Equals("none"))
			{
				html.TagOpen("div", HtmlUtility.GetAttribute("style", "clear:" + clear));
			}
			AppendIncludeFileContent(html);
			if (!clear.Equals("none"))
			{
				html.TagClose();
			}
		}

		private IHtmlBuilder AppendIncludeFileContent(HtmlBuilder html)
		{
			string value = GetIncludeFileText();
			if (string.IsNullOrEmpty(value))
				return html;
			bool isHtml = (value.IndexOf('<') != -1);
			value = _oc.ResolveTextCodes(value, isHtml);
			if (!isHtml)
			{
				// Only Environment.NewLine sequences are replaced; a lone line feed on a platform
				// whose newline is CR LF stays as it is.
				value = value.Replace(Environment.NewLine, _oc.BreakTag);
			}
			return html.Append(value);
		}

		private string GetIncludeFileText()
		{
			string filePath = _pc.File.GetValueString(_valueElement, "item-include.filepath");
			try
			{
				// A path that starts with the include folder name is rebased. Only its file name
				// is kept and combined with the input include folder, so any subfolders in the
				// original path are dropped.
				if (filePath.StartsWithIgnoreCase(GedSitePaths.IncludeFolderName))
				{
					var fileName = System.IO.Path.GetFileName(filePath);
					filePath = System.IO.Path.Combine(_pc.Paths.InputFolder(GedSitePaths.IncludeFolderName), fileName);
				}
				return TextDecoder.DetectAndDecode(filePath, -1);
			}
			catch (Exception e)
			{
				// Any read failure is rethrown with the path in the message, and the original
				// error kept as the inner exception.
				throw new Exception("Error reading '" + filePath + "': " + e.Message, e);
			}
		}
	}
}
