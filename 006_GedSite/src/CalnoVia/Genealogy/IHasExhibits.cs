namespace CalnoVia.Genealogy;

/// <summary>
/// A record (person, family, tag, citation, source, place) that has exhibits attached.
/// </summary>
public interface IHasExhibits
{
	Exhibits Exhibits { get; }
}
