/*
 * Shows, on each person's profile, the ancestor line that AncestorNodes returns for that person
 * from one configured progenitor, either as an ahnentafel number or as a list of names. Initialize
 * reads the settings and adjusts the generation offset and minimum line length for the chosen
 * format. It also builds the progenitor's nodes once. AddFormatData asks those nodes for the
 * subject's line and, if the line is long enough, formats it and adds it as plain prefix text or
 * as a titled field.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Xml;

using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;


namespace GedSite
{
	/// <summary>
	/// The PersonEntryAncestorLineage class.
	/// </summary>
	internal sealed class PersonEntryAncestorLineage : PersonEntry
	{
		#region [Values]

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		#endregion


		#region [IPersonEntry Methods]

		public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
		{
			base.Initialize(outputContext, valueElement, id);

			_title				= _pc.File.GetValueString(valueElement, "item.title");
			_format				= _pc.File.GetValueString(valueElement, "pe-item-ancestor-lineage.format");
			_generationFormat	= _pc.File.GetValueString(valueElement, "pe-item-breadcrumb.generation-format");
			_generationOffset	= _pc.File.GetValueInt(valueElement, "pe-item-breadcrumb.generation-offset", false);
			_linked				= _pc.File.GetValueBoolean(valueElement, "pe-item-ancestor-lineage.linked", false);
			_alphaGenerations	= _pc.GetStringsValue("strings-generations.alpha");
			_outputType			= _pc.File.GetValueString(valueElement, "pe-item-ancestor-lineage.output-type");
			_openNewContainer	= GetOpenNewContainer(_pc, valueElement);
			_cssClass			= _pc.File.GetValueString(valueElement, "item.css-class");

			_baseClass			= "gs-aline";
			// Only prefix output adds the prefix class and the item's own CSS class to the span.
			// Field output passes _cssClass to the field record instead.
			if (_outputType.Equals("prefix"))
			{
				_baseClass += " gs-aline-prefix" + _cssClass.Wrap(" ");
			}

			// Name formats skip line[0] and list from index 1 on, so they need at least two nodes.
			// Ahnentafel reads only line[0], so one node is enough.
			_minimumLineCount = 2;
			if (_format.Equals("ahnentafel"))
			{
				_minimumLineCount = 1;
				// Ahnentafel replaces the configured offset. Numeric generations start at 1, so a
				// node at generation 0 shows as 1, while other generation formats start at 0.
				if (_generationFormat.Equals("numeric"))
				{
					_generationOffset = 1;
				}
				else
				{
					_generationOffset = 0;
				}
			}

			InitializeAncestorNodes(valueElement);
		}


		public override void AddFormatData(PersonEntrySubject subject)
		{
			// If no progenitor was found during initialization, nothing is ever added.
			if (_target == null)
				return;

			List<IAncestorNode> line = _ancestors.GetLine(subject.Person);
			// A null line, or one shorter than the format needs, adds no record.
			if (line == null || line.Count < _minimumLineCount)
				return;

			// An unknown format leaves the value empty, but a record is still added.
			string value = GetValue(subject, line);
			if (_outputType == "prefix")
			{
				subject.DataRecords.Add(new FormatDataText(value));
			}
			else
			{
				subject.DataRecords.Add(new FormatDataField(_title, value, _cssClass, _openNewContainer));
			}
		}

		#endregion

		
		#region [Private Methods]
		
		private string GetValue(PersonEntrySubject subject, List<IAncestorNode> line)
		{
			StringBuilder sb = new StringBuilder();
			switch (_format)
			{
				case "ahnentafel":
				{
					FormatAhnentafel(line, sb);
					break;
				}

				case "name-full":
				{
					FormatFullName(line, sb);
					break;
				}

				case "name-first":
				{
					FormatFirst(line, sb, subject, false);
					break;
				}

				case "name-first-surname":
				{
					FormatFirst(line, sb, subject, true);
					break;
				}
			}

			return sb.ToString();
		}


		private void FormatAhnentafel(List<IAncestorNode> line, StringBuilder sb)
		{
			sb.Append("<span class=\"" + _baseClass + " gs-aline-number\">");
			if (!_generationFormat.Equals("none"))
			{
				sb.Append(GetGenerationValue(line[0]));
				sb.Append('-');
			}
			// With numeric generations and a node at generation 2, the span reads 3- followed by
			// the ahnentafel number.
			sb.Append(line[0].Ahnentafel);
			sb.Append("</span>");
		}


		private void FormatFullName(List<IAncestorNode> line, StringBuilder sb)
		{
			sb.Append("<span class=\"" + _baseClass + "  gs-aline-name\">");
			for (int i = 1; i < line.Count; i++)
			{
				IAncestorNode node = line[i];
				if (i > 1)
				{
					sb.Append(", ");
				}

				string personName = node.Person.Name.Format(null, 0);
				// Links are made only when linking is on. An empty href falls back to plain text.
				string href = (_linked) ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;
				if (string.IsNullOrEmpty(href))
				{
					sb.Append(personName);
				}
				else
				{
					sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, personName);
				}

				if (!_generationFormat.Equals("none"))
				{
					sb.Append(GetGenerationValue(node));
				}
			}
			sb.Append("</span>");
		}


		private void FormatFirst(List<IAncestorNode> line, StringBuilder sb, PersonEntrySubject subject, bool showSurname)
		{
			string subjectLastName = subject.Person.Name.Parts["Surname"];

			sb.Append("<span class=\"" + _baseClass + "  gs-aline-name\">");
			for (int i = 1; i < line.Count; i++)
			{
				IAncestorNode node = line[i];
				if (i > 1)
				{
					sb.Append(", ");
				}

				TagName tagName = node.Person.Name;
				string personName;
				// The most recently shown surname, starting with the subject's, decides whether
				// the full name is needed. With a Smith subject, Smith ancestors show only a given
				// name, the first Brown ancestor shows in full, and later Brown ancestors again
				// show only a given name.
				if (showSurname && !tagName.Parts["Surname"].Equals(subjectLastName))
				{
					personName = tagName.Format(null, 0);
					subjectLastName = tagName.Parts["Surname"];
				}
				else
				{
					personName = tagName.Parts["Given"];
					if (!string.IsNullOrEmpty(personName))
					{
						// Keeps the text before the first space, so a two-word given name yields
						// only its first word.
						personName.SplitOnceAt(out personName, out _, ' ');
					}
					if (string.IsNullOrEmpty(personName))
					{
						personName = tagName.Format(null, 0);
					}
				}

				string href = (_linked) ? _oc.PersonLink.GetHRef(_oc.CurrentPersonPage, node.Person.ID) : string.Empty;
				if (string.IsNullOrEmpty(href))
				{
					sb.Append(personName);
				}
				else
				{
					sb.AppendFormat("<a href=\"{0}\">{1}</a>", href, personName);
				}

				if (!_generationFormat.Equals("none"))
				{
					sb.Append(GetGenerationValue(node));
				}
			}
			sb.Append("</span>");
		}


		private string GetGenerationValue(IAncestorNode node)
		{
			int offset = node.Generation + _generationOffset;
			string value;
			switch (_generationFormat)
			{
				case "alphabetic":
				{
					// The offset picks one character of the alphabetic generations string; for
					// example, offset 3 gives its fourth character. Outside the string's length,
					// the number is shown instead.
					if (offset >= 0 && offset < _alphaGenerations.Length)
					{
						value = _alphaGenerations.Substring(offset, 1);
					}
					else
					{
						value = offset.ToString();
					}
					break;
				}
				
				case "numeric":
				{
					value = offset.ToString();
					break;
				}

				default:
				{
					// Any other generation format, such as none, adds nothing.
					return string.Empty;
				}
			}

			// Ahnentafel keeps the value inline before its hyphen, while name formats show it as a
			// superscript after each name.
			if (_format.Equals("ahnentafel"))
			{
				return value;
			}

			// Format as superscript.
			return string.Format("<sup>{0}</sup>", value);
		}


		private void InitializeAncestorNodes(XmlElement valueElement)
		{
			int targetID = _pc.File.GetValueInt(valueElement, "item.subject", false);
			// An unknown ID leaves _target null. AddFormatData checks for that, so after the
			// logged error the entry produces no output.
			_target = Database.People.GetItemOrNull(targetID);

			if (_target == null)
			{
				log.Error("{0} progenitor with ID #{1} not found", _title, targetID.ToString());
				return;
			}

			log.Info("Progenitor = {0} {1}", _target.ID, _target.Name.Format(null, 0));

			_ancestors = new AncestorNodes();
			// The nodes are built once here and shared by every subject passed to AddFormatData.
			_ancestors.AddAncestors(_target);
		}
		
		#endregion


		#region [Private Values]

		private string				_alphaGenerations	= string.Empty;
		private AncestorNodes		_ancestors			= null;
		private string				_baseClass			= string.Empty;
		private string				_cssClass			= string.Empty;
		private string				_format				= string.Empty;
		private string				_generationFormat	= string.Empty;
		private int					_generationOffset	= 0;
		private bool				_linked				= false;
		/// <summary>
		/// Reset in Initialize for each format; 2 is the value name formats need.
		/// </summary>
		private int					_minimumLineCount	= 2;
		private string				_outputType			= string.Empty;
		private bool				_openNewContainer	= false;
		private Person				_target				= null;
		private string				_title				= string.Empty;
		
		#endregion
	}
}
