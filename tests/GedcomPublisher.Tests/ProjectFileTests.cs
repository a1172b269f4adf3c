using CalnoVia.Properties;
using GedSite;
using Xunit;

namespace GedcomPublisher.Tests;

public class ProjectFileTests
{
	[Fact]
	public void OldProjectFileIsConvertedToTheCurrentVersion()
	{
		var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".gpfile");
		File.WriteAllText(path, """
			<p version="1.0.0">
				<p k="names.name-links" v="first-reference" />
				<p k="pe-item-tag-set-list">
					<p k="item.title" v="Events" />
					<p k="item.tag-filter-type" v="bmdb-only" />
				</p>
				<p k="critera-person-last-edited" />
			</p>
			""");
		var file = new PropertyFile(new PropertyDefinitions());
		file.Load(path);
		File.Delete(path);

		Assert.True(new GedPubFileConverter(file).Convert() > 0);

		Assert.Equal("all-references", file.GetValueString("names.name-links"));
		Assert.NotNull(file.GetValueElement("criteria-person-last-edited"));
		var tagSet = file.GetValueElement("pe-item-tag-set-list");
		Assert.Null(tagSet.SelectSingleNode("p[@k='item.tag-filter-type']"));
		Assert.Equal(5, tagSet.SelectNodes("p[@k='criteria-tree-events']/p[@k='criteria-and-or']/p[@k='criteria-event-group']").Count);
	}
}
