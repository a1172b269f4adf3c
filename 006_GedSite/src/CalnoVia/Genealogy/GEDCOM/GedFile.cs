/*
 * Builds a GedDocument's element tree from GEDCOM text, one line at a time. Load opens the file
 * and hands the reader to a loop that splits each line with ParseLine and joins CONC and CONT
 * lines into the value above them. It places other lines under the latest element one level up,
 * kept in a stack indexed by level. The document's line editor, if set, runs on each element once
 * the next element is made, and progress events come from the stream position.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
using CalnoVia.Utility;

namespace CalnoVia.GEDCOM;

/// <summary>
/// Reads a GEDCOM file into a <see cref="GedDocument"/>: one element a line, placed under the
/// last element of the level above; CONC lines are joined to the value of the element above
/// them as they are, CONT lines after a line break.
/// </summary>
public class GedFile
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private readonly GedDocument _document;

	public GedFile(GedDocument document)
	{
		_document = document;
	}

	public event ProgressChangedEventHandler? ProgressChanged;

	public string? FilePath { get; private set; }

	public int LineCount { get; private set; }

	public void Load(string filePath, Encoding encoding, int bufferSize)
	{
		FilePath = filePath;
		using FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read, bufferSize);
		using StreamReader reader = new StreamReader(stream, encoding, true, bufferSize);
		// The file length lets the loop turn the stream position into a percentage.
		Load(reader, stream.Length);
	}

	private void Load(TextReader reader, long length)
	{
		// stack[n] holds the latest element at level n, so only levels 0 to 99 can be placed.
		GedElement?[] stack = new GedElement?[100];
		GedElement? last = null;
		GedLineEditor? editor = _document.Editor;
		int percent = 0;
		string? line;
		while ((line = reader.ReadLine()) != null)
		{
			LineCount++;
			line = line.TrimStart(' ', '\t', '\uFEFF');
			if (line.Length == 0)
			{
				continue;
			}
			if (!ParseLine(line, out int level, out string xref, out string tag, out string value) || level >= stack.Length)
			{
				log.Warn("Line {0} skipped: \"{1}\"", LineCount, line);
				continue;
			}

			if (tag == "CONC" || tag == "CONT")
			{
				if (last != null && level == last.Level + 1)
				{
					last.Value = tag == "CONT" ? last.Value + "\n" + value : last.Value + value;
					continue;
				}
				log.Warn("Line {0}: {1} without a line above it", LineCount, tag);
			}

			// The previous element is edited only now, after all its CONC and CONT lines have been
			// joined; the final element is edited after the loop.
			if (last != null && editor != null)
			{
				editor.Edit(last);
			}
			GedElement element = _document.ElementFactory.Create(level, xref, tag, value);
			element.LineNumber = LineCount;
			if (level == 0)
			{
				_document.AddRecord(element);
			}
			else if (stack[level - 1] is GedElement parent)
			{
				parent.Add(element);
			}
			else
			{
				log.Warn("Line {0} skipped: level {1} has no parent", LineCount, level);
				continue;
			}
			stack[level] = element;
			// Clearing the deeper levels keeps later lines from attaching to an older branch: a
			// level 3 line right after a new level 1 line finds no level 2 parent and is skipped.
			Array.Clear(stack, level + 1, stack.Length - level - 1);
			last = element;

			if (length > 0 && reader is StreamReader sr && ProgressChanged != null)
			{
				// Position counts bytes already buffered, so the percentage can run ahead of the
				// lines read; it is capped at 100.
				int now = (int)(sr.BaseStream.Position * 100 / length);
				if (now != percent)
				{
					percent = now;
					ProgressChanged(this, new ProgressChangedEventArgs(Math.Min(now, 100), null));
				}
			}
		}
		if (last != null && editor != null)
		{
			editor.Edit(last);
		}
	}

	/// <summary>Splits "level [@xref@] tag [value]"; the value is all after the one space that follows the tag.</summary>
	internal static bool ParseLine(string line, out int level, out string xref, out string tag, out string value)
	{
		level = 0;
		xref = tag = value = string.Empty;
		int i = 0;
		while (i < line.Length && char.IsDigit(line[i]))
		{
			level = level * 10 + line[i++] - '0';
		}
		if (i == 0 || i >= line.Length || line[i] != ' ')
		{
			return false;
		}
		i++;
		if (i < line.Length && line[i] == '@')
		{
			// "0 @I1@ INDI" gives level 0, xref "I1", tag "INDI" and value ""; an id with no "@ "
			// after it fails the line.
			int end = line.IndexOf("@ ", i + 1, StringComparison.Ordinal);
			if (end < 0)
			{
				return false;
			}
			xref = line.Substring(i + 1, end - i - 1);
			i = end + 2;
		}
		int space = line.IndexOf(' ', i);
		tag = space < 0 ? line.Substring(i) : line.Substring(i, space - i);
		value = space < 0 ? string.Empty : line.Substring(space + 1);
		return tag.Length > 0;
	}
}
