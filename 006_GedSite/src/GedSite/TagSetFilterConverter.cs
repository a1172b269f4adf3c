/*
 * Rewrites the tag-type filter settings of tag sets in a property file into criteria properties.
 * For each of five tag set keys, every matching element anywhere in the document is read into a
 * TagSetFilterConverterOptions, which fills defaults and applies overrides. The options become an
 * <items> XML string, the old tag list element is removed and the new items are added to the tag
 * set. The document held by the PropertyFile is changed in place.
 */
using System;
using System.Reflection;
using System.Text;
using System.Xml;

using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.Xml;

namespace GedSite
{
	internal sealed class TagSetFilterConverter
	{
		#region Construction
		public TagSetFilterConverter(PropertyFile appFile)
		{
			_appFile = appFile;
		}
		#endregion


		#region Public Methods
		public void ConvertTagSetFilterCriteria()
		{
			// Convert properties of Tag Sets (the User Item Layout Nodes)
			string[] keys = 
			{
				 "pe-item-tag-set-body"
				,"pe-item-tag-set-list"
				,"pe-item-tag-set-narrative"
				,"pe-item-tag-set-table"
				,"pe-item-tag-set-no-output"
			};
			foreach (string key in keys)
			{
				ConvertTagSetFilterCriteria(key);
			}
		}
		#endregion


		private void ConvertTagSetFilterCriteria(string key)
		{
			// The // prefix matches tag sets at any depth, not just under the root.
			string xpath = "//p[@k='" + key + "']";
			var xXmlNodeList = _appFile.DocumentElement.GetNodeList(xpath);
			if (xXmlNodeList.Count == 0)
			{
				return;
			}
			foreach (XmlElement xe in xXmlNodeList)
			{
				string tagSetName = PropertyFile.GetXmlValue(xe, "p[@k='item.title']", false);
				log.Info("Converting Tag Type Filters in Tag Set '" + tagSetName + "'");
				TagSetFilterConverterOptions eeOptions = GetOptionsFromTagSet(xe);
				string newEEs = ConvertTagSetFilterCriteria(eeOptions);
				// The tag list is removed only after its OuterXml has been copied into newEEs, so
				// its content survives under the new key.
				if (eeOptions.TagList != null)
				{
					_ = xe.RemoveChild(eeOptions.TagList);
				}
				_ = PropertyFile.AddXmlItemsToParent(xe, newEEs);
			}
		}


		private static TagSetFilterConverterOptions GetOptionsFromTagSet(XmlElement tagSet)
		{
			return new TagSetFilterConverterOptions(tagSet);
		}


		// Convert the various Tag Type filter settings into
		// EE properties for Criteria
		public static string ConvertTagSetFilterCriteria(TagSetFilterConverterOptions options)
		{
			StringBuilder sb = new();
			sb.AppendLine("<items>");

			// <criteria.accept-events>
			if (!options.EventsOnly)
			{
				_ = sb.AppendPropertyTag("criteria.accept-events", options.AcceptEvents.ZeroOrOne());
			}

			// if we're including events, include the applicable criteria
			_ = sb.AppendPropertyTagOpen("criteria-tree-events");
			if (options.AcceptEvents)
			{
				// <criteria-tag-primary>
				if (!options.Primary.IsNullOrEmpty())
				{
					_ = AppendCriteriaTagPrimary(sb, options.Primary);
				}

				// <criteria-tag-principal>
				if (!options.Witnessed.IsNullOrEmpty())
				{
					_ = AppendCriteriaEventPrincipal(sb, options.Witnessed);
				}

				// <criteria-event-tag-type> (and friends)
				if (options.TagFilterType.Equals("bmdb-only"))
				{
					_ = AppendCriteriaTagTypesBmdbOnly(sb);
				}
				else if (options.TagFilterType.Equals("selected") && (options.TagList != null))
				{
					_ = AppendCriteriaTagTypesSelected(sb,
						options.TagList.OuterXml,
						"item.tag-filter-event-list", "criteria-event-tag-type");
				}
			}
			_ = sb.AppendPropertyTagClose();

			if (!options.EventsOnly)
			{
				// <criteria.accept-names>
				_ = sb.AppendPropertyTag("criteria.accept-names", options.AcceptNames.ZeroOrOne());

				// if we're including names, include the applicable criteria
				_ = sb.AppendPropertyTagOpen("criteria-tree-names");
				// The names tree has no bmdb-only branch; bmdb-only already turns AcceptNames off
				// in the options.
				if (options.AcceptNames)
				{
					if (!options.Primary.IsNullOrEmpty())
					{
						_ = AppendCriteriaTagPrimary(sb, options.Primary);
					}
					if (options.TagFilterType.Equals("selected") && (options.TagList != null))
					{
						_ = AppendCriteriaTagTypesSelected(sb,
							options.TagList.OuterXml,
							"item.tag-filter-name-list", "criteria-name-tag-type");
					}
				}
				_ = sb.AppendPropertyTagClose();
			}

			sb.AppendLine("</items>");
			return sb.ToString();
		}


		private static StringBuilder AppendCriteriaTagPrimary(StringBuilder sb, string value)
		{
			_ = sb.AppendPropertyTagOpen("criteria-tag-primary");
			_ = sb.AppendPropertyTag("item.tag-filter-primary", value);
			_ = sb.AppendPropertyTagClose();
			return sb;
		}


		private static StringBuilder AppendCriteriaEventPrincipal(StringBuilder sb, string value)
		{
			_ = sb.AppendPropertyTagOpen("criteria-event-principal");
			_ = sb.AppendPropertyTag("item.tag-filter-witnessed", value);
			_ = sb.AppendPropertyTagClose();
			return sb;
		}


		/// <summary>
		/// Writes an or-combined group matching any of the five event groups Birth, Marriage,
		/// Divorce, Death or Burial.
		/// </summary>
		private static StringBuilder AppendCriteriaTagTypesBmdbOnly(StringBuilder sb)
		{
			_ = sb.AppendPropertyTagOpen("criteria-and-or", true);
			_ = sb.AppendPropertyTag("criteria.operator-boolean", "or");

			_ = sb.AppendPropertyTagOpen("criteria-event-group");
			_ = sb.AppendPropertyTag("item.title", "Event Group Equals Birth");
			_ = sb.AppendPropertyTag("criteria-event-group.group", "Birth");
			_ = sb.AppendPropertyTagClose();

			_ = sb.AppendPropertyTagOpen("criteria-event-group");
			_ = sb.AppendPropertyTag("item.title", "Event Group Equals Marriage");
			_ = sb.AppendPropertyTag("criteria-event-group.group", "Marriage");
			_ = sb.AppendPropertyTagClose();

			_ = sb.AppendPropertyTagOpen("criteria-event-group");
			_ = sb.AppendPropertyTag("item.title", "Event Group Equals Divorce");
			_ = sb.AppendPropertyTag("criteria-event-group.group", "Divorce");
			_ = sb.AppendPropertyTagClose();

			_ = sb.AppendPropertyTagOpen("criteria-event-group");
			_ = sb.AppendPropertyTag("item.title", "Event Group Equals Death");
			_ = sb.AppendPropertyTag("criteria-event-group.group", "Death");
			_ = sb.AppendPropertyTagClose();

			_ = sb.AppendPropertyTagOpen("criteria-event-group");
			_ = sb.AppendPropertyTag("item.title", "Event Group Equals Burial");
			_ = sb.AppendPropertyTag("criteria-event-group.group", "Burial");
			_ = sb.AppendPropertyTagClose();

			_ = sb.AppendPropertyTagClose();

			return sb;
		}


		private static StringBuilder AppendCriteriaTagTypesSelected(StringBuilder sb, string list, string itemKey, string groupKey)
		{
			_ = sb.AppendPropertyTagOpen(groupKey);
			_ = sb.AppendPropertyTag("item.tag-filter-type", "selected");
			_ = sb.AppendPropertyTag("item.title", "Selected Tag Types");
			// A plain text replace, so every occurrence of the old key in the copied XML, such as
			// the k attribute of <p k="item.tag-filter-tag-list">, becomes itemKey.
			sb.AppendLine(list.Replace("item.tag-filter-tag-list", itemKey));
			_ = sb.AppendPropertyTagClose();
			return sb;
		}


		private readonly PropertyFile _appFile;

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}


	internal class TagSetFilterConverterOptions
	{
		/// <summary>
		/// Defaults: a missing type becomes all, missing primary and witnessed become both, and
		/// AcceptEvents is true for every instance. bmdb-only forces primary-only, principal-only
		/// and no names; witness-only also turns names off. Example: type bmdb-only with witnessed
		/// both ends with Witnessed principal-only and AcceptNames false.
		/// </summary>
		public TagSetFilterConverterOptions(XmlElement tagSet)
		{
			AcceptEvents = true;
			AcceptNames = true;
			TagFilterType = PropertyFile.GetXmlValue(tagSet, "p[@k='item.tag-filter-type']", true);
			if (TagFilterType.IsNullOrEmpty())
			{
				TagFilterType = "all";
			}
			log.Info("  TagFilterType is " + TagFilterType);
			if (TagFilterType.Equals("bmdb-only"))
			{
				AcceptNames = false;
				log.Info($"  {nameof(AcceptNames)} set to {AcceptNames} ({nameof(TagFilterType)} is {TagFilterType})");
			}

			Primary = PropertyFile.GetXmlValue(tagSet, "p[@k='item.tag-filter-primary']", true);
			if (Primary.IsNullOrEmpty())
			{
				Primary = "both";
			}
			log.Info("  Primary is " + Primary);
			if (TagFilterType.Equals("bmdb-only"))
			{
				Primary = "primary-only";
				log.Info($"  Primary set to {Primary} ({nameof(TagFilterType)} is {TagFilterType})");
			}

			Witnessed = PropertyFile.GetXmlValue(tagSet, "p[@k='item.tag-filter-witnessed']", true);
			if (Witnessed.IsNullOrEmpty())
			{
				Witnessed = "both";
			}
			log.Info("  Witnessed is " + Witnessed);
			if (TagFilterType.Equals("bmdb-only"))
			{
				Witnessed = "principal-only";
				log.Info($"  {nameof(Witnessed)} set to {Witnessed} ({nameof(TagFilterType)} is {TagFilterType})");
			}
			if (Witnessed.Equals("witness-only"))
			{
				AcceptNames = false;
				log.Info($"  {nameof(AcceptNames)} set to {AcceptNames} ({nameof(Witnessed)} is {Witnessed})");
			}

			// TagList may be null when the tag set has no tag list element; the converter checks
			// this before using it.
			TagList = tagSet.SelectSingleElement("p[@k='item.tag-filter-tag-list']");
		}


		public bool AcceptEvents { get; }
		public bool AcceptNames { get; }
		/// <summary>
		/// The only setting not read from the tag set; it defaults to false and can be set
		/// afterward within the assembly.
		/// </summary>
		public bool EventsOnly { get; internal set; }
		public string Primary { get; }
		public string TagFilterType { get; }
		public XmlElement TagList { get; }
		public string Witnessed { get; }

		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
