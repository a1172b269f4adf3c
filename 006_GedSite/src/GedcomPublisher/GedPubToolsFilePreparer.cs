/*
 * Finds the per-user tools settings file and makes sure it exists before it is used. The path is
 * built from the roaming application-data folder, a subfolder named after the application, and
 * tools.xml. On first use the folder is created and the template from the install folder is copied
 * in; an existing user file is never replaced. GetFile returns that path and records it as
 * OriginalFilePath, while GetSystemFilePath points at the copy that sits beside the program
 * instead.
 */
namespace GedcomPublisher
{
    using System;
    using System.IO;
    using CalnoVia.Properties;
    using CalnoVia.Utility;

    internal class GedPubToolsFilePreparer : ExternalPropertyFilePreparer
    {
        public const string kToolsFileName = "tools.xml";
        private const string kToolsFileTemplate = "tools-template.xml";

        public GedPubToolsFilePreparer(PropertiesContext propertiesContext, string language)
            : base(propertiesContext, language)
        {
        }

        /// <summary>
        /// Scope is not consulted, so every scope gets the same per-user file.
        /// </summary>
        public override string GetFile(ExternalPropertyFileScope scope)
        {
            var xmlFilePath = GetFilePathAndInitialize();
            this.OriginalFilePath = xmlFilePath;
            return xmlFilePath;
        }

        public static string GetFilePathAndInitialize()
        {
            var userFilePath = GetUserFilePath();
            var folderPath = Path.GetDirectoryName(userFilePath);
            var templatePath = Path.Combine(ApplicationInformation.RtPath.BaseDirectory, kToolsFileTemplate);

            // CreateDirectory returns quietly when the folder already exists, so it can run on
            // every call. It must come before the copy, because File.Copy throws when the target
            // folder is missing.
            Directory.CreateDirectory(folderPath);
            if (!File.Exists(userFilePath))
            {
                File.Copy(templatePath, userFilePath, true);
            }

            return userFilePath;
        }
        
        public static string GetUserFilePath()
        {
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationInformation.ApplicationName), kToolsFileName);
        }

        public static string GetSystemFilePath()
        {
            return Path.Combine(ApplicationInformation.RtPath.BaseDirectory, kToolsFileName);
        }
    }
}
