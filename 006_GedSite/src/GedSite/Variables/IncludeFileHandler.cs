/*
 * Inserts the text of a file into the page. The constructor does all the work once: it removes
 * escapes from the parameter and drops an optional NC: prefix (in any case) that turns off code
 * resolution. It then maps the rest to an input file path through the output context, reads the
 * file and, unless NC: was given, runs the text through ResolveTextCodes. Emit only appends that
 * cached text, returning false when nothing was read.
 */
using System.IO;
using System.Reflection;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System;

namespace GedSite.Variables
{
    /// <summary>
    /// Variable handler which includes the contents of a file.
    /// </summary>
    internal sealed class IncludeFileHandler : IVariableHandler
    {
        static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        /// <summary>
        /// Example: NC:footer.txt reads footer.txt and emits its text with codes left as written.
        /// </summary>
        const string kNoCodesParameter = "NC:";

        readonly string _value;
        bool _includePrefix;

        /// <summary>
        /// Initializes a new instance of the <see cref="IncludeFileHandler"/> class.
        /// </summary>
        /// <param name="context">The formatter context.</param>
        /// <param name="parameters">The parameters.</param>
        public IncludeFileHandler(FormatterContext context, string parameters)
        {
            Handler = this;
            // Stays empty when the context is not a VariableContext, the file does not exist, or
            // reading or resolving throws; only exceptions are logged, and a missing file is
            // silent.
            _value = string.Empty;

            bool resolveCodes = true;

            var variableContext = context.AppContext as VariableContext;
            if (variableContext != null)
            {
                // Escapes are removed before the prefix test, so the NC: check sees the unescaped
                // path.
                var path = parameters.RemoveEscapes(0);
                if (path.StartsWithIgnoreCase(kNoCodesParameter))
                {
                    resolveCodes = false;
                    path = path[kNoCodesParameter.Length..];
                }

                path = variableContext.OutputContext.GetInputFilePath(path);
                try
                {
                    if (File.Exists(path))
                    {
                        _value = File.ReadAllText(path);
                        if (resolveCodes)
                        {
                            _value = variableContext
                                .OutputContext
                                .ResolveTextCodes(_value);
                        }
                    }
                }
                catch (Exception ex)
                {
                    _value = string.Empty;
                    log.Error("Error reading include file " + path + ": " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Gets the ready-to-use IVariableHandler interface.
        /// Ordinarily this is simply a reference to this instance,
        /// but the handler may chose to return a proxy.</summary>
        public IVariableHandler Handler { get; }

        /// <summary>
        /// Gets or sets a value indicating whether the result from emitting
        /// this variable should include the prefix text.
        /// </summary>
        public bool IncludePrefix
        {
            get => _includePrefix;
            set => _includePrefix = value;
        }

        /// <summary>
        /// Method which processes the variable and emits text.
        /// </summary>
        /// <param name="context">The current formatting context.</param>
        /// <param name="parameters">The parameters for this variable.</param>
        /// <returns>false if no value available to format, otherwise true.</returns>
        public bool Emit(FormatterContext context, string parameters)
        {
            // Checks for both null and empty, so a file that exists but is empty emits nothing and
            // reports no value.
            if (!_value.IsNullOrEmpty())
            {
                context.StringBuilder.Append(_value);
                return true;
            }

            return false;
        }
    }
}
