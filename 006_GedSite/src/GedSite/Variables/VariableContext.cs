using System.Collections.Generic;
using GedSite.Help;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// object used to share context with handlers
/// </summary>
internal class VariableContext : IUsedParts, ISubject, ITag
{
   /// <summary>
   /// Create a new object
   /// </summary>
   /// <param name="outputContext">shared output context</param>
   public VariableContext(OutputContext outputContext)
   {
      OutputContext = outputContext;
      PropertiesContext = outputContext.PropertiesContext;
      _language = PropertiesContext.File?.GetValueString("language.site-language");
      if (_language.IsNullOrEmpty())
      {
         _language = "en-us";
      }
      GetIndefiniteArticle = IndefiniteArticle.GetHandler(Language);
      PronounRule = GetPronounRule();
   }

   /// <summary>
   /// Gets the person the output is about
   /// </summary>
   public Person Subject => OutputContext.Subject;

   /// <summary>
   /// Gets or sets the current Tag, could be a tag record, marriage record, data event.
   /// </summary>
   public Tag Tag
   {
      get => _tag;
      set
      {
         _tag = value;
         TagSuppressed = false;
         ResetUsedParts();
      }
   }

   /// <summary>
   /// Gets or sets a value indicating whether the current tag is suppressed and should not be output.
   /// </summary>
   public bool TagSuppressed { get; set; }

   /// <summary>
   /// Gets the language for output
   /// </summary>
   public string Language => _language;

   /// <summary>
   /// Gets the <see cref="OutputContext"/>
   /// </summary>
   public OutputContext OutputContext { get; private set; }

   /// <summary>
   /// Gets the  <see cref="PropertiesContext"/>.
   /// </summary>
   public PropertiesContext PropertiesContext { get; private set; }

   /// <summary>
   /// Gets a value indicating whether the output is XHtml. Needed for image and anchors.
   /// </summary>
   public bool IsXHtml => OutputContext.IsXHtml;

   /// <summary>
   /// Gets the line break tag for the selected DocType 
   /// </summary>
   public string BreakTag => OutputContext.BreakTag;

   public void MarkPartUsed(string partName, bool used = true)
   {
      usedParts ??= new Dictionary<string, bool>(System.StringComparer.OrdinalIgnoreCase);

      if (used)
      {
         if (usedParts.ContainsKey(partName))
         {
            return;
         }

         usedParts.Add(partName, true);
      }
      else
      {
         usedParts.Remove(partName);
      }
   }

   public bool PartUsed(string partName)
   {
      return usedParts != null && usedParts.ContainsKey(partName);
   }

   public void ResetUsedParts()
   {
      usedParts = null;
   }

   /// <summary>
   /// Gets or sets the last person who was named, used for pronoun substitution rule <c>LastNamed</c>
   /// </summary>
   public Person LastNamed { get; set; }

   /// <summary>
   /// Gets or sets a rule to determine when pronoun substitutions are used
   /// </summary>
   public IPronounRule PronounRule { get; set; }


   /// <summary>
   /// Gets the function used to determine if people names begin with a vowel.
   /// </summary>
   public IndefiniteArticleHandler GetIndefiniteArticle { get; private set; }

   private Tag _tag;
   private Dictionary<string, bool> usedParts;
   private readonly string _language;

   /// <summary>
   /// Gets or sets the current depth of nested html tags being output.
   /// </summary>
   public int HtmlDepth { get; set; }

   /// <summary>
   /// Gets a value indicating whether the current output is a continuation of earlier output
   /// </summary>
   public bool IsContinued { get; internal set; }

   /// <summary>
   /// Gets the pronoun rule to use
   /// </summary>
   private IPronounRule GetPronounRule()
   {
      var rule = PropertiesContext.File.GetValueString("names.pronoun-substitution")!;

      return rule switch
      {
         "never" => new PronounRuleNever(),
         "last-person-same" => new PronounRuleSamePerson(),
         "last-gender-same" => new PronounRuleSameGender(),
         "always-except-first" => new PronounRuleAlwaysExceptFirst(),
         "always" => new PronounRuleAlways(),
         _ => new PronounRuleNever(),
      };
   }
}
