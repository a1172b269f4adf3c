using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>Keeps the tags that a tag set's criteria accept: events when criteria.accept-events is on and they
/// meet criteria-tree-events, names when criteria.accept-names is on and they meet criteria-tree-names.</summary>
public sealed class TagPredicateCriteria : ITagSetPredicate
{
	private readonly bool _acceptEvents;
	private readonly bool _acceptNames;
	private readonly CriteriaTerm _events;
	private readonly CriteriaTerm _names;

	public TagPredicateCriteria(PropertiesContext propertiesContext, XmlElement valueElement)
	{
		PropertyFile file = propertiesContext.File;
		_acceptEvents = !IsOff(file.GetValueString(valueElement, "criteria.accept-events"));
		_acceptNames = !IsOff(file.GetValueString(valueElement, "criteria.accept-names"));
		_events = CriteriaTree.GetFilter(propertiesContext, file.GetValueElement(valueElement, "criteria-tree-events"));
		_names = CriteriaTree.GetFilter(propertiesContext, file.GetValueElement(valueElement, "criteria-tree-names"));
	}

	public bool Evaluate(Participant participant, TagSetTag tag)
	{
		Person? person = participant?.Person;
		if (person == null)
		{
			return true;
		}
		return tag.Tag is TagName
			? _acceptNames && _names.Evaluate(person, tag.Tag)
			: _acceptEvents && _events.Evaluate(person, tag.Tag);
	}

	private static bool IsOff(string? value) => value is "0" or "false";
}
