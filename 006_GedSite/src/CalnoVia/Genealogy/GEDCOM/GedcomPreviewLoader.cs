using System;
using System.IO;
using System.Text;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Reads the header of a GEDCOM file before it is loaded: the CHAR record (the character set),
/// the SOUR record (the program that wrote the file) and its VERS.
/// </summary>
/// <remarks>
/// A byte order mark decides the encoding (UTF-8, UTF-16). Otherwise <see cref="CharRecordValue"/>
/// (the user's choice), else the file's CHAR: UTF-8/UTF8, UNICODE and ANSEL as named; ASCII,
/// ANSI and anything else are read as Windows-1252, which holds ASCII.
/// </remarks>
public class GedcomPreviewLoader
{
	private const int kHeaderBytes = 16384;
	private readonly Encoding? _byteOrderEncoding;
	private readonly string _fileCharValue = string.Empty;

	public GedcomPreviewLoader(string filePath)
	{
		byte[] buffer = new byte[kHeaderBytes];
		int count;
		using (FileStream stream = File.OpenRead(filePath))
		{
			count = stream.Read(buffer, 0, buffer.Length);
		}
		int skip = 0;
		if (count >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
		{
			_byteOrderEncoding = new UTF8Encoding(false);
			skip = 3;
		}
		else if (count >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
		{
			_byteOrderEncoding = Encoding.Unicode;
			skip = 2;
		}
		else if (count >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
		{
			_byteOrderEncoding = Encoding.BigEndianUnicode;
			skip = 2;
		}
		// The header is ASCII in every 8-bit character set.
		string text = (_byteOrderEncoding is UnicodeEncoding ? _byteOrderEncoding : Encoding.GetEncoding(28591))
			.GetString(buffer, skip, count - skip);

		bool inHeader = false;
		string topTag = string.Empty;
		foreach (string raw in text.Split('\n'))
		{
			if (!GedFile.ParseLine(raw.Trim('\r', ' ', '\t'), out int level, out _, out string tag, out string value))
			{
				continue;
			}
			if (level == 0)
			{
				if (inHeader)
				{
					break;
				}
				inHeader = tag == "HEAD";
			}
			else if (inHeader && level == 1)
			{
				topTag = tag;
				if (tag == "SOUR")
				{
					SourRecordValue = value.Trim();
				}
				else if (tag == "CHAR")
				{
					_fileCharValue = value.Trim();
				}
			}
			else if (inHeader && level == 2 && topTag == "SOUR" && tag == "VERS")
			{
				VersRecordValue = value.Trim();
			}
		}
	}

	/// <summary>The character set to use instead of the file's CHAR record; "" keeps the file's.</summary>
	public string CharRecordValue { get; set; } = string.Empty;

	public string SourRecordValue { get; } = string.Empty;

	public string VersRecordValue { get; } = string.Empty;

	public Encoding FileEncoding
	{
		get
		{
			if (_byteOrderEncoding != null)
			{
				return _byteOrderEncoding;
			}
			string charValue = string.IsNullOrEmpty(CharRecordValue) ? _fileCharValue : CharRecordValue;
			switch (charValue.ToUpperInvariant())
			{
				case "UTF-8":
				case "UTF8":
					return new UTF8Encoding(false);
				case "UNICODE":
					return Encoding.Unicode;
				case "ANSEL":
					return new AnselEncoding();
				default:
					return Encoding.GetEncoding(1252);
			}
		}
	}
}
