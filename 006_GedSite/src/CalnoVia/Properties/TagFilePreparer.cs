using System.IO;

namespace CalnoVia.Properties
{
    /// <summary>
    /// The tag types and their sentences of a language: Languages\&lt;language&gt;-tag-types.xml of the
    /// program, then the same file in the user's Languages folder and in the data file's folder.
    /// </summary>
    public class TagFilePreparer : ExternalPropertyFilePreparer
    {
        private readonly string _folder;
        private readonly string _dataFolder;

        public TagFilePreparer(PropertiesContext propertiesContext, string language, string folder, string dataFolder)
            : base(propertiesContext, language)
        {
            _folder = folder;
            _dataFolder = dataFolder;
        }

        protected override string SystemFilePath => Path.Combine(_folder, FileName);

        protected override string GlobalFilePath => GetUserLanguagesFile(FileName);

        protected override string LocalFilePath => string.IsNullOrEmpty(_dataFolder) ? null : Path.Combine(_dataFolder, FileName);

        private string FileName => Language + "-tag-types.xml";
    }
}
