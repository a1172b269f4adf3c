using System.Xml;
using CalnoVia.Properties;

namespace CalnoVia.Genealogy.Criteria;

/// <summary>A group of conditions met when all (and) or any (or) of them are met, or, as a "not" group, when not
/// any (or not all) of them are. An empty group gives the value it was made with.</summary>
public sealed class TermAndOr : CriteriaTerm
{
	private readonly List<CriteriaTerm> _terms = new List<CriteriaTerm>();
	private readonly bool _emptyValue;

	public TermAndOr(bool emptyValue)
	{
		_emptyValue = emptyValue;
	}

	/// <summary>The group of the element's criteria items (p elements whose k names a criterion).</summary>
	public TermAndOr(PropertiesContext propertiesContext, XmlElement element, bool emptyValue) : this(emptyValue)
	{
		foreach (XmlElement item in element.SelectNodes("p[starts-with(@k,'criteria-')]")!)
		{
			CriteriaTerm? term = CriteriaFactory.Create(propertiesContext, item);
			if (term != null)
			{
				_terms.Add(term);
			}
		}
	}

	public bool IsAnd { get; set; }

	/// <summary>true for a "not" group: met when the and/or of its conditions is not.</summary>
	public bool IsNot { get; set; }

	public int Count => _terms.Count;

	public override bool Evaluate(Person person, Tag? tag)
	{
		if (_terms.Count == 0)
		{
			return _emptyValue;
		}
		bool result = IsAnd ? _terms.All(t => t.Evaluate(person, tag)) : _terms.Any(t => t.Evaluate(person, tag));
		return result != IsNot;
	}
}
