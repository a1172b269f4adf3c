namespace CalnoVia.Genealogy;

/// <summary>
/// Sets the options of a <see cref="PersonFilter"/>.
/// </summary>
public interface IPersonFilterInitializer
{
	void Initialize(PersonFilter personFilter);
}
