namespace CalnoVia.Genealogy;

/// <summary>
/// Gives a person's ethnicities, largest first, with what is left of 100% under the name for an
/// unknown ethnicity (when one is given).
/// </summary>
public class Ethnicities
{
	private readonly EthnicityReader _reader;
	private readonly string _unknownEthnicity;

	public Ethnicities(EthnicityReader reader, string unknownEthnicity)
	{
		_reader = reader;
		_unknownEthnicity = unknownEthnicity ?? string.Empty;
	}

	public List<Ethnicity> GetEthnicityAsList(int personID)
	{
		var list = _reader.Read(Database.People.GetItemOrNull(personID)).OrderByDescending(e => e.Percentage).ToList();
		double rest = Math.Round(100d - list.Sum(e => e.Percentage), 2);
		if (list.Count > 0 && rest > 0 && _unknownEthnicity.Length > 0)
		{
			list.Add(new Ethnicity(_unknownEthnicity, rest));
		}
		return list;
	}
}
