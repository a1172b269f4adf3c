namespace CalnoVia.Genealogy;

/// <summary>
/// Makes the source templates of the application that wrote a GEDCOM file.
/// </summary>
public interface ISourceTemplateMaker
{
}
