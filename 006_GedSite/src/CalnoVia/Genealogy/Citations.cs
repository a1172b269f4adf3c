namespace CalnoVia.Genealogy;

/// <summary>
/// The citations of a tag or name.
/// </summary>
public class Citations : List<Citation>
{
}
