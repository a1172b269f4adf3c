using System.Text;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Reads ANSEL (ANSI Z39.47, the GEDCOM 5.5 character set): ASCII, special letters at A1–CF, and
/// combining diacritics at E0–FE that come before the letter they mark (after it in Unicode);
/// letter and marks are joined into one character where Unicode has one. Decoding only: writing
/// gives '?' for all but ASCII.
/// </summary>
public sealed class AnselEncoding : Encoding
{
	private static readonly char[] Map = BuildMap();

	private static char[] BuildMap()
	{
		var map = new char[256];
		for (int i = 0; i < 128; i++)
		{
			map[i] = (char)i;
		}
		const string specials = "\u0141\u00D8\u0110\u00DE\u00C6\u0152\u02B9\u00B7\u266D\u00AE\u00B1\u01A0\u01AF\u02BC\0"
			+ "\u02BB\u0142\u00F8\u0111\u00FE\u00E6\u0153\u02BA\u0131\u00A3\u00F0\0\u01A1\u01B0\0\0"
			+ "\u00B0\u2113\u2117\u00A9\u266F\u00BF\u00A1\u00DF\u20AC\0\0\0\0\0\0\u00DF";
		const string marks = "\u0309\u0300\u0301\u0302\u0303\u0304\u0306\u0307\u0308\u030C\u030A\uFE20\uFE21\u0315\u030B\u0310"
			+ "\u0327\u0328\u0323\u0324\u0325\u0333\u0332\u0326\u031C\u032E\uFE22\uFE23\0\0\u0313";
		specials.CopyTo(0, map, 0xA1, specials.Length);
		marks.CopyTo(0, map, 0xE0, marks.Length);
		return map;
	}

	private static bool IsMark(byte b) => b >= 0xE0 && b <= 0xFE;

	public override string EncodingName => "ANSEL";

	private static string Decode(byte[] bytes, int index, int count)
	{
		var sb = new StringBuilder(count);
		var marks = new StringBuilder();
		bool combined = false;
		for (int i = index; i < index + count; i++)
		{
			byte b = bytes[i];
			if (IsMark(b))
			{
				marks.Append(Map[b]);
				continue;
			}
			char c = Map[b] == '\0' && b != 0 ? '?' : Map[b];
			sb.Append(c);
			if (marks.Length > 0)
			{
				sb.Append(marks);
				marks.Clear();
				combined = true;
			}
		}
		sb.Append(marks);
		return combined ? sb.ToString().Normalize(NormalizationForm.FormC) : sb.ToString();
	}

	public override int GetCharCount(byte[] bytes, int index, int count) => Decode(bytes, index, count).Length;

	public override int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex)
	{
		string text = Decode(bytes, byteIndex, byteCount);
		text.CopyTo(0, chars, charIndex, text.Length);
		return text.Length;
	}

	public override int GetByteCount(char[] chars, int index, int count) => count;

	public override int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex)
	{
		for (int i = 0; i < charCount; i++)
		{
			char c = chars[charIndex + i];
			bytes[byteIndex + i] = c < 128 ? (byte)c : (byte)'?';
		}
		return charCount;
	}

	public override int GetMaxByteCount(int charCount) => charCount;

	public override int GetMaxCharCount(int byteCount) => byteCount;
}
