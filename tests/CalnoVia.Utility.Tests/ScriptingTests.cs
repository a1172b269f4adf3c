/*
 * Script bodies are compiled by wrapping them in a class template that is written to a temporary
 * folder, and the results are checked three ways: the compiled type runs and emits HTML, a compile
 * error names the script and the line inside the script body, and mixed text-and-script content
 * splits into typed items. One lazily built compiler is shared by every test in the class.
 * CompileText rewrites the template on each call, builds a ScriptTextReference that prepares the
 * script with it, and passes the class-named source to the compiler.
 */
using System;
using System.IO;
using System.Linq;
using CalnoVia.Html;
using CalnoVia.Scripting;
using GedSite.ScriptLibrary;
using Xunit;

namespace CalnoVia.Utility.Tests
{
    public class ScriptingTests
    {
        /// <summary>
        /// The preparer fills %Script% with the script body, and CompileText fills %ClassName%, so
        /// each test compiles a class under its own name.
        /// </summary>
        private const string Template = "using GedSite.ScriptLibrary;\nusing CalnoVia.Html;\n\npublic class %ClassName% : IScriptText\n{\n\tpublic IScriptSite Site { get; set; }\n\tpublic IScriptPage Page { get; set; }\n\tpublic IHtmlBuilder Html { get; set; }\n\n\tpublic void EmitHtml()\n\t{\n%Script%\n\t}\n}\n";

        /// <summary>
        /// References are added once for the whole class: the .NET runtime assemblies plus the two
        /// named assemblies, which supply the Html builder and the GedSite.ScriptLibrary interfaces
        /// used in the template.
        /// </summary>
        private static readonly Lazy<ScriptCompile> Compiler = new(() =>
        {
            var compiler = new ScriptCompile();
            compiler.AddNetCoreAssemblies();
            compiler.AddAssemblies(["CalnoVia.Html.dll", "ScriptLibrary.dll"]);
            return compiler;
        });

        private static ScriptTextReference CompileText(string script, string className)
        {
            string folder = Path.Combine(Path.GetTempPath(), "scripting-tests");
            Directory.CreateDirectory(Path.Combine(folder, "Templates"));
            File.WriteAllText(Path.Combine(folder, "Templates", "text-template.cs"), Template);

            var reference = new ScriptTextReference(script, new PrepareWithTemplate(new FolderSet(folder), @"Templates/text-template.cs"), "test script") { ScriptClass = className };
            // GetScript returns the prepared text with the class-name placeholder still in it, so
            // the name is substituted here before compiling.
            Compiler.Value.Compile(reference, reference.GetScript().Replace("%ClassName%", className));
            return reference;
        }

        [Fact]
        public void TextScriptCompilesAgainstScriptLibraryAndRuns()
        {
            // 6 * 7 evaluates to 42 inside the script, so the builder ends up holding "<b>42</b>".
            var reference = CompileText("int n = 6 * 7;\nHtml.Append(\"<b>\").Append(n).Append(\"</b>\");", "ScriptClassRuns");

            var script = (IScriptText)Activator.CreateInstance(reference.TheType);
            script.Html = new HtmlBuilder();
            script.EmitHtml();

            Assert.True(reference.IsCompiled);
            Assert.Equal("<b>42</b>", script.Html.StringBuilder.ToString());
        }

        [Fact]
        public void CompileErrorNamesTheScriptAndItsOwnLine()
        {
            var ex = Assert.Throws<Exception>(() => CompileText("int n = 1;\nHtml.Append(m);", "ScriptClassFails"));

            Assert.Contains("'test script'", ex.Message);
            Assert.Contains("Line 2, column 13: CS0103", ex.Message);
        }

        [Fact]
        public void MixedContentSplitsTextAndScripts()
        {
            var items = new MixedContent("<p>\n<%= Site.GetValue(\"a\") %></p><% Html.Append(1); %>\n<%$ book.title %>", "layout").ToList();

            Assert.Equal(
                [(MixedContentItemType.Plain, "<p>\n"), (MixedContentItemType.EqtScript, "Site.GetValue(\"a\")"), (MixedContentItemType.Plain, "</p>"),
                    (MixedContentItemType.ExpressionScript, "Html.Append(1);"), (MixedContentItemType.Plain, "\n"), (MixedContentItemType.DirectScript, "book.title")],
                items.Select(i => (i.ItemType, i.ToString())));
            Assert.Equal("layout, line 3", items[5].Name);
            Assert.Throws<FormatException>(() => new MixedContent("a <% b", "layout"));
        }
    }
}
