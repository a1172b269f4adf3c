/*
 * Creates person entry objects from configuration elements by key. One shared factory is created
 * lazily under a lock, and key lookup ignores case. NewPersonEntry reads the element's "k"
 * attribute and builds a new instance through the registered delegate. It then calls Initialize
 * and returns the entry; an unregistered key throws ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using CalnoVia.Xml;

namespace GedSite
{
  internal class PersonEntryFactory
  {
    /// <summary>
    /// Set lazily inside GetFactory under padlock.
    /// </summary>
    private static PersonEntryFactory instance = null;
    private static readonly object padlock = new object();
    private readonly Dictionary<string, Func<PersonEntry>> _constructors;

    public static PersonEntryFactory GetFactory()
    {
      lock (padlock)
      {
        // The lock ensures concurrent first calls still create only one factory.
        return instance ?? (instance = new PersonEntryFactory());
      }
    }

    private PersonEntryFactory()
    {
      _constructors = new Dictionary<string, Func<PersonEntry>>(StringComparer.OrdinalIgnoreCase);

      InitializeFactory(_constructors);
    }
    
    public PersonEntry NewPersonEntry(OutputContext outputContext, XmlElement valueElement, int id)
    {
      // A missing attribute yields an empty key, which is not registered and so throws below.
      var key = valueElement.GetAttributeValue("k", "");

      if (_constructors.TryGetValue(key, out var constructor))
      {
        var personEntryItem = constructor();
        // Initialize runs before returning, so callers receive an entry ready for AddFormatData.
        personEntryItem.Initialize(outputContext, valueElement, id);
        return personEntryItem;
      }

      throw new ArgumentException($"No class for PersonEntry key '{key}'");
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, including keys that differ only by case under this
    /// comparer; each call to a delegate creates a fresh instance.
    /// </summary>
    private static void InitializeFactory(Dictionary<string, Func<PersonEntry>> constructors)
    {
      constructors.Add("pe-item-ancestor-lineage", NewPersonEntry<PersonEntryAncestorLineage>);
      constructors.Add("pe-item-attribute", NewPersonEntry<PersonEntryAttribute>);
      constructors.Add("pe-item-citation-list", NewPersonEntry<PersonEntryCitationList>);
      constructors.Add("pe-item-chapter-link", NewPersonEntry<PersonEntryChapterLink>);
      constructors.Add("pe-item-clear", NewPersonEntry<PersonEntryClear>);
      // The "pe-item-breadcrumb" key maps to the descendant lineage class.
      constructors.Add("pe-item-breadcrumb", NewPersonEntry<PersonEntryDescendantLineage>);
      constructors.Add("pe-item-ethnicity", NewPersonEntry<PersonEntryEthnicity>);
      constructors.Add("pe-item-family-sections", NewPersonEntry<PersonEntryFamilySections>);
      constructors.Add("pe-item-person-references", NewPersonEntry<PersonEntryPersonReferences>);
      constructors.Add("pe-item-last-edited", NewPersonEntry<PersonEntryLastEdited>);
      constructors.Add("pe-item-links", NewPersonEntry<PersonEntryLinks>);
      constructors.Add("pe-item-new-container", NewPersonEntry<PersonEntryNewContainer>);
      constructors.Add("pe-item-parent-section", NewPersonEntry<PersonEntryParentSection>);
      constructors.Add("pe-item-person-exhibits", NewPersonEntry<PersonEntryPersonExhibits>);
      constructors.Add("pe-item-subject-name", NewPersonEntry<PersonEntrySubjectName>);
      constructors.Add("pe-item-relationships", NewPersonEntry<PersonEntryRelationships>);
      constructors.Add("pe-item-summary", NewPersonEntry<PersonEntrySummary>);
      constructors.Add("pe-item-text", NewPersonEntry<PersonEntryText>);
      constructors.Add("pe-item-tag-set-body", NewPersonEntry<PersonEntryTagSetBody>);
      constructors.Add("pe-item-tag-set-list", NewPersonEntry<PersonEntryTagSetList>);
      constructors.Add("pe-item-tag-set-narrative", NewPersonEntry<PersonEntryTagSetNarrative>);
      constructors.Add("pe-item-tag-set-no-output", NewPersonEntry<PersonEntryTagSetNoOutput>);
      constructors.Add("pe-item-tag-set-table", NewPersonEntry<PersonEntryTagSetTable>);
    }

    /// <summary>
    /// The new() constraint requires a parameterless constructor, and each closed generic method
    /// converts to a Func&lt;PersonEntry&gt; for the table.
    /// </summary>
    private static PersonEntry NewPersonEntry<T>() where T : PersonEntry, new()
    {
      return new T();
    }
  }
}
