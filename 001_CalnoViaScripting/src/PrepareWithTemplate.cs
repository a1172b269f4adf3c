using CalnoVia.Utility;
using System.IO;

namespace CalnoVia.Scripting;

/// <summary>
/// Prepares a script by putting its code in the place of <c>%Script%</c> in a template file,
/// a C# source that holds the usings and, around the code, what the script needs to become a class
/// (named <c>%ClassName%</c>, replaced when the script is compiled).
/// </summary>
public sealed class PrepareWithTemplate(FolderSet folders, string templatePath) : IScriptPreparer
{
    private const string ScriptMarker = "%Script%";

    /// <summary>The template's text, read at the first Prepare (the script cache prepares each script it looks up).</summary>
    private string? _template;

    public string Prepare(string script)
    {
        _template ??= File.ReadAllText(folders.GetFilePath(templatePath) ?? throw new FileNotFoundException(string.Format("Script template '{0}' not found", templatePath), templatePath));

        return _template.Replace(ScriptMarker, script);
    }
}
