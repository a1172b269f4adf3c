/*
 * Holds script text in memory and returns it either unchanged or passed through the preparer.
 * After preparation it records the line of the prepared result that starts with the original first
 * line. The compiled flag is a plain property, so the caller must set and clear it.
 */
using CalnoVia.Text;
using System;

namespace CalnoVia.Scripting;

public sealed class ScriptTextReference : IScriptReference
{
    public static readonly int KeyLength = 256;

    public bool IsCompiled { get; set; }

    public Type? TheType { get; set; }

    public int LineOffset { get; set; }

    public IScriptPreparer? Preparer { get; private set; }

    public string? ScriptClass { get; set; }

    public string ScriptName { get; private set; }

    private readonly string _script;

    public ScriptTextReference(string script, IScriptPreparer? preparer, string name)
    {
        _script = script;
        IsCompiled = false;
        Preparer = preparer;
        ScriptName = name;
    }

    public string GetScript()
    {
        string result;

        if (Preparer != null)
        {
            result = Preparer.Prepare(_script);

            // This is recomputed on every call, so the offset always matches the latest
            // preparation.
            LineOffset = result.LineThatStartsWith(_script.GetFirstLine());
        }
        else
        {
            result = _script;
        }

        return result;
    }
}
