/*
 * Copies the user's input folder into the output site. It first copies every subfolder tree except
 * folders named "include", keeping their relative paths, and then copies the top-level files,
 * sending each one to the styles folder or the user pages folder by its extension. DoWork runs on
 * a BackgroundWorker, reports progress once at 0%, and lets any exception propagate to the worker.
 */
namespace GedSite;

using System.Reflection;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;

/// <summary>
/// Copy content that the user created or generated into the site folder
/// </summary>
internal sealed class UserContentCopierAsync
{
	private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	private readonly FileCopier fileCopier;
	private readonly string inputFolderPath;
	private readonly string outputFolderPath;

	public UserContentCopierAsync(PropertiesContext propertiesContext)
	{
		fileCopier = new FileCopier(propertiesContext);
		inputFolderPath = propertiesContext.Paths.InputFolder();
		outputFolderPath = propertiesContext.Paths.OutputFolder();
	}

	/// <summary>
	/// Do worker method 
	/// </summary>
	/// <param name="worker">Background worker object</param>
	/// <param name="e">Background parameter</param>
	/// <remarks>
	/// Will report progress at 0%
	/// </remarks>
	internal void DoWork(System.ComponentModel.BackgroundWorker worker, System.ComponentModel.DoWorkEventArgs e)
	{
		// BackgroundWorker.ReportProgress throws InvalidOperationException unless the worker has
		// WorkerReportsProgress enabled.
		worker.ReportProgress(0);
		CopySubFolders();
		CopyInputFolderFiles();
	}

	private void CopyInputFolderFiles()
	{
		UserContentCopierAsync.log.Info("Copying input folder files");
		DirectoryInfo directory = new DirectoryInfo(inputFolderPath);

		foreach (FileInfo file in directory.GetFiles())
		{
			// Only files in the input root are sorted by extension; files in subfolders keep their
			// folder names.
			fileCopier.Copy(file.FullName, GetFolder(file.Extension), true);
		}
	}

	private void CopySubFolders()
	{
		// The root call copies no files itself (copyFiles is false). It only ensures the output
		// root exists and recurses into subfolders, leaving root files to CopyInputFolderFiles.
		FolderCopy(inputFolderPath, String.Empty, false, true);
	}

	private void FolderCopy(string inputFolder, string outputFolderName, bool copyFiles, bool copySubFolders)
	{
		// An empty outputFolderName gives the output root itself.
		string outputFolder = Path.Combine(outputFolderPath, outputFolderName);
		UserContentCopierAsync.log.Info("Copying '{0}' to '{1}'", inputFolder, outputFolder);

		if (!Directory.Exists(outputFolder))
		{
			// CreateDirectory also creates any missing parent folders.
			Directory.CreateDirectory(outputFolder);
		}

		DirectoryInfo directory = new DirectoryInfo(inputFolder);

		if (copyFiles)
		{
			foreach (FileInfo file in directory.GetFiles())
			{
				fileCopier.Copy(file.FullName, outputFolderName, true);
			}
		}

		if (copySubFolders)
		{
			foreach (DirectoryInfo subDirecotry in directory.GetDirectories())
			{
				// The case-insensitive "include" check runs at every depth, and skipping a folder
				// skips its whole subtree.
				if (!subDirecotry.Name.EqualsIgnoreCase("include"))
				{
					// For example, input\images\family is copied to the output folder named
					// images\family.
					FolderCopy(subDirecotry.FullName, Path.Combine(outputFolderName, subDirecotry.Name), true, true);
				}
			}
		}
	}

	/// <summary>
	/// Determines where this file should go.
	/// </summary>
	/// <param name="extension">File extension.</param>
	/// <returns>Which default folder this file belongs in.</returns>
	private static string GetFolder(string extension)
	{
		string fileExtension = extension.ToLower();
		// The extension starts with a dot, so ".CSS" becomes "css". A file with no extension gives
		// an empty string and goes to the user pages folder.
		fileExtension = fileExtension.Length > 0 ? fileExtension.Substring(1, fileExtension.Length - 1) : fileExtension;
		string folder;
		// Only css and lcss files go to the styles folder.
		if (fileExtension == "css" || fileExtension == "lcss")
		{
			folder = GedSitePaths.StylesFolderName;
		}
		else
		{
			folder = GedSitePaths.UserPagesFolderName;
		}
		return folder;
	}
}
