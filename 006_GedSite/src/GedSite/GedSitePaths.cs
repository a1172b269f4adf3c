using System;
using System.IO;

using CalnoVia.Text;
using CalnoVia.Utility;

namespace GedSite;

/// <summary>Helper class for output and input paths.</summary>
public class GedSitePaths :
	IRelativePaths
{
	public static string CSSFolderName { get; protected set; } = "CSS";
	/// <summary>The folder name (i) of exhibits containing exhibit pages.</summary>
	public static string ExhibitFolderName { get; protected set; } = "ex";
	/// <summary>The folder href (from CSS or JS folder) of exhibits containing exhibit pages.</summary>
	public static string ExhibitFolderHRef { get; protected set; } = "../ex/";
	/// <summary>The folder name (i) of pages containing location lists of exhibits.</summary>
	public static string ExhibitPagesFolderName { get; protected set; } = "up";
	/// <summary>The folder href of pages containing location lists of exhibits.</summary>
	public static string ExhibitPagesFolderHRef { get; protected set; } = "../up/";
	/// <summary>A page filename containing location lists of exhibits.  This page is inside ExhibitPageFolder
	/// and will load the image of the exhibit using javascript.  Thus, the parameter is just the ordinal
	/// number, without folder (p) to the exhibit folder.</summary>
	public static string ExhibitPageNameFormat { get; protected set; } = "e{0}.htm";
	public static string IncludeFolderName { get; protected set; } = "include";
	public static string JavascriptFolderName { get; protected set; } = "js";
	/// <summary>Folder HRef for Javascript code.  Relative to the css folder or js folder.</summary>
	public static string JavascriptFolderHRef { get; protected set; } = "../js/";
	/// <summary>The folder href of user pages containing a list of names for a letter.</summary>
	public static string NameIndexFolderHRef { get; protected set; } = "../up/";
	/// <summary>The folder name (i) of pages containing a list of names for a letter.</summary>
	public static string NameIndexFolderName { get; protected set; } = "up";
	/// <summary>User image folder name (i) containing place pages.</summary>
	public static string PlacePagesFolderName { get; protected set; } = "up";
	/// <summary>User image folder href containing place pages.</summary>
	public static string PlacePagesFolderHRef { get; protected set; } = "../up/";
	/// <summary>User images filename format for place pages.</summary>
	public static string PlacePageFilenameFormat { get; protected set; } = "pi{0}.htm";
	/// <summary>User images filename URL format for place pages.</summary>
	public static string PlacePageUrlFormat { get; protected set; } = "../{0}/pi{1}.htm";
	/// <summary>User images folder href containing source pages.</summary>
	public static string SourcePagesFolderHRef { get; protected set; } = "../sp/";
	/// <summary>User image folder name (i) containing source pages.</summary>
	public static string SourcePagesFolderName { get; protected set; } = "sp";
	/// <summary>Folder HRef of style pages.  Relative to the css folder or js folder.</summary>
	public static string StylesFolderHRef { get; protected set; } = "../st/";
	/// <summary>Folder name (i) of style pages.</summary>
	public static string StylesFolderName { get; protected set; } = "st";
	/// <summary>Folder HRef of thumbnails.  Relative to the css folder or js folder.</summary>
	public static string ThumbFolderHRef { get; protected set; } = "../ti/";
	/// <summary>Folder name (i) of thumbnails.</summary>
	public static string ThumbFolderName { get; protected set; } = "ti";
	/// <summary>Folder HRef for user images.  Relative to the css folder or js folder.</summary>
	public static string UserImagesFolderHRef { get; protected set; } = "../ui/";
	/// <summary>Folder name (i) for user images.</summary>
	public static string UserImagesFolderName { get; protected set; } = "ui";
	/// <summary>Folder HRef for user pages.  Relative to the css folder or js folder.</summary>
	public static string UserPagesFolderHRef { get; protected set; } = "../up/";
	/// <summary>Folder name (i) for user pages.</summary>
	public static string UserPagesFolderName { get; protected set; } = "up";

	#region Filename suffixes
	protected const string kInputFolderSuffix = "-i";
	protected const string kOutputFolderSuffix = "-o";
	protected const string kCacheFolderSuffix = "-c";
	#endregion
	#region Folder names
	private string basePath = default!;
	protected string cacheFolder = default!;
	protected string inputFolder = default!;
	protected string outputFolder = default!;
	#endregion

	public string BasePath
	{
		get => basePath;
		set
		{
			basePath = Path.Combine(Path.GetDirectoryName(value)!, Path.GetFileNameWithoutExtension(value));
			OnBasePathChange();
		}
	}

	protected virtual void OnBasePathChange()
	{
		cacheFolder = basePath + kCacheFolderSuffix;
		inputFolder = basePath + kInputFolderSuffix;
		outputFolder = basePath + kOutputFolderSuffix;
	}
	public string CacheFolder() => cacheFolder;
	public string GetInputFolderPath(string path)
	{
		if (Path.GetExtension(path).IsNullOrEmpty())
		{
			throw new IOException("No extension on path '" + path + '\'');
		}

		string folder = Path.GetDirectoryName(path)!;
		string filename = Path.GetFileNameWithoutExtension(path);
		return Path.Combine(folder, filename + kInputFolderSuffix);
	}
	public string InputFolder() => inputFolder;
	public string InputFolder(string subfolder)
	{
		return Path.Combine(inputFolder, subfolder);
	}
	public string InputFile(string filename)
	{
		return Path.Combine(inputFolder, filename);
	}
	public string InputFile(string subfolder, string filename)
	{
		return Path.Combine(inputFolder, subfolder, filename);
	}
	public string OutputFolder() => outputFolder;
	public string OutputFolder(string subfolder)
	{
		return Path.Combine(outputFolder, subfolder);
	}
	public string OutputFile(string filename)
	{
		return Path.Combine(outputFolder, filename);
	}
	public string OutputFile(string subfolder, string filename)
	{
		return Path.Combine(outputFolder, subfolder, filename);
	}
	public string RelativeUrl(string filepath)
	{
		string relative = GetRelativeUrl(OutputFolder(), filepath);
		if (string.IsNullOrEmpty(relative))
		{
			relative = GetRelativeUrl(InputFolder(), filepath);
		}

		return relative;
	}
	private static string GetRelativeUrl(string basePath, string path)
	{
		if (path.StartsWithIgnoreCase(basePath))
		{
			string tail = path[(basePath.Length + 1)..].Replace('\\', '/');
			return "../" + tail;
		}
		return string.Empty;
	}

	public string RelativePath(string filepath)
	{
		string relative = DirectoryUtility.TryGetRelativePath(OutputFolder(),filepath);
		if (string.IsNullOrEmpty(relative))
		{
			relative = DirectoryUtility.TryGetRelativePath(InputFolder(),filepath);
		}
		return relative;
	}
}
