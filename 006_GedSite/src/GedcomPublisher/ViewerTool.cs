/*
 * Wraps a ConverterTool to keep an external viewer's name, path, accepted format and argument
 * template, then launches the viewer on the book's ePub. OpenViewer builds the ePub path from the
 * book's base path and adds "-mobi" when the tool accepts MOBI. It logs an error and returns if
 * that file or the tool path is missing, otherwise it fills the argument placeholders and starts
 * the process directly, without the shell.
 */
using System;
using System.Diagnostics;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	/// <summary>
	/// An external program that opens the book (the ePub, or the ePub made for MOBI conversion),
	/// as listed in tools.xml; its arguments take the same {input-…} placeholders as a converter's.
	/// </summary>
	internal class ViewerTool
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		private readonly ConverterTool _tool;
		private readonly string _arguments;

		public ViewerTool(string name, string path, ExternalToolAccepts accepts, string arguments)
		{
			_tool = new ConverterTool(name, path, accepts, arguments);
			_arguments = arguments;
		}

		public string Name => _tool.Name;

		public string ToolPath => _tool.ToolPath;

		public void OpenViewer(PropertiesContext propertiesContext)
		{
			// With BasePath "C:\Out\book" and a MOBI viewer, the path is "C:\Out\book-mobi.epub";
			// for any other tool it is "C:\Out\book.epub".
			string path = String.Format("{0}{1}.epub", ((propertiesContext.Paths as GedPubPaths).BasePath), ((_tool.Accepts == ExternalToolAccepts.MOBI) ? "-mobi" : String.Empty));
			if (!System.IO.File.Exists(path) || string.IsNullOrEmpty(ToolPath))
			{
				log.Error("Cannot open '{0}' with '{1}'", path, ToolPath);
				return;
			}

			// {input-path} and {input-file} are wrapped in quotes here, while the folder and the
			// two name-only values are inserted as given.
			string arguments = _arguments
				.Replace("{input-path}", "\"" + path + "\"")
				.Replace("{input-file}", "\"" + System.IO.Path.GetFileName(path) + "\"")
				.Replace("{input-folder}", DirectoryUtility.QualifyPath(System.IO.Path.GetDirectoryName(path)))
				.Replace("{input-name-only}", System.IO.Path.GetFileNameWithoutExtension(path))
				.Replace("{gp-name-only}", System.IO.Path.GetFileNameWithoutExtension(propertiesContext.File.FilePath));
			log.Info("Starting '{0}' with arguments '{1}'", ToolPath, arguments);
			Process.Start(new ProcessStartInfo(ToolPath, arguments) { UseShellExecute = false });
		}
	}
}
