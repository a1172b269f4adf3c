/*
 * Prepares a fresh output folder by deleting any existing one and recreating it with the fixed set
 * of subfolders for exhibits, exhibit pages, thumbnails, user images and scripts.
 */
using System;
using System.IO;
using System.Reflection;
using CalnoVia.Properties;
using CalnoVia.Utility;


namespace GedSite
{
	internal static class OutputFolderManager
	{
		public static bool MakeOutputFolders(PropertiesContext propertiesContext)
		{
			bool success = true;
			string folder = propertiesContext.Paths.OutputFolder();
			try
			{
				if (Directory.Exists(folder))
				{
					log.Info("Attempting to delete output folder '{0}'", folder);
					Directory.Delete(folder, true);
					// Waits for the recursive delete to finish before the folders are recreated
					// below.
					FileUtility.WaitForDeletion(folder, 5000);
				}
			}
			catch (Exception ex)
			{
				log.Error("Error deleting output folder: " + ex.Message);
				// A failed delete is only logged and reported through the false return. Creation
				// still runs, so files from the old folder may remain.
				success = false;
			}

			try
			{
				// Make sure folders are created for output pages
				log.Info("Creating output folder subfolders");
				Directory.CreateDirectory(folder);
				Directory.CreateDirectory(Path.Combine(folder, GedSitePaths.ExhibitFolderName));
				Directory.CreateDirectory(Path.Combine(folder, GedSitePaths.ExhibitPagesFolderName));
				Directory.CreateDirectory(Path.Combine(folder, GedSitePaths.ThumbFolderName));
				Directory.CreateDirectory(Path.Combine(folder, GedSitePaths.UserImagesFolderName));
				Directory.CreateDirectory(Path.Combine(folder, GedSitePaths.JavascriptFolderName));
			}
			catch (Exception ex)
			{
				// Unlike a failed delete, a failed creation stops the caller with an IOException.
				// Its message is the ui.error-folder-creation-failed name with the folder path
				// filled in.
				throw new IOException(string.Format(propertiesContext.GetName("ui.error-folder-creation-failed"), folder), ex);
			}

			return success;
		}


		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());
	}
}
