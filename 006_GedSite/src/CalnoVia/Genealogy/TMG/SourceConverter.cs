using CalnoVia.Genealogy;

namespace CalnoVia.TMG;

/// <summary>Converts the master sources of a TMG project (table _M) and links each to its primary repository (table _W).</summary>
public class SourceConverter
{
	public RecordList<Source> Sources { get; } = new RecordList<Source>();

	public void Convert(TmgTables tables, RecordList<Repository> repositories)
	{
		foreach (TmgSourceRow row in tables.Sources)
		{
			var source = new Source(row.Number);
			string[] values = row.Parts;
			for (int i = 0; i < values.Length; i++)
			{
				source.Parts[TmgSourceRow.PartNames[i]] = values[i];
			}
			Sources.Add(source);
		}
		foreach (TmgRepositoryLinkRow link in tables.RepositoryLinks.OrderByDescending(l => l.Primary))
		{
			if (Sources.TryGetItem(link.Source, out Source source) && source.Repository == null)
			{
				source.Repository = repositories.GetItemOrNull(link.Repository);
			}
		}
	}
}
