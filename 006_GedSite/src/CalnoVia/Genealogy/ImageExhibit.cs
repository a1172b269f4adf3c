using System.Drawing;
using CalnoVia.Html;

namespace CalnoVia.Genealogy;

/// <summary>
/// An image exhibit, with its pixel size, its caption and an optional crop area.
/// </summary>
public class ImageExhibit : Exhibit
{
	private int _width;
	private int _height;

	public ImageExhibit(int id)
		: base(id, ExhibitType.Image)
	{
	}

	/// <summary>The caption kept with the file (e.g. in the picture's own description).</summary>
	public string FileCaption { get; set; } = string.Empty;

	/// <summary>The area of the raw image to show, in pixels; empty when the image is not cropped.</summary>
	public Rectangle CropArea { get; set; }

	public bool IsCropped => CropArea.Width > 0 && CropArea.Height > 0;

	public int CroppedWidth => CropArea.Width;

	public int CroppedHeight => CropArea.Height;

	/// <summary>The file name of the cropped copy: the raw name with the crop area added.</summary>
	public string CroppedFileName => Path.GetFileNameWithoutExtension(RawFilePath.Replace('\\', '/'))
		+ $"-crop-{CropArea.X}-{CropArea.Y}-{CropArea.Width}-{CropArea.Height}" + Path.GetExtension(RawFilePath.Replace('\\', '/'));

	/// <summary>The width in pixels, read from the file when not known yet (0 when it can't be read).</summary>
	public int Width()
	{
		ReadDimensions();
		return _width;
	}

	public int Height()
	{
		ReadDimensions();
		return _height;
	}

	public void UpdateDimensions(int width, int height)
	{
		_width = width;
		_height = height;
	}

	public bool FileExists() => !string.IsNullOrEmpty(FilePath) && File.Exists(FilePath);

	/// <summary>
	/// Gets the caption: the title, or the file's caption, as preferred, falling back to the other.
	/// </summary>
	public string Caption(ImageCaptionPreference preference)
	{
		string first = preference == ImageCaptionPreference.FavorFile ? FileCaption : Title;
		string second = preference == ImageCaptionPreference.FavorFile ? Title : FileCaption;
		return string.IsNullOrEmpty(first) ? second ?? string.Empty : first;
	}

	public HtmlImage ToHtmlImage(ImageCaptionPreference preference)
	{
		string caption = Caption(preference);
		return new HtmlImage(FilePath)
		{
			Width = Width(),
			Height = Height(),
			Caption = caption,
			Note = Note,
			AltAttribute = caption,
			TitleAttribute = caption,
		};
	}

	/// <summary>Gets the preference from the property value ("favor-file"; anything else favours the exhibit).</summary>
	public static ImageCaptionPreference GetCaptionPreferenceFromKey(string key)
	{
		return "favor-file".Equals(key, StringComparison.OrdinalIgnoreCase) ? ImageCaptionPreference.FavorFile : ImageCaptionPreference.FavorExhibit;
	}

	private void ReadDimensions()
	{
		if (_width > 0 || !FileExists())
		{
			return;
		}
		try
		{
			using var stream = File.OpenRead(FilePath);
			using var image = Image.FromStream(stream, false, false);
			_width = image.Width;
			_height = image.Height;
		}
		catch (Exception)
		{
			_width = _height = 0;
		}
	}
}
