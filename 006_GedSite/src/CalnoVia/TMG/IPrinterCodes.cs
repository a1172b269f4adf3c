namespace CalnoVia.TMG;

/// <summary>Turns TMG's printer codes in memos and source texts ([BOLD:]…[:BOLD] and the like) into HTML.</summary>
public interface IPrinterCodes
{
	string Replace(string text);
}
