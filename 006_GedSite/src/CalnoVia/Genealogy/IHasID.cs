namespace CalnoVia.Genealogy;

/// <summary>
/// A record with a numeric ID, kept in a <see cref="RecordList{T}"/>.
/// </summary>
public interface IHasID
{
	int ID { get; }
}
