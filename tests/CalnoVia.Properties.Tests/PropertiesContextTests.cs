/*
 * Tests project property files and PropertiesContext against an "rt" folder beside the test
 * binaries, which holds the definitions, a new-project template and language files. Each test
 * instance gets its own random temp folder, removed in Dispose. The tests cover a save-and-load
 * round trip, refusing XML that is not a project, defaults from the definitions, language strings
 * replaced by values in the file, and which definitions copy is used when there are several
 * folders.
 */
using System;
using System.IO;
using System.Xml;
using CalnoVia.Properties;
using CalnoVia.Utility;
using Xunit;

namespace CalnoVia.Properties.Tests
{
    public sealed class PropertiesContextTests : IDisposable
    {
        private static readonly string _rt = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rt");
        /// <summary>
        /// xUnit makes a new instance for each test, so every test has its own temp folder.
        /// </summary>
        private readonly string _temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public PropertiesContextTests() => Directory.CreateDirectory(_temp);

        public void Dispose() => Directory.Delete(_temp, true);

        private static PropertiesContext NewContext(FolderSet folders)
        {
            // The two language codes are "en" and "en-us".
            return new PropertiesContext(folders, "properties.xml", new PropertyDefinitions(), "en", "en-us");
        }

        private static PropertyFile OpenTemplate(PropertiesContext pc)
        {
            var file = new PropertyFile(pc.Definitions);
            file.Load(pc.FolderSet.GetFilePath(Path.Combine("Templates", "new.gpfile")));
            // The template is set as pc.File, so lookups through the context read this file.
            pc.File = file;
            return file;
        }

        [Fact]
        public void SavedFileLoadsBackWithTheSameValues()
        {
            var pc = NewContext(new FolderSet(_rt));
            var file = OpenTemplate(pc);
            file.SetVersion();
            file.SetPropertyValue("main.site-title", "Smith & Jones <1850>\r\nsecond line");
            // A new list item is an element "p" whose k attribute gives its kind; item.enabled "0"
            // is stored on that item.
            var item = (XmlElement)file.GetValueElement("person-entry.pe-items").AppendChild(file.DocumentElement.OwnerDocument.CreateElement("p"));
            item.SetAttribute("k", "pe-item-summary");
            file.SetPropertyValue(item, "item.enabled", "0");
            // Changed is true after the edits and false again after SaveAs.
            Assert.True(file.Changed);

            string path = Path.Combine(_temp, "book.gpfile");
            file.SaveAs(path);
            var loaded = new PropertyFile(pc.Definitions);
            loaded.Load(path);

            Assert.False(file.Changed);
            // &, <, > and CRLF survive the round trip unchanged.
            Assert.Equal("Smith & Jones <1850>\r\nsecond line", loaded.GetValueString("main.site-title"));
            Assert.False(loaded.GetEnabled((XmlElement)loaded.GetValueElement("person-entry.pe-items").LastChild));
            // SetVersion stamps ProgramVersion.Version, and the stamp is read back.
            Assert.Equal(ProgramVersion.Version, loaded.Version);
        }

        [Fact]
        public void FileWhoseRootIsNotAProjectIsRefused()
        {
            string path = Path.Combine(_temp, "page.gpfile");
            const string page = "<html><body><p>Not a project</p></body></html>";
            File.WriteAllText(path, page);

            Assert.Throws<XmlException>(() => new PropertyFile(new PropertyDefinitions()).Load(path));
            // Refusing the file leaves it untouched on disk.
            Assert.Equal(page, File.ReadAllText(path));
        }

        [Fact]
        public void MissingKeyReadsAsTheDefinitionsDefault()
        {
            var pc = NewContext(new FolderSet(_rt));
            var file = OpenTemplate(pc);
            var item = (XmlElement)file.GetValueElement("person-entry.pe-items").AppendChild(file.DocumentElement.OwnerDocument.CreateElement("p"));

            // These keys are absent from the template, so the definitions' defaults are returned.
            Assert.Equal("all-references", file.GetValueString("names.name-links"));
            Assert.Equal(100, file.GetValueInt("page-sizes.people-per-page"));
            // An item with no item.enabled counts as enabled.
            Assert.True(file.GetEnabled(item));
            // A value kept in a <v> child, as older files have it, is read too.
            item.InnerXml = "<p k=\"item.title\"><v>Old</v></p>";
            Assert.Equal("Old", file.GetValueString(item, "item.title"));
        }

        [Fact]
        public void StringsValueIsTheLanguagesUnlessTheFileHasOne()
        {
            // Only properties.xml and en-us.xml are copied, and fr.xml is written, so the context
            // reads this private folder.
            string runtime = Path.Combine(_temp, "rt");
            Directory.CreateDirectory(Path.Combine(runtime, "Languages"));
            File.Copy(Path.Combine(_rt, "properties.xml"), Path.Combine(runtime, "properties.xml"));
            File.Copy(Path.Combine(_rt, "Languages", "en-us.xml"), Path.Combine(runtime, "Languages", "en-us.xml"));
            File.WriteAllText(Path.Combine(runtime, "Languages", "fr.xml"), "<strings lang=\"fr\"><p k=\"strings-age-text.year\" v=\"an||ans\"/><p k=\"strings-gender.m\" v=\"homme\"/></strings>");
            var pc = NewContext(new FolderSet(runtime));
            var file = pc.File = new PropertyFile(pc.Definitions);

            // "years" comes from en-us. The French value "an||ans" splits at "||": index 1 gives
            // "ans", and index 2, past the end, gives empty.
            Assert.Equal("years", pc.GetStringsValue("strings-age-text.year", 1));
            new PropertyStrings().ApplyStrings(pc, "fr");
            Assert.Equal("ans", pc.GetStringsValue("strings-age-text.year", 1));
            Assert.Equal(string.Empty, pc.GetStringsValue("strings-age-text.year", 2));
            file.SetPropertyValue("strings-gender.m", "mâle");
            // A value in the file replaces the language's value. Group "strings-gender" and key
            // "m" make the key "strings-gender.m".
            Assert.Equal("mâle", pc.GetStringsValue("strings-gender", "m"));
        }

        [Fact]
        public void UsersCopyOfTheDefinitionsComesFirst()
        {
            File.WriteAllText(Path.Combine(_temp, "properties.xml"), "<definitions><g k=\"names\"><p k=\"names.name-links\" d=\"first-reference\"/></g></definitions>");
            var folders = new FolderSet(_rt);
            // The temp folder is added with priority 0, so its properties.xml is found before the
            // one in rt.
            folders.AddFolder(_temp, 0);

            var pc = NewContext(folders);

            Assert.Equal("first-reference", pc.Definitions.GetDefaultValue("names.name-links"));
            // The user's copy takes the place of the whole definitions file: keys it lacks, such
            // as page-sizes, are absent.
            Assert.False(pc.Definitions.TryGetValue("page-sizes.people-per-page", out _));
        }
    }
}
