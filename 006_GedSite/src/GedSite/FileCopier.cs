using System;
using System.IO;
using System.Text;
using GedSite.Scripting;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace GedSite;

/// <summary>
/// Copies source files to the output folder.
/// </summary>
internal class FileCopier
{
	#region Fields (5) 

	private const FileAttributes attributesToRemove = FileAttributes.Hidden
										| FileAttributes.ReadOnly;

	private const FileAttributes attributesToSkip = FileAttributes.Hidden
										 | FileAttributes.System;
	private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod()!);
	private readonly PropertiesContext _pc;
	private EmitMixedContent? mixer;
	private readonly string outputFolderPath;

	#endregion Fields 

	#region Constructors (1) 

	/// <summary>
	/// Initializes a new instance of the <see cref="FileCopier"/> class.
	/// </summary>
	/// <param name="propertiesContext">The properties context.</param>
	public FileCopier(PropertiesContext propertiesContext)
	{
		_pc = propertiesContext;
		outputFolderPath = propertiesContext.Paths.OutputFolder();
	}

	#endregion Constructors 

	#region Methods (10) 

	/// <summary>
	/// Copies the input file into the specified output folder, using the original file name.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputFolderName">Name of the output folder.</param>
	/// <param name="overWrite">if set to <c>true</c> over-writes existing files.</param>
	/// <returns></returns>
	public bool Copy(string inputPath, string outputFolderName, bool overWrite)
	{
		string fileName = Path.GetFileName(inputPath); // strip source folder
		return Copy(inputPath, outputFolderName, fileName, overWrite);
	}

	/// <summary>
	/// Copies the input file into the specified output folder.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputFolderName">Name of the output folder.</param>
	/// <param name="outputFileName">Name of the output file.</param>
	/// <param name="overWrite">if set to <c>true</c> over-writes existing files.</param>
	/// <returns></returns>
	/// <exception cref="System.IO.FileNotFoundException"></exception>
	public bool Copy(string inputPath, string outputFolderName, string outputFileName, bool overWrite)
	{
		string destinationPath = Path.Combine(outputFolderPath, outputFolderName, outputFileName);
		if (!File.Exists(inputPath))
		{
			throw new FileNotFoundException($"File not found attempting to copy '{inputPath}'");
		}
		if (overWrite || !File.Exists(destinationPath))
		{
			DateTime creationTimeUtc = File.GetCreationTimeUtc(inputPath);
			FileAttributes attributes = File.GetAttributes(inputPath);
			if (!FileToSkip(attributes))
			{
				CopyTheFile(inputPath, destinationPath);
				FileUtility.RemoveAttributes(destinationPath, attributes, attributesToRemove);
				File.SetCreationTimeUtc(destinationPath, creationTimeUtc);
				log.Info("Copied '{0}' to '{1}'", new object[] { inputPath, destinationPath });
			}
			else
			{
				log.Info("File '{0}' skipped and not copied", new object[] { inputPath });
				return false;
			}
			return true;
		}
		else
		{
			log.Info("'{0}' already exists in '{1}'", new object[] { Path.GetFileName(inputPath), destinationPath });
			return false;
		}
	}

	/// <summary>
	/// Copies and returns path of the source file, using the original file name.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputFolderName">Name of the output folder.</param>
	/// <param name="overWrite">if set to <c>true</c> over-writes existing files.</param>
	/// <param name="skipCopy">if set to <c>true</c> -- determine path, but skip the copy operation.</param>
	/// <returns>Returns the URI to the copied file.</returns>
	public string CopyAndReturnRelativePath(string inputPath, string outputFolderName, bool overWrite, bool skipCopy)
	{
		string fileName = Path.GetFileName(inputPath);
		if (!skipCopy)
		{
			Copy(inputPath, outputFolderName, fileName, overWrite);
		}
		return $"../{outputFolderName}/{fileName}";
	}

	/// <summary>
	/// Copies and returns path of the source file, using the original file name.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputFolderName">Name of the output folder.</param>
	/// <param name="overWrite">if set to <c>true</c> over-writes existing files.</param>
	/// <returns>Returns the URI to the copied file.</returns>
	public string CopyAndReturnRelativePath(string inputPath, string outputFolderName, bool overWrite)
	{
		return CopyAndReturnRelativePath(inputPath, outputFolderName, overWrite, false);
	}

	/// <summary>
	/// Copies the file, operating on file type to determine the copy mechanism.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputPath">The output path.</param>
	private void CopyTheFile(string inputPath, string outputPath)
	{
		if (Path.GetExtension(inputPath).ToLower() == ".css")
		{
			CompileCss(inputPath, outputPath);
			return;
		}
		File.Copy(inputPath, outputPath, true);
	}

	/// <summary>
	/// Compiles the CSS.
	/// </summary>
	/// <param name="inputPath">The input path.</param>
	/// <param name="outputPath">The output path.</param>
	private void CompileCss(string inputPath, string outputPath)
	{
		if (mixer == null)
		{
			mixer = new EmitMixedContent(_pc);
		}
		var cssBuilder = new HtmlBuilder();
		string cssContent = File.ReadAllText(inputPath);
		mixer.EmitContent(cssBuilder, cssContent, inputPath);
		cssContent = new CssCompile().Compile(cssBuilder.ToString());
		File.WriteAllText(outputPath, cssContent, Encoding.UTF8);
	}

	/// <summary>
	/// Determines if a file should be skipped from copying.
	/// </summary>
	/// <param name="fileAttributes">The fileAttributes.</param>
	/// <returns></returns>
	private static bool FileToSkip(FileAttributes fileAttributes)
	{
		return ((fileAttributes & attributesToSkip) > 0);
	}

	#endregion Methods 
}
