namespace CalnoVia.Genealogy;

/// <summary>
/// The exhibits of a record.
/// </summary>
public class Exhibits : List<Exhibit>
{
	public Exhibits()
	{
	}

	public Exhibits(IEnumerable<Exhibit> exhibits)
		: base(exhibits)
	{
	}

	/// <summary>Adds the exhibits that are not in the list yet.</summary>
	public void Add(Exhibits exhibits)
	{
		foreach (var exhibit in exhibits)
		{
			if (!Contains(exhibit))
			{
				Add(exhibit);
			}
		}
	}
}
