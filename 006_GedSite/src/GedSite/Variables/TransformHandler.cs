/*
 * The constructor does all the work. It splits the parameters into an XSLT file and an input file,
 * resolves both as input paths, and runs XmlTransform. If the result contains a text code, it is
 * run through GedSite text code replacement. Emit only appends the cached result. Nothing happens
 * unless AppContext is a VariableContext.
 */
using System;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Xml;

namespace GedSite.Variables;

internal sealed class TransformHandler : IVariableHandler
{
   private readonly string _value;

   public TransformHandler(FormatterContext context, string parameters)
   {
      Handler = this;
      _value = string.Empty;
      if (context.AppContext is VariableContext varContext)
      {
         // For example "page.xslt;data.xml" gives Item1 "page.xslt" and Item2 "data.xml"; a
         // backslash escapes a semicolon inside a name.
         var split = parameters.SplitAt(';', '\\');
         var xsltFile = split.Item1;
         var infile = split.Item2;

         if (xsltFile.IsNullOrEmpty() || infile.IsNullOrEmpty())
         {
            log.Error($"Incorrect parameters to Transform Text Code");
            return;
         }

         try
         {
            XmlTransform transform = new();

            // pull out file names
            xsltFile = (xsltFile.RemoveEscapes()).Replace('/', '\\');
            xsltFile = varContext.OutputContext.GetInputFilePath(xsltFile);
            infile = (infile.RemoveEscapes()).Replace('/', '\\');
            infile = varContext.OutputContext.GetInputFilePath(infile);
            _value = transform.Transform(xsltFile, infile);

            // A '[' is used as a quick test for remaining text codes before the costlier
            // replacement pass.
            if (_value.IndexOf('[') != -1)
            {
               // replace any other text codes inside the transformed xml
               var textReplacer = new GedSiteTextCodes(varContext.OutputContext);
               _value = textReplacer.Replace(_value, true);

            }
         }
         catch (Exception ex)
         {
            log.Error($"Error transforming {xsltFile} with {infile}: {ex.Message}");
         }
      }
   }

   public IVariableHandler Handler
   {
      get;
   }

   public bool IncludePrefix { get; set; }

   public bool Emit(FormatterContext context, string parameters)
   {
      // An empty result, from bad parameters or a failed transform, makes Emit report that nothing
      // was written.
      if (!_value.IsNullOrEmpty())
      {
         context.StringBuilder.Append(_value);
         return true;
      }
      return false;
   }

   private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());
}
