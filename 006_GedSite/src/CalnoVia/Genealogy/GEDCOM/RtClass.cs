namespace CalnoVia.GEDCOM;

/// <summary>One style class of rich-text notes: the CSS rule ".Name{Parameter:Value}".</summary>
public class RtClass
{
	public RtClass(string name, string parameter, string value)
	{
		Name = name;
		Parameter = parameter;
		Value = value;
	}

	public string Name { get; }

	public string Parameter { get; }

	public string Value { get; }
}
