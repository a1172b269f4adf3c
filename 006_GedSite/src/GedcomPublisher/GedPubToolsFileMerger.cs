/*
 * Copies tool entries from a template properties file into the user's file. An entry is copied
 * only when the user's file has no entry with the same key and the same "tool.name" value. The
 * template is scanned first and the matches are collected. They are then imported under the user's
 * second-level element, and the user's file is rewritten as UTF-8.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using CalnoVia.Xml;
using GedSite;

namespace GedcomPublisher
{
	public class GedPubToolsFileMerger
	{
		private const string kKeyAttribute = "k";
		private const string kValueAttribute = "v";
		
		/// <summary>
		/// Tool entries are the third-level p elements; the parent selector takes the first
		/// second-level p.
		/// </summary>
		private const string kSelectTransactions = "/p/p/p";
		private const string kSelectParentElement = "/p/p";
		private const string kSelectToolName = "p[@k='tool.name']";
		/// <summary>
		/// Both placeholders are filled with XPath literals, so quotes inside a key or name do not
		/// break the expression.
		/// </summary>
		private const string kSelectExistingToolByName = "p[@k={0} and p[@k='tool.name' and @v={1}]]";
		
		private readonly string _userPath;
		private readonly string _templatePath;
		/// <summary>
		/// Assigned in Merge and read by AddElement, so AddElement works only after Merge has set
		/// it.
		/// </summary>
		private XmlElement userParent;

		public GedPubToolsFileMerger(string userPath, string templatePath)
		{
			_userPath = userPath;
			_templatePath = templatePath;
		}

		public void Merge()
		{
			if (!File.Exists(_templatePath))
			{
				// no template transactions, so nothing to do
				return;
			}
		
			// Matches are only collected during the scan, so lookups see only the user's original
			// entries. Two identical template entries the user lacks are therefore both added.
			List<XmlElement> adds = new List<XmlElement>();

			// load the user's file to be merged into
			XmlDocument userDoc = GetDocument(_userPath);
			userParent = userDoc.SelectSingleNode(kSelectParentElement) as XmlElement;

			// identify any new template 'tools' that should be added to the user's file
			XmlDocument templateDoc = GetDocument(_templatePath);
			foreach (XmlElement templateTrans in templateDoc.SelectNodes(kSelectTransactions))
			{
				string templateKey = templateTrans.GetAttribute(kKeyAttribute);
				// A tool without a name entry yields an empty string, which then matches only user
				// entries whose name value is empty.
				string templateName = GetName(templateTrans);
				
				string selectExisting = string.Format(kSelectExistingToolByName, OutputContext.XPathLiteral(templateKey), OutputContext.XPathLiteral(templateName));
				if (userParent.SelectSingleElement(selectExisting) == null)
				{
					adds.Add(templateTrans);
				}
			}
			
			// add the new template 'tools' to the user's file
			foreach (var tool in adds)
			{
				AddElement(userDoc, tool);
			}
			
			// write the merged document
			userDoc.WriteToUtf8File(_userPath);
		}
		
		private static string GetName(XmlElement parent)
        {
            XmlElement nameElement = parent.GetChild(kSelectToolName);
            if (nameElement == null)
            {
                return string.Empty;
            }

            return nameElement.GetAttribute(kValueAttribute);
        }

		private void AddElement(XmlDocument master, XmlElement tranElement)
		{
			// A deep import is needed because the element belongs to the template document and
			// cannot be appended to another document directly.
			XmlNode newNode = master.ImportNode(tranElement, true);
			userParent.AppendChild(newNode);
		}
		
		private static XmlDocument GetDocument(string documentPath)
		{
			XmlDocument document = new XmlDocument();
			document.Load(documentPath);
			return document;
		}
	}
}
