/*
 * Writes the dBase/FoxPro tables of a small TMG project to a temp folder, then converts them.
 * Repositories are converted first, then sources using the repositories, then people using the
 * sources. Each step takes the previous step's result. The asserts cover people, flags, parents,
 * the marriage with a witness, places, footnote memos, citations with their repository, and
 * sentence templates.
 */
using System.IO;
using System.Linq;
using System.Text;
using CalnoVia.Genealogy;
using CalnoVia.TMG;
using Xunit;

namespace CalnoVia.Genealogy.Tests;

/// <summary>Writes the FoxPro tables of a small TMG project (character columns; a column "NAME:M" is a memo, its
/// text in the .fpt file beside, a row without one a blank pointer as FoxPro 2 writes it), named as TMG names them, and converts them.</summary>
public class TmgTests
{
	/// <summary>
	/// Columns are separated by commas and row values by "~". Memo values are replaced in the row
	/// arrays before the widths are computed, so memo columns always get the fixed width of 10.
	/// </summary>
	public static void WriteDbf(string path, string columns, params string[] rows)
	{
		string[] names = columns.Split(',');
		bool[] memos = names.Select(n => n.EndsWith(":M")).ToArray();
		string[][] values = rows.Select(r => r.Split('~')).ToArray();
		if (memos.Contains(true))
		{
			// FoxPro memo file: header with the block size (64), then each text as type 1, length and text, in its own blocks
			var fpt = new MemoryStream();
			// The header is padded to 512 bytes, so the first memo starts at block 8 (512 / 64).
			fpt.Write(new byte[] { 0, 0, 0, 0, 0, 0, 0, 64 }, 0, 8);
			fpt.SetLength(512); fpt.Position = 512;
			foreach (string[] row in values)
			{
				for (int i = 0; i < row.Length; i++)
				{
					if (!memos[i] || row[i].Length == 0)
					{
						continue;
					}
					byte[] text = Encoding.GetEncoding(1252).GetBytes(row[i]);
					int block = (int)(fpt.Position / 64);
					// The length is written big-endian by reversing BitConverter's bytes.
					fpt.Write(new byte[] { 0, 0, 0, 1 }, 0, 4); fpt.Write(BitConverter.GetBytes(text.Length).Reverse().ToArray(), 0, 4); fpt.Write(text, 0, text.Length);
					// The text is padded to the next 64-byte block. For example, "Bridesmaid" at
					// block 8 takes 8 + 10 = 18 bytes, ends at 530, and is padded to 576, so the
					// next memo goes in block 9.
					fpt.SetLength((fpt.Position + 63) / 64 * 64); fpt.Position = fpt.Length;
					row[i] = block.ToString().PadLeft(10);
				}
			}
			File.WriteAllBytes(Path.ChangeExtension(path, ".fpt"), fpt.ToArray());
		}
		// A character column is as wide as its longest value, and at least 1.
		int[] lengths = names.Select((_, i) => memos[i] ? 10 : Math.Max(1, values.Select(v => v[i].Length).DefaultIfEmpty(1).Max())).ToArray();
		using var w = new BinaryWriter(File.Create(path));
		// The version byte is 0xF5 when there are memo columns and 3 otherwise. Then come three
		// date bytes and the record count.
		w.Write((byte)(memos.Contains(true) ? 0xF5 : 3)); w.Write(new byte[] { 126, 1, 1 }); w.Write(values.Length);
		// The header length is 32 bytes, plus 32 per field, plus the terminator byte. The record
		// length is the widths plus 1 for the deletion flag.
		w.Write((short)(33 + 32 * names.Length)); w.Write((short)(1 + lengths.Sum())); w.Write(new byte[20]);
		for (int i = 0; i < names.Length; i++)
		{
			// Each 32-byte field descriptor holds an 11-byte zero-padded name, a type, a 4-byte
			// zero offset, a length and 15 zero bytes.
			w.Write(Encoding.ASCII.GetBytes(names[i].Split(':')[0].PadRight(11, '\0'))); w.Write((byte)(memos[i] ? 'M' : 'C')); w.Write(0);
			w.Write((byte)lengths[i]); w.Write(new byte[15]);
		}
		w.Write((byte)0x0D);
		foreach (string[] row in values)
		{
			// A space marks the record as not deleted.
			w.Write((byte)' ');
			w.Write(Encoding.GetEncoding(1252).GetBytes(string.Concat(row.Select((v, i) => v.PadRight(lengths[i])))));
		}
		w.Write((byte)0x1A);
	}

	[Fact]
	public void Convert_PeopleEventsWitnessesFamiliesAndSources()
	{
		// A unique folder per run, so tables from earlier runs are never picked up.
		string folder = Path.Combine(Path.GetTempPath(), "tmgtests-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(folder);
		string b = Path.Combine(folder, "fam_");
		// Person 4 is in data set 2, so loading data set 1 gives 3 people.
		WriteDbf(b + "$.dbf", "PER_NO,SEX,LIVING,DSID,FLAG1", "1~M~N~1~Y", "2~F~N~1~N", "3~F~?~1~N", "4~M~N~2~N");
		// The flag table names the FLAG1 column "Emigrant", so John's "Y" becomes that attribute.
		WriteDbf(b + "c.dbf", "FLAGNAME,FLAGFIELD,DSID", "Emigrant~FLAG1~1");
		WriteDbf(b + "n.dbf", "RECNO,NPER,ALTYPE,PRIMARY,NDATE,SRNAMEDISP", "1~1~1~T~~Smith, John", "2~2~1~T~~Brown, Mary", "3~3~1~T~~Smith, Ann");
		// Event 2 is of type 3 (Marriage in the t table) and joins persons 1 and 2. Event 3 has a
		// text date and a footnote split at "||", and the test finds its second piece under NOTE2.
		WriteDbf(b + "g.dbf", "RECNO,ETYPE,PER1,PER2,EDATE,PLACENUM,EFOOT", "1~2~1~0~119000112000~1~", "2~3~1~2~119240303000~1~", "3~2~3~0~0about 1925~0~at home||by the fire");
		// Ann is a witness to event 2. Her memo is expected in the marriage's Memo under "@3@".
		WriteDbf(b + "e.dbf", "EPER,GNUM,PRIMARY,ROLE,WSENTENCE,WITMEMO", "3~2~F~Witness~[W] was there~Bridesmaid");
		WriteDbf(b + "f.dbf", "CHILD,PARENT,PTYPE,PRIMARY", "3~2~5~T", "3~1~4~T");
		WriteDbf(b + "p.dbf", "RECNO,DETAIL,CITY,COUNTY,STATE,COUNTRY", "1~~Leeds~Yorkshire~~England");
		WriteDbf(b + "t.dbf", "ETYPENUM,ETYPENAME,GEDCOM_TAG,ETGROUP,TSENTENCE", "1~Name~NAME~6~", "2~Birth~BIRT~1~[P] was born <[D]> <[L]>", "3~Marriage~MARR~2~");
		WriteDbf(b + "m.dbf", "MAJNUM,TITLE", "1~Parish register");
		WriteDbf(b + "s.dbf", "MAJSOURCE,STYPE,SUBNUM,CITDETAIL", "1~E~1~p. 12");
		WriteDbf(b + "r.dbf", "RECNO,NAME", "1~County Archive");
		WriteDbf(b + "w.dbf", "MNUMBER,RNUMBER,PRIMARY", "1~1~T");

		// The .pjc file is never written; the tables are found from the "fam_" names beside it.
		var tables = new TmgTables(b + "_.pjc");
		tables.Load(1, null);
		var repositories = new RepositoryConverter();
		repositories.Convert(tables);
		var sources = new SourceConverter();
		sources.Convert(tables, repositories.Repositories);
		var people = new PersonConverter();
		people.Convert(tables, sources.Sources);
		Directory.Delete(folder, true);

		Assert.Equal(3, people.People.Count);
		Person john = people.People[1], mary = people.People[2], ann = people.People[3];
		Assert.Equal("Ann", ann.Name.Parts["Given"]);
		Assert.Equal("Y", john.Attributes["Emigrant"]);
		Assert.Same(john, ann.Father);
		Assert.Same(mary, ann.Mother);
		Family family = Assert.Single(people.Families);
		Assert.Equal(1924, family.Marriage!.Date!.Year);
		Assert.Equal("Witness", family.Marriage.Participants.Get(ann)!.Role);
		Assert.Equal(1900, john.Birth!.Date!.Year);
		Assert.Equal("Leeds", john.Birth.Place!.Parts["City"]);
		Assert.Equal("Bridesmaid", family.Marriage.Memo["@3@"]);
		Assert.Equal("about 1925", ann.Birth!.Date!.Text);
		Assert.Equal("by the fire", ann.Birth.Memo["NOTE2"]);
		Citation citation = john.Birth.Citations.Single();
		Assert.Equal("p. 12", citation.Parts["Page"]);
		Assert.Equal("County Archive", citation.Repository!.Parts["Name"]);
		// Entry 1 of the tag type list is Birth, the second row of the t table.
		Assert.Equal("[P] was born <[D]> <[L]>", people.TagTypes.GetTagTypeList()[1].Roles["Principal"].AllTemplate!.ToString());
	}
}
