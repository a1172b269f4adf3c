/*
 * Base class for profile entries. Initialize stores the output and properties contexts, reads the
 * item key, its definition group and optional person filter, and sets up the end-of-sentence
 * helpers for citations and exhibits. Subclasses call base.Initialize first and override
 * AddFormatData to append records for a subject. The protected helpers rely on the contexts
 * Initialize sets, so they cannot be used before it runs.
 */
using System.Text;
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Xml;


namespace GedSite
{
	/// <summary>
	/// Abstract class for anything that refers to people within a profile.
	/// </summary>
	internal abstract class PersonEntry
	{
		public string Key { get; protected set; }
		public PropertyDefinitionGroup Group { get; protected set; }
		public CriteriaTerm PersonFilter { get; protected set; }
		public int ID { get; protected set; }


		public virtual void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
		{
			ID	= id;

			_oc = outputContext;
			_pc	= outputContext.PropertiesContext;

			Key = valueElement.GetAttributeValue("k", "");

			// The as cast leaves Group null when the key's definition is not a
			// PropertyDefinitionGroup.
			Group = _oc.PropertiesContext.Definitions[Key] as PropertyDefinitionGroup;
			PersonFilter = GetPersonFilter(valueElement);

			string clausePunctuation	= _pc.GetStringsValue("strings-sentences.clause-punctuation");
			string sentencePunctuation	= _pc.GetStringsValue("strings-sentences.sentence-punctuation");
			citationEndOfSentence = new EndOfSentenceForCitations(clausePunctuation, sentencePunctuation);
			exhibitEndOfSentence = new EndOfSentenceForExhibits(clausePunctuation, sentencePunctuation);
		}


		public abstract void AddFormatData(PersonEntrySubject subject);


		public virtual void AddStyles(XmlElement valueElement, int id, StringBuilder sb)
		{
		}


		protected void AddCitationReferences(Person subject, Tag tag, StringBuilder sb)
		{
			StringBuilder sb2 = new StringBuilder();
			PersonEntryCitation.Add(_oc, subject, tag, sb2);
			// Citation links are built in a separate buffer and handed to the end-of-sentence
			// helper together with sb, instead of being appended to sb directly.
			citationEndOfSentence.AddEndingText(sb, sb2.ToString());
		}


		protected void InitializeLabels(XmlElement valueElement, out string labelSingular, out string labelPlural)
		{
			// A title such as Child||Children is split into singular and plural. With no plural
			// part, the singular is used for both.
			_pc.File.GetValueString(valueElement, "item.title").SplitOnceAt(out labelSingular, out labelPlural, "||");
			if (string.IsNullOrEmpty(labelPlural))
			{
				labelPlural = labelSingular;
			}
		}


		protected CriteriaTerm GetPersonFilter(XmlElement valueElement)
		{
			XmlElement criteriaTreeElement = valueElement.SelectSingleElement("p[@k='criteria-tree']");
			if (criteriaTreeElement == null)
			{
				// A null filter means no restriction, and subclasses treat it as matching every
				// person.
				return null;
			}

			TermAndOr filter = new TermAndOr(_pc, criteriaTreeElement, true);
			// Set to AND, so every criterion at the top of the tree must hold for a person to be
			// selected.
			filter.IsAnd = true;
			return filter;
		}


		protected static string GetCssClassKey(int id)
		{
			// For example, id 7 gives pe-item-7.
			return "pe-item-" + id.ToString();
		}


		protected static bool GetOpenNewContainer(PropertiesContext propertiesContext, XmlElement valueElement)
		{
			return propertiesContext.File.GetValueBoolean(valueElement, "item.pe-new-container", false);
		}


		protected OutputContext _oc = null;
		protected PropertiesContext _pc = null;

		protected EndOfSentenceForCitations citationEndOfSentence;
		protected EndOfSentenceForExhibits exhibitEndOfSentence;		
	}
}
