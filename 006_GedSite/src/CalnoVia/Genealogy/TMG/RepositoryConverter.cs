/*
 * Turns each repository row into a Repository with Name and Address parts, keyed by row number; a
 * repeated number replaces the earlier record.
 */
using CalnoVia.Genealogy;

namespace CalnoVia.TMG;

/// <summary>Converts the repositories of a TMG project (table _R).</summary>
public class RepositoryConverter
{
	public RecordList<Repository> Repositories { get; } = new RecordList<Repository>();

	public void Convert(TmgTables tables)
	{
		foreach (TmgRepositoryRow row in tables.Repositories)
		{
			var repository = new Repository(row.Number);
			repository.Parts["Name"] = row.Name;
			repository.Parts["Address"] = row.Address;
			Repositories.Add(repository);
		}
	}
}
