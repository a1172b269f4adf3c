/*
 * Each theory writes a table and its memo file in one format to a per-test temporary folder, then
 * reads them back record by record. XBaseRecord exposes every field as text, and
 * XBaseRecordFromClass fills Person objects. The same four People rows, two of them flagged
 * deleted, feed every format, and a currency field is checked on its own from raw bytes.
 */
using System.Text;
using XBaseReader;
using Xunit;

namespace XBaseReader.Tests;

/// <summary>
/// Writes small dBASE III, dBASE IV and FoxPro tables with their memo files as bytes, then reads
/// them back through XBaseTable with both record readers.
/// </summary>
public class XBaseTableTests : IDisposable
{
	/// <summary>
	/// The folder name is unique for each test instance; the constructor creates it and Dispose
	/// removes it with its contents.
	/// </summary>
	private readonly string folder = Path.Combine(Path.GetTempPath(), "xbase-" + Guid.NewGuid().ToString("N"));

	/// <summary>
	/// The deleted rows sit in the middle and at the end, so skipping is checked at both positions;
	/// the Notes are written to the memo file.
	/// </summary>
	private static readonly (string Name, int Age, DateTime Born, bool Alive, string Notes, bool Deleted)[] People =
	[
		("Ann Smith", 42, new DateTime(1901, 2, 3), true, "Born in Leeds.", false),
		("Gone Away", 7, new DateTime(1950, 1, 1), false, "deleted row", true),
		("Bob Jones", 5, new DateTime(1999, 12, 31), false, "Moved to York in 1920.", false),
		("Last Gone", 9, new DateTime(1960, 6, 6), false, "deleted last row", true),
	];

	public XBaseTableTests() => Directory.CreateDirectory(folder);

	public void Dispose() => Directory.Delete(folder, true);

	public sealed class Person : IXBaseRowClass
	{
		[XBaseColumn(Field = "name", Index = 0)] public string Name { get; set; } = "";
		[XBaseColumn(Field = "AGE", Index = 1)] public int Age { get; set; }
		[XBaseColumn(Field = "NOTES", Index = 2)] public string Notes { get; set; } = "";

		public int ID => Age;
		public bool Skip => false;

		/// <summary>
		/// Casts the first three fields to string, number and memo fields, matching the Index
		/// values on the properties; BORN and ALIVE have no property.
		/// </summary>
		public void LoadValues(IXBaseRecord xbRecord)
		{
			Name = ((XBaseFieldString)xbRecord.Fields[0]).Value!;
			Age = ((XBaseFieldNumber)xbRecord.Fields[1]).Value;
			Notes = ((XBaseFieldMemo)xbRecord.Fields[2]).Value!;
		}
	}

	[Theory]
	[InlineData("dbase3")]
	[InlineData("dbase4")]
	[InlineData("foxpro")]
	public void RecordReadsEveryColumnTypeAndMemo(string format)
	{
		using var table = new XBaseTable(WriteTable(format));
		var record = new XBaseRecord(table);
		var i = 0;
		while (table.Read(record))
		{
			var expected = People[i++];
			var values = record.Fields.Select(f => f.ToString()).ToArray();
			Assert.Equal(expected.Deleted, record.IsDeleted);
			// Fields print as they were written: the age without padding, the date as yyyyMMdd,
			// the logical as T or F, and the memo as its text, reached through the block number.
			Assert.Equal(new[] { expected.Name, expected.Age.ToString(), expected.Born.ToString("yyyyMMdd"), expected.Alive ? "T" : "F", expected.Notes }, values);
		}
		Assert.Equal(People.Length, i);
	}

	[Theory]
	[InlineData("dbase3")]
	[InlineData("foxpro")]
	public void RecordSkipsDeletedRowsInTheMiddleAndAtTheEnd(string format)
	{
		using var table = new XBaseTable(WriteTable(format));
		var record = new XBaseRecord(table) { SkipDeleted = true };
		var read = new List<string>();
		while (table.Read(record))
		{
			read.Add(record.Fields[0].ToString()!);
		}
		Assert.Equal(["Ann Smith", "Bob Jones"], read);
	}

	[Theory]
	[InlineData("dbase3")]
	[InlineData("foxpro")]
	public void RecordFromClassSkipsDeletedRowsAndUnmappedColumns(string format)
	{
		using var table = new XBaseTable(WriteTable(format));
		var record = new XBaseRecordFromClass<Person>(table) { SkipDeleted = true };
		var read = new List<Person>();
		while (table.Read(record))
		{
			read.Add(record.Record!);
		}
		Assert.Equal(["Ann Smith|42|Born in Leeds.", "Bob Jones|5|Moved to York in 1920."], read.Select(p => $"{p.Name}|{p.Age}|{p.Notes}"));
	}

	[Fact]
	public void CurrencyFieldReadsASignedAmountWhoseLowByteIsZero()
	{
		var field = new XBaseFieldCurrency("PRICE", 8, 4);
		var reader = new ByteReaderLE(8, Encoding.ASCII);
		// -25600 as eight little-endian bytes has a zero low byte, and with four decimals it reads
		// as -25600 / 10000 = -2.56.
		reader.ReadRecord(new BinaryReader(new MemoryStream(BitConverter.GetBytes(-25600L))));
		field.Read(reader);
		Assert.Equal(-2.56f, field.Value);
	}

	#region Writing tables

	private string WriteTable(string format)
	{
		var foxPro = format == "foxpro";
		// FoxPro keeps the memo block number as a 4-byte binary value and the other formats as ten
		// ASCII digits, matching the record writer below.
		var memoLength = foxPro ? 4 : 10;
		var columns = new (string Name, char Type, int Length)[] { ("NAME", 'C', 20), ("AGE", 'N', 3), ("BORN", 'D', 8), ("ALIVE", 'L', 1), ("NOTES", 'M', memoLength) };
		var path = Path.Combine(folder, format + ".dbf");

		var memo = new MemoryStream();
		var blockSize = format switch { "dbase4" => 64, "foxpro" => 32, _ => 512 };
		// The first 512 bytes stay as a zeroed header, so the first note lands at block 1 for
		// dBASE III, block 8 for dBASE IV and block 16 for FoxPro.
		memo.Write(new byte[512], 0, 512);
		var blocks = new List<int>();
		foreach (var person in People)
		{
			// The block number is taken before the entry is written and later stored in that row's
			// memo column.
			blocks.Add((int)(memo.Length / blockSize));
			var text = Encoding.ASCII.GetBytes(person.Notes);
			var entry = new BinaryWriter(memo);
			// dBASE IV entries start with a marker and a length that includes the 8 header bytes,
			// FoxPro entries with a big-endian type and text length, and dBASE III entries hold
			// bare text.
			if (format == "dbase4")
			{
				entry.Write(0x0008FFFF);
				entry.Write(text.Length + 8);
			}
			else if (foxPro)
			{
				entry.Write(BigEndian(1));
				entry.Write(BigEndian(text.Length));
			}
			entry.Write(text);
			// Pads up to the next block boundary so that each note starts on a block of its own.
			memo.Write(new byte[blockSize - (int)(memo.Length % blockSize)], 0, blockSize - (int)(memo.Length % blockSize));
		}
		var memoBytes = memo.ToArray();
		// The low byte of the block size goes into the memo header; dBASE III gets none, since its
		// blocks here are 512 bytes.
		if (format == "dbase4")
		{
			memoBytes[20] = (byte)blockSize;
		}
		else if (foxPro)
		{
			memoBytes[7] = (byte)blockSize;
		}
		File.WriteAllBytes(Path.ChangeExtension(path, foxPro ? ".fpt" : ".dbt"), memoBytes);

		var dbf = new BinaryWriter(new MemoryStream());
		// With five columns this is 32 + 160 + 1 = 193 bytes, and FoxPro adds 263 zero bytes for
		// 456.
		var headerLength = 32 + 32 * columns.Length + 1 + (foxPro ? 263 : 0);
		dbf.Write((byte)(format switch { "dbase4" => 0x8B, "foxpro" => 0x30, _ => 0x83 }));
		dbf.Write(new byte[] { 124, 1, 1 });
		dbf.Write(People.Length);
		dbf.Write((ushort)headerLength);
		// The record length adds one byte for the deletion flag: 43 for the dBASE formats and 37
		// for FoxPro.
		dbf.Write((ushort)(1 + columns.Sum(c => c.Length)));
		dbf.Write(new byte[17]);
		dbf.Write((byte)0x03);
		dbf.Write(new byte[2]);
		foreach (var column in columns)
		{
			dbf.Write(Encoding.ASCII.GetBytes(column.Name.PadRight(11, '\0')));
			dbf.Write((byte)column.Type);
			dbf.Write(new byte[4]);
			dbf.Write((byte)column.Length);
			dbf.Write(new byte[15]);
		}
		dbf.Write((byte)0x0D);
		// Zero-fills from after the terminator byte up to headerLength.
		dbf.Write(new byte[headerLength - (int)dbf.BaseStream.Length]);
		for (var i = 0; i < People.Length; i++)
		{
			var p = People[i];
			// Each record starts with '*' if deleted or a space otherwise, followed by fixed-width
			// fields, with names left-aligned and ages right-aligned.
			dbf.Write(Encoding.ASCII.GetBytes((p.Deleted ? "*" : " ") + p.Name.PadRight(20) + p.Age.ToString().PadLeft(3) + p.Born.ToString("yyyyMMdd") + (p.Alive ? "T" : "F")));
			dbf.Write(foxPro ? BitConverter.GetBytes(blocks[i]) : Encoding.ASCII.GetBytes(blocks[i].ToString().PadLeft(10)));
		}
		dbf.Write((byte)0x1A);
		File.WriteAllBytes(path, ((MemoryStream)dbf.BaseStream).ToArray());
		return path;
	}

	/// <summary>
	/// Reverses BitConverter's machine-order bytes, which gives big-endian order on a little-endian
	/// machine.
	/// </summary>
	private static byte[] BigEndian(int value) => BitConverter.GetBytes(value).Reverse().ToArray();

	#endregion
}
