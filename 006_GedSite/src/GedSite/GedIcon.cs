using System.IO;

namespace GedSite;

/// <summary>Helper function for which icon for names in the name index.</summary>
public static class GedIcon
{
	public static string GetIconFilename(string filename)
	{
		return Path.GetExtension(filename).ToLower() switch
		{
			".bmp" or ".gif" or ".tif" or ".jpg" or ".png" or ".psd" or ".jpeg" or ".tiff" => "picicon.png",
			".mp3" or ".wav" => "wavicon.png",
			".mp4" or ".avi" or ".mov" => "movicon.png",
			".pdf" => "pdficon.png",
			".url" => "urlicon.png",
			_ => "docicon.png"
		};
	}
}
