namespace CalnoVia.Genealogy;

/// <summary>
/// One ethnicity of a person's ethnicity estimate.
/// </summary>
public class Ethnicity
{
	public Ethnicity(string name, double percentage)
	{
		Name = name;
		Percentage = percentage;
	}

	public string Name { get; }

	public double Percentage { get; }

	public override string ToString() => Percentage + "% " + Name;
}
