/*
 * Reads script text from a file on every GetScript call. When a preparer is set, it first rewrites
 * the first class declaration to use a %ClassName% placeholder, then passes the text through the
 * preparer. It then records which line of the prepared result starts with the source's first line,
 * so positions can be mapped back to the file. The compiled state depends on the file's last-write
 * time: reading IsCompiled checks the timestamp and clears the flag once the timestamp has
 * changed.
 */
using CalnoVia.Text;
using System;
using System.IO;
using System.Text.RegularExpressions;

namespace CalnoVia.Scripting;

public partial class ScriptFileReference(string filePath, IScriptPreparer preparer) : IScriptReference
{
    private bool isCompiled;

    public string FilePath { get; private set; } = filePath;

    public DateTime FileDateTime { get; private set; }

    public bool IsCompiled
    {
        // Reading this has side effects: it refreshes FileDateTime and can reset the stored flag.
        get => IsCompiledAndNotChanged();
        set => isCompiled = value;
    }

    public Type? TheType { get; set; }

    public int LineOffset { get; set; }

    public string? ScriptClass { get; set; }

    public string ScriptName => FilePath;

    public IScriptPreparer? Preparer { get; private set; } = preparer;

    public string GetScript()
    {
        string result;

        try
        {
            using (StreamReader sr = new(FilePath))
            {
                string script = sr.ReadToEnd();

                if (Preparer != null)
                {
                    script = ReplaceClassName(script);

                    result = Preparer.Prepare(script);

                    // The offset is found by matching the rewritten script's first line inside the
                    // prepared output.
                    LineOffset = result.LineThatStartsWith(script.GetFirstLine());
                }
                else
                    result = script;
            }
        }
        catch (Exception ex)
        {
            // Read, rewrite and prepare failures are all wrapped with the file path for context.
            throw new Exception(string.Format("Error reading script from '{0}'", FilePath), ex);
        }

        return result;
    }

    private static readonly Regex _reClassNameReplace = _reClassName();

    private static string ReplaceClassName(string script)
    {
        // If the placeholder already appears anywhere in the text, the text is left unchanged.
        if (script.IndexOf("%ClassName%") != -1)
        {
            return script;
        }

        // Only the first match is replaced, and any leading whitespace goes with it, e.g. "  class
        // Foo" becomes "class %ClassName%".
        return _reClassNameReplace.Replace(script, "class %ClassName%", 1);
    }

    private bool IsCompiledAndNotChanged()
    {
        if (UpdateFileDateTime())
        {
            isCompiled = false;
        }

        return isCompiled;
    }

    /// <summary>
    /// FileDateTime starts at its default value, so for an existing file the first check reports a
    /// change.
    /// </summary>
    private bool UpdateFileDateTime()
    {
        DateTime dtUpdated = File.GetLastWriteTime(FilePath);

        if (dtUpdated != FileDateTime)
        {
            FileDateTime = dtUpdated;

            return true;
        }

        return false;
    }

    /// <summary>
    /// Case-insensitive and anchored to each line start; it matches "class" followed by an
    /// identifier made of letters, digits or underscores.
    /// </summary>
    private static Regex _reClassName() => new(@"^\s*class\s+([a-z0-9_]*)\b", RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
}
