/*
 * Reads one table column's settings from a property-file XML element: heading, capitalization, CSS
 * class, and a list of emitters parsed from a sentence template. The sentence is either a raw
 * manual value or one converted from predefined keywords, and subclasses can override the keys
 * used for both. GetColumns builds a column for each enabled column element under a parent.
 */
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using GedSite.Variables;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedSite
{
	internal class TableColumn
	{
		#region Construction
		public TableColumn(
			 OutputContext outputContext
			,XmlElement  columnElement
			,string cssBaseClass)
		{
			_oc = outputContext;
			_pc = outputContext.PropertiesContext;
			showHeading = _pc.File.GetValueBoolean(columnElement, "panel.show-column-heading", false);
			// The heading is resolved only when shown, and [NL] markers become the output
			// context's break tag; otherwise it is empty.
			if (ShowHeading)
			{
				heading = _oc.ResolveTextCodes(_pc.File.GetValueString(columnElement, "panel.column-heading"));
				heading = Heading.Replace("[NL]", _oc.BreakTag);
			}
			else
			{
				heading = string.Empty;
			}
			capitalizeFirstLetter = _pc.File.GetValueBoolean(columnElement, "panel.capitalize-first-letter", false);
			myClass = GetColumnClass(columnElement, cssBaseClass);
			items = GetSentenceItems(columnElement);
			// Items is null either for the [SENTENCE] placeholder, which is allowed, or when
			// parsing a real sentence returned null, which throws a FormatterException naming the
			// template and element path.
			if (items == null)
			{
				string sentence = GetValueSentence(columnElement);
				if (sentence != "[SENTENCE]")
				{
					string msg = $"Error parsing TableColumn template '{sentence}' in {UserItem.GetTitlePath(columnElement)}";
					log.Error(msg);
					throw new FormatterException(msg);
				}
			}
		}
		#endregion


		#region Properties
		public bool CapitalizeFirstLetter
		{
			get { return capitalizeFirstLetter; }
		}

		public string Heading
		{
			get { return heading; }
		}

		public bool ShowHeading
		{
			get { return showHeading; }
		}

		public List<IEmitter> Items
		{
			get { return items; }
		}

		public string Class
		{
			get { return myClass; }
		}
		#endregion


		#region Virtual Methods
		protected virtual string GetPredefinedValuesKey()
		{
			return "panel.column-predefined-values";
		}


		protected virtual string GetRawValueKey()
		{
			return "panel.column-value";
		}
		#endregion


		#region Helper Methods
		private List<IEmitter> GetSentenceItems(XmlElement parentElement)
		{
			string sentence = GetValueSentence(parentElement);
			log.Debug("Sentence = {0}", sentence);

			if (!sentence.Equals("[SENTENCE]"))
			{
				RoleTemplate roleTemplate = new RoleTemplate(sentence);
				return roleTemplate.GetItems(_oc.Parser);
			}
			return null;
		}


		/// <summary>
		/// An explicit panel.column-class wins; otherwise the class is the base class, a hyphen,
		/// and the first word of the predefined value after its hyphens become spaces.
		/// </summary>
		private string GetColumnClass(XmlElement parentElement, string cssBaseClass)
		{
			string className = _pc.File.GetValueString(parentElement, "panel.column-class");
			if (className.IsNullOrEmpty())
			{
				string value = _pc.File.GetValueString(parentElement, GetPredefinedValuesKey());
				className = cssBaseClass + "-" + value.Replace('-', ' ').GetFirstWord();
			}
			return className;
		}


		/// <summary>
		/// A predefined value of manual reads the raw template from GetRawValueKey; any other value
		/// is treated as keywords and converted to a sentence.
		/// </summary>
		protected string GetValueSentence(XmlElement parentElement)
		{
			string predefinedValue = _pc.File.GetValueString(parentElement, GetPredefinedValuesKey());
			log.Info("Predefined = {0}", predefinedValue);
			if (predefinedValue.Equals(kColumnValueManual))
			{
				return _pc.File.GetValueString(parentElement, GetRawValueKey());
			}
			else
			{
				return GetPredefinedValueSentence(predefinedValue);
			}
		}


		private static string GetPredefinedValueSentence(string keywordsString)
		{
			return KeywordVariables.GetInstance().ConvertKeywordsToSentence(keywordsString);
		}
		#endregion


		#region Public static methods
		/// <summary>
		/// Columns missing item.enabled default to disabled and are skipped; columns are added in
		/// node-list order, and a FormatterException from a column constructor propagates out.
		/// </summary>
		public static List<TableColumn> GetColumns(OutputContext outputContext, XmlElement parentElement, string cssBaseClass)
		{
			List<TableColumn> list = [];
			PropertiesContext pc = outputContext.PropertiesContext;
			var xXmlNodeList = parentElement.GetNodeList(
				"p[@k='pe-item-tag-set-columns']/p[@k='pe-item-tag-set-column']");
			foreach (XmlElement xeSelectedColumn in xXmlNodeList)
			{
				if (pc.File.GetValueBoolean(xeSelectedColumn, "item.enabled", false))
				{
					TableColumn tableColumn = new(outputContext, xeSelectedColumn, cssBaseClass);
					list.Add(tableColumn);
				}
			}
			return list;
		}
		#endregion


		private const string kColumnValueManual = "manual";
		private readonly OutputContext _oc;
		private readonly PropertiesContext _pc;
		private readonly bool capitalizeFirstLetter;
		private readonly string heading;
		private readonly bool showHeading;
		private readonly List<IEmitter> items;
		private readonly string myClass;

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
