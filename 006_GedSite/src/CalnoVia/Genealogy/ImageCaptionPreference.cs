namespace CalnoVia.Genealogy;

/// <summary>
/// Which text an image caption favours: the exhibit's title or the caption of the file.
/// </summary>
public enum ImageCaptionPreference
{
	FavorExhibit,
	FavorFile,
}
