/*
 * Runs a configured external converter on the published EPUB. The constructor turns the named
 * placeholders in the argument template into composite format slots. ConvertBook fills those slots
 * from the book's path, checks that the input file and the tool path exist, and starts the tool
 * through an asynchronous task whose completion closes its progress window.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using GedSite;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace GedcomPublisher
{
	internal class ConverterTool
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		private readonly string _arguments;

		public ConverterTool(string name, string path, ExternalToolAccepts accepts, string arguments)
		{
			Name = name;
			ToolPath = path;
			Accepts = accepts;
			// {input-path} and {input-file} are wrapped in quotes so paths with spaces survive,
			// while the folder and name-only values are inserted bare; for example, "-i
			// {input-path}" becomes -i "{0}".
			arguments = arguments.Replace("{input-path}", "\"{0}\"");
			arguments = arguments.Replace("{input-file}", "\"{1}\"");
			arguments = arguments.Replace("{input-folder}", "{2}");
			arguments = arguments.Replace("{input-name-only}", "{3}");
			arguments = arguments.Replace("{gp-name-only}", "{4}");
			_arguments = arguments;
		}

		public string Name { get; }

		public string ToolPath { get; }

		public ExternalToolAccepts Accepts { get; }

		public void ConvertBook(Control owner, PropertiesContext propertiesContext)
		{
			// For example, a base path of C:\Books\Family gives C:\Books\Family.epub, or
			// C:\Books\Family-mobi.epub for a tool that accepts MOBI.
			string path = String.Format("{0}{1}.epub", ((propertiesContext.Paths as GedPubPaths).BasePath), ((this.Accepts == ExternalToolAccepts.MOBI) ? "-mobi" : String.Empty));

			if (!System.IO.File.Exists(path))
			{
				log.Error("File does not exist: '{0}'", path);
				return;
			}

			if (string.IsNullOrEmpty(ToolPath))
			{
				log.Error("Tool path is empty");
				return;
			}

			ProcessStartInfo startInfo = new ProcessStartInfo(ToolPath)
			{
				Arguments = string.Format(_arguments, path, System.IO.Path.GetFileName(path), DirectoryUtility.QualifyPath(System.IO.Path.GetDirectoryName(path)), System.IO.Path.GetFileNameWithoutExtension(path), System.IO.Path.GetFileNameWithoutExtension(propertiesContext.File.FilePath))
			};

			log.Info("Starting '{0}' with arguments '{1}'", ToolPath, startInfo.Arguments);

			var converter = new ConverterTaskAsync(owner, propertiesContext, this);
			converter.WorkCompleted += WorkCompleted;
			converter.Run(startInfo);
		}

		private void WorkCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			if (sender is ConverterTaskAsync converter)
			{
				FormProgress.ProgressDelayedClose(converter);
			}
		}
	}
}
