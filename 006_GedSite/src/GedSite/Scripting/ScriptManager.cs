namespace GedSite.Scripting
{
    using System;
    using System.Collections.Generic;
    using GedSite.ScriptLibrary;
    using CalnoVia.Scripting;
    using CalnoVia.Utility;

    /// <summary>
    /// Manages the creation and use of scripts.
    /// </summary>
    public static class ScriptManager
    {
        private static readonly ScriptCompile _scriptCompiler;
        private static int ScriptCount;
        private static readonly Dictionary<string, IScriptReference> _scripts;

        /// <summary>
        /// The script context stack.
        /// </summary>
        private static readonly Stack<ScriptContext> _context;

        /// <summary>
        /// Initializes static members of the <see cref="ScriptManager"/> class.
        /// </summary>
        static ScriptManager()
        {
            _scripts = new Dictionary<string, IScriptReference>();
            _context = new Stack<ScriptContext>();
            _scriptCompiler = new ScriptCompile();
            _scriptCompiler.AddNetCoreAssemblies();
        }

        /// <summary>
        /// Gets the script context stack.
        /// </summary>
        /// <value>
        /// The script context stack.
        /// </value>
        public static Stack<ScriptContext> Context
        {
            get { return _context; }
        }

        public static void AddAssemblies(IEnumerable<string> assemblies)
        {
            _scriptCompiler.AddAssemblies(assemblies);
        }

        /// <summary>
        /// Applies the context.
        /// </summary>
        /// <param name="scriptText">The script text.</param>
        /// <param name="context">The context.</param>
        public static void ApplyContext(IScriptText scriptText, ScriptContext context = null)
        {
            if (context == null)
            {
                context = Context.Peek();
            }

            scriptText.Site = context.Site;
            scriptText.Page = context.Page;
            scriptText.Html = context.Html;
        }

        /// <summary>
        /// Applies the context.
        /// </summary>
        /// <param name="scriptMenu">The script menu.</param>
        /// <param name="context">The context.</param>
        public static void ApplyContext(IScriptMenu scriptMenu, ScriptContext context = null)
        {
            if (context == null)
            {
                context = Context.Peek();
            }

            scriptMenu.Site = context.Site;
            scriptMenu.Page = context.Page;
            scriptMenu.Html = context.Html;
        }

        /// <summary>
        /// Applies the context.
        /// </summary>
        /// <param name="scriptTheme">The script theme.</param>
        /// <param name="context">The context.</param>
        public static void ApplyContext(IScriptTheme scriptTheme, ScriptContext context = null)
        {
            if (context == null)
            {
                context = Context.Peek();
            }

            scriptTheme.Site = context.Site;
            scriptTheme.Css = context.Css;
        }

        /// <summary>
        /// Applies the context.
        /// </summary>
        /// <param name="scriptLayout">The script layout.</param>
        /// <param name="context">The context.</param>
        public static void ApplyContext(IScriptLayout scriptLayout, ScriptContext context = null)
        {
            if (context == null)
            {
                context = Context.Peek();
            }

            scriptLayout.Site = context.Site;
            scriptLayout.Css = context.Css;
        }

        /// <summary>
        /// Gets the format script from a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the format script.</returns>
        public static Format GetFormatScript(string filePath, IScriptPreparer preparer)
        {
            return GetScriptFileInstance(filePath, preparer) as Format;
        }

        /// <summary>
        /// Gets the layout script.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the script.</returns>
        public static IScriptLayout GetLayoutScript(string filePath, IScriptPreparer preparer)
        {
            return GetScriptFileInstance(filePath, preparer) as IScriptLayout;
        }

        /// <summary>
        /// Gets the theme script.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the script.</returns>
        public static IScriptTheme GetThemeScript(string filePath, IScriptPreparer preparer)
        {
            return GetScriptFileInstance(filePath, preparer) as IScriptTheme;
        }

        /// <summary>
        /// Gets the text script.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="preparer">The preparer.</param>
        /// <param name="name">The name.</param>
        /// <returns>An instance of the script.</returns>
        public static IScriptText GetTextScript(string script, IScriptPreparer preparer, string name)
        {
            return GetScriptTextInstance(script, preparer, name) as IScriptText;
        }

        /// <summary>
        /// Gets the text script from a file.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the script.</returns>
        public static IScriptText GetTextFileScript(string filePath, IScriptPreparer preparer)
        {
            return GetScriptFileInstance(filePath, preparer) as IScriptText;
        }

        /// <summary>
        /// Gets the menu script.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the script.</returns>
        public static IScriptMenu GetMenuScript(string filePath, IScriptPreparer preparer)
        {
            return GetScriptFileInstance(filePath, preparer) as IScriptMenu;
        }

        /// <summary>
        /// Gets the script file instance.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>An instance of the script file being returned.</returns>
        private static object GetScriptFileInstance(string path, IScriptPreparer preparer)
        {
            var sfr = GetScriptFileReference(path, preparer);
            if (!sfr.IsCompiled)
            {
                Compile(sfr);
            }

            return Activator.CreateInstance(sfr.TheType);
        }

        /// <summary>
        /// Gets the script file reference.
        /// </summary>
        /// <param name="path">The file path.</param>
        /// <param name="preparer">The preparer.</param>
        /// <returns>The script file reference.</returns>
        private static ScriptFileReference GetScriptFileReference(string path, IScriptPreparer preparer)
        {
            if (!_scripts.TryGetValue(path, out var scriptReference))
            {
                scriptReference = new ScriptFileReference(path, preparer);
                _scripts.Add(path, scriptReference);
            }

            return scriptReference as ScriptFileReference;
        }

        /// <summary>
        /// Gets the script text instance.
        /// </summary>
        /// <param name="path">The script text.</param>
        /// <param name="preparer">The preparer.</param>
        /// <param name="name">The name.</param>
        /// <returns>An instance of the script text being returned.</returns>
        private static object GetScriptTextInstance(string path, IScriptPreparer preparer, string name)
        {
            var sfr = GetScriptTextReference(path, preparer, name);
            if (!sfr.IsCompiled)
            {
                Compile(sfr);
            }

            return Activator.CreateInstance(sfr.TheType);
        }

        /// <summary>
        /// Gets the script text reference.
        /// </summary>
        /// <param name="script">The script.</param>
        /// <param name="preparer">The preparer.</param>
        /// <param name="name">The name.</param>
        /// <returns>The script text reference.</returns>
        private static ScriptTextReference GetScriptTextReference(string script, IScriptPreparer preparer, string name)
        {
            string key = preparer?.Prepare(script) ?? script;
            if (!_scripts.TryGetValue(key, out var scriptReference))
            {
                scriptReference = new ScriptTextReference(script, preparer, name);
                _scripts.Add(key, scriptReference);
            }

            return scriptReference as ScriptTextReference;
        }

        /// <summary>
        /// Compiles a script reference.
        /// </summary>
        /// <param name="scriptReference">The script reference.</param>
        private static void Compile(IScriptReference scriptReference)
        {
            string script = scriptReference.GetScript();

            scriptReference.ScriptClass = GetClassName();

            script = script.Replace("%ClassName%", scriptReference.ScriptClass);

            _scriptCompiler.Compile(scriptReference, script);
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns>A unique class name for the script.</returns>
        private static string GetClassName()
        {
            return string.Format("ScriptClass{0:D}", ScriptCount++);
        }
    }
}
