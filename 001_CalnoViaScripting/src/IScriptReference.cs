/*
 * Supplies script text and holds per-script compile state: compiled flag, cached type, class name,
 * line offset and optional preparer.
 */
using System;

namespace CalnoVia.Scripting;

public interface IScriptReference
{
    bool IsCompiled { get; set; }
    Type? TheType { get; set; }
    int LineOffset { get; set; }
    string? ScriptClass { get; set; }
    string ScriptName { get; }
    IScriptPreparer? Preparer { get; }

    string GetScript();
}
