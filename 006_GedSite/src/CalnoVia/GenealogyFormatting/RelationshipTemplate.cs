using CalnoVia.VariableFormatter;

namespace CalnoVia.Genealogy;

/// <summary>
/// The sentence that names one relationship, with its male and female forms (each null to use
/// the common one). The sentence is formatted with the target as the tag's first principal and
/// the subject as its second. Parsed once per form.
/// </summary>
public class RelationshipTemplate
{
	private readonly string?[] _templates;
	private readonly List<IEmitter>?[] _items = new List<IEmitter>?[3];

	public RelationshipTemplate(string template, string? maleTemplate, string? femaleTemplate)
	{
		_templates = new[] { template, maleTemplate, femaleTemplate };
	}

	/// <summary>The parsed form for the gender of the person the relationship is told of.</summary>
	public List<IEmitter> GetItems(Parser parser, char gender)
	{
		int index = gender == 'M' ? 1 : gender == 'F' ? 2 : 0;
		if (_templates[index] == null)
		{
			index = 0;
		}
		return _items[index] ??= parser.ParseFormat(_templates[index] ?? string.Empty);
	}
}
