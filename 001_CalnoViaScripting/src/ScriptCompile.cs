using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.Emit;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Metadata;
using System.Reflection.PortableExecutable;

namespace CalnoVia.Scripting;

/// <summary>
/// Compiles the user's C# scripts at run time into in-memory assemblies, against the framework's
/// assemblies and the ones added by file name from the program's folder.
/// </summary>
public sealed class ScriptCompile
{
    private static readonly string[] FrameworkAssemblies =
    [
        "mscorlib.dll", "System.dll", "System.Core.dll", "System.Data.dll", "System.Drawing.dll",
        "System.Xml.dll", "System.Xml.Linq.dll", "Microsoft.CSharp.dll", "netstandard.dll", "System.Runtime.dll",
    ];

    private readonly Dictionary<string, MetadataReference> _references = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Adds the assemblies of the framework the program runs on, from its runtime folder (and its facades).
    /// </summary>
    public void AddNetCoreAssemblies()
    {
        string runtimeFolder = Path.GetDirectoryName(typeof(object).Assembly.Location);

        foreach (string name in FrameworkAssemblies)
        {
            string path = new[] { runtimeFolder, Path.Combine(runtimeFolder, "Facades") }
                .Select(folder => Path.Combine(folder, name))
                .FirstOrDefault(File.Exists);

            if (path != null)
            {
                AddReference(path);
            }
        }
    }

    /// <summary>
    /// Adds assemblies given by full path or by file name in the program's folder, with the assemblies
    /// of that folder they reference.
    /// </summary>
    public void AddAssemblies(IEnumerable<string> assemblies)
    {
        foreach (string assembly in assemblies)
        {
            AddReferenceWithDependencies(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assembly));
        }
    }

    /// <summary>
    /// Compiles the prepared script of the reference and loads it; sets the reference's type to the
    /// script's class (<see cref="IScriptReference.ScriptClass"/>).
    /// </summary>
    /// <exception cref="Exception">The script has errors; the message lists them with the script's own line numbers.</exception>
    public void Compile(IScriptReference scriptReference, string script)
    {
        var tree = CSharpSyntaxTree.ParseText(script, new CSharpParseOptions(LanguageVersion.Latest));
        var compilation = CSharpCompilation.Create(
            "Script" + Guid.NewGuid().ToString("N"),
            [tree],
            _references.Values,
            new CSharpCompilationOptions(OutputKind.DynamicallyLinkedLibrary, optimizationLevel: OptimizationLevel.Release));

        using var stream = new MemoryStream();
        EmitResult result = compilation.Emit(stream);

        if (!result.Success)
        {
            var errors = result.Diagnostics
                .Where(d => d.Severity == DiagnosticSeverity.Error)
                .Select(d => FormatError(d, scriptReference.LineOffset));

            throw new Exception(string.Format("Error compiling script '{0}':{1}{2}", scriptReference.ScriptName, Environment.NewLine, string.Join(Environment.NewLine, errors)));
        }

        Assembly assembly = Assembly.Load(stream.ToArray());

        scriptReference.TheType = assembly.GetTypes().FirstOrDefault(t => t.Name == scriptReference.ScriptClass)
            ?? throw new Exception(string.Format("Script '{0}' has no class '{1}'", scriptReference.ScriptName, scriptReference.ScriptClass));
        scriptReference.IsCompiled = true;
    }

    private static string FormatError(Diagnostic diagnostic, int lineOffset)
    {
        var position = diagnostic.Location.GetLineSpan().StartLinePosition;

        return string.Format("Line {0}, column {1}: {2} {3}", position.Line - Math.Max(lineOffset, 0) + 1, position.Character + 1, diagnostic.Id, diagnostic.GetMessage());
    }

    private void AddReferenceWithDependencies(string path)
    {
        if (_references.ContainsKey(Path.GetFileNameWithoutExtension(path)))
        {
            return;
        }

        AddReference(path);

        using var peReader = new PEReader(File.OpenRead(path));
        var metadata = peReader.GetMetadataReader();
        string folder = Path.GetDirectoryName(path);

        foreach (var handle in metadata.AssemblyReferences)
        {
            string dependency = Path.Combine(folder, metadata.GetString(metadata.GetAssemblyReference(handle).Name) + ".dll");

            if (File.Exists(dependency))
            {
                AddReferenceWithDependencies(dependency);
            }
        }
    }

    private void AddReference(string path)
    {
        string name = Path.GetFileNameWithoutExtension(path);

        if (!_references.ContainsKey(name))
        {
            _references.Add(name, MetadataReference.CreateFromFile(path));
        }
    }
}
