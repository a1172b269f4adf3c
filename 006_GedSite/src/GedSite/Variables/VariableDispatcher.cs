using System;
using System.Collections.Generic;
using System.Text;
using GedSite.Controls;
using CalnoVia.Properties;
using CalnoVia.RootsMagic;
using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;

namespace GedSite.Variables;

/// <summary>
/// Handles { } variable text codes supported by RootMagic an RootsMagic extensions
/// </summary>
internal sealed class VariableDispatcher : IVariableDispatcher, IVariableHandler
{
   private readonly Dictionary<string, Type> _handlers;
   private readonly Dictionary<string, INamedParts> _partsGroups;
   private readonly PropertyDefinitions _definitions;

   /// <summary>
   /// Create a new object
   /// </summary>
   /// <param name="outputContext">Output context</param>
   public VariableDispatcher(OutputContext outputContext)
   {
      _handlers = new Dictionary<string, Type>(System.StringComparer.OrdinalIgnoreCase);
      _partsGroups = new Dictionary<string, INamedParts>(System.StringComparer.OrdinalIgnoreCase);
      _definitions = outputContext.PropertiesContext.Definitions;
      AppContext = new VariableContext(outputContext);
   }

   /// <summary>
   /// Gets IHandler for variables
   /// </summary>
   public IVariableHandler Handler => this;

   /// <summary>
   /// Gets or sets a value indicating whether one variable can build an HTML prefix and another use it. 
   /// depreciated
   /// </summary>
   public bool IncludePrefix { get; set; }

   /// <summary>
   /// Gets a value indicating whether the HtmlPartsHandler is called for values not handles directly by  VariableDispatcher.
   /// Html Parts are strings seperated by bar characters, which the HtmlPartsHandler can output optionally replacing strings
   /// with language sensitive equivalents.
   /// </summary>
   public bool UsePartHandler { get; set; }

   /// <summary>
   /// Gets or sets an ITextHandler used to replace IDs with names in variable values
   /// </summary>
   public ITextHandler TextHandler { get; set; }

   /// <summary>
   /// Gets or sets an instance of VariableContext
   /// </summary>
   public object AppContext { get; private set; }

   public void SetAppContext(object obj)
   {
   }

   /// <summary>
   /// Gets an instance of VariableContext
   /// </summary>
   public VariableContext VariableContext => AppContext as VariableContext;

   /// <summary>
   /// Gets the number of registered handlers
   /// </summary>
   public int HandlerCount => _handlers.Count;

   public void RegisterTagSentenceHandlers(string caller)
   {
      RegisterHandler("A", typeof(PeopleHandlerAll)); // used in throw away list substitions
      RegisterPeopleIndexHandlers("A", typeof(PeopleHandlerAll));
      RegisterHandler("A>A", typeof(PersonAgeHandler)); // person age
      RegisterHandler("A>ATTR", typeof(PersonAttributeHandler)); // person vocation, residence
      RegisterHandler("A>ATTRIBUTE", typeof(PersonAttributeHandler));
      RegisterHandler("A>ATTR-TEST", typeof(PersonAttributeTestHandler));
      RegisterHandler("A>N", typeof(PersonNameHandler)); // person name
      RegisterHandler("A>NP", typeof(PersonNameHandler)); // person name possessive
      RegisterHandler("A>S", typeof(PersonSurnameHandler));// person surname
      RegisterHandler("A>RL", typeof(PersonRoleLabelHandler));// person label
      RegisterHandler("A>NRL", typeof(PersonNameAndRoleLabelHandler));// name and person label
      RegisterHandler("A>WRL", typeof(PersonRoleLabelHandler));// person witness label
      RegisterHandler("A>NWRL", typeof(PersonNameAndRoleLabelHandler));// name and person witness label
      RegisterHandler("A>NWM", typeof(PersonWitnessMemoHandler));// name and witness WM
      RegisterHandler("A>WM", typeof(PersonWitnessMemoHandler));// witness name WM
      RegisterHandler("A>RLORTL", typeof(PersonRoleLabelOrTagLabelHandler));// label or TL
      RegisterHandler("A>PI", typeof(PersonImageHandler));// person image
      RegisterHandler("A>PS", typeof(PersonSubjectPronounHandler)); // person subject
      RegisterHandler("A>PO", typeof(PersonObjectPronounHandler));// person object
      RegisterHandler("A>PP", typeof(PersonPossessivePronounHandler));// person possessive
      RegisterHandler("A>GENDER", typeof(PersonGenderHandler));
      RegisterHandler("A>GENDER>M", typeof(PersonGenderTestHandler));
      RegisterHandler("A>GENDER>F", typeof(PersonGenderTestHandler));
      RegisterHandler("A>GENDER>U", typeof(PersonGenderTestHandler));
      RegisterHandler("A>LIVING", typeof(PersonLivingHandler));
      RegisterHandler("A>LIVING>T", typeof(PersonLivingTestHandler));
      RegisterHandler("A>LIVING>F", typeof(PersonLivingTestHandler));
      RegisterHandler("A>DECEASED", typeof(PersonLivingHandler));
      RegisterHandler("A>DECEASED>T", typeof(PersonLivingTestHandler));
      RegisterHandler("A>DECEASED>F", typeof(PersonLivingTestHandler));
      RegisterHandler("A>NAMES", typeof(PersonNameListHandler));// person name from names table
      RegisterHandler("A>LED", typeof(PersonDateHandler));// person last edited date
      RegisterHandler("A>ID", typeof(PersonIdHandler));
      RegisterHandler("A>PB", typeof(PersonTagHandler));
      RegisterHandler("A>PD", typeof(PersonTagHandler));
      RegisterHandler("A>LSP", typeof(PersonLifespanHandler));// person name birth date DB death date
      RegisterHandler("A>PARENTS", typeof(PeopleHandlerParents));
      RegisterHandler("A>MOTHER", typeof(PeopleHandlerParents));
      RegisterHandler("A>FATHER", typeof(PeopleHandlerParents));
      RegisterHandler("A>CHILDREN", typeof(PeopleHandlerChildren));
      RegisterHandler("A>DAUGHTERS", typeof(PeopleHandlerChildren));
      RegisterHandler("A>SONS", typeof(PeopleHandlerChildren));
      RegisterHandler("A>WCCHILDREN", typeof(PersonAttributeCountHandler)); // count of qualifying children
      RegisterHandler("A>#CHILDREN", typeof(PersonAttributeCountHandler)); // count of qualifying children
      RegisterHandler("A>WCPARTNERS", typeof(PersonAttributeCountHandler));  // count of qualifying partners
      RegisterHandler("A>#PARTNERS", typeof(PersonAttributeCountHandler));  // count of qualifying partners
      RegisterHandler("A>#", typeof(PersonCountHandler));
      RegisterHandler("A>+", typeof(PersonCountHandler));
      RegisterHandler("A>-", typeof(PersonCountHandler));
      RegisterHandler("A>0", typeof(PersonCountHandler));
      for (int i = 1; i < 10; i++)
      {
         RegisterHandler("A>" + i.ToString(), typeof(PersonCountHandler));
         RegisterHandler("A>" + i.ToString() + "+", typeof(PersonCountHandler));
         RegisterHandler("A>" + i.ToString() + "-", typeof(PersonCountHandler));
      }

      RegisterHandler("AO", typeof(PeopleHandlerAll)); // used in throw away list substitions
      RegisterPeopleIndexHandlers("AO", typeof(PeopleHandlerAll));

      RegisterHandler("S", typeof(PeopleHandlerSubject));
      RegisterHandler("C", typeof(PeopleHandlerCurrent));
      RegisterHandler("CO", typeof(PeopleHandlerCurrent));
      RegisterHandler("R", typeof(PeopleHandlerRoleMembers));
      RegisterPeopleIndexHandlers("R", typeof(PeopleHandlerRoleMembers));
      RegisterHandler("RO", typeof(PeopleHandlerRoleMembers));
      RegisterPeopleIndexHandlers("RO", typeof(PeopleHandlerRoleMembers));
      RegisterHandler("P", typeof(PeopleHandlerPrincipals));
      RegisterPeopleIndexHandlers("P", typeof(PeopleHandlerPrincipals));
      RegisterHandler("PO", typeof(PeopleHandlerPrincipals));
      RegisterPeopleIndexHandlers("PO", typeof(PeopleHandlerPrincipals));
      RegisterHandler("W", typeof(PeopleHandlerNonPrincipals));
      RegisterPeopleIndexHandlers("W", typeof(PeopleHandlerNonPrincipals));
      RegisterHandler("WO", typeof(PeopleHandlerNonPrincipals));
      RegisterPeopleIndexHandlers("WO", typeof(PeopleHandlerNonPrincipals));
      RegisterHandler("T", typeof(TagHandlerCurrent));
      RegisterHandler("T>D", typeof(TagDateHandler)); // tag date
      RegisterHandler("D", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>Y", typeof(TagDateHandler)); // tag year
      RegisterHandler("Y", typeof(AliasHandlerTagYear));
      RegisterHandler("T>SD", typeof(TagDateHandler));// safe tag date
      RegisterHandler("T>L", typeof(TagPlaceHandler));// tag place
      RegisterHandler("L", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>M", typeof(TagMemoHandler));// tag memo
      RegisterHandler("M", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>WM", typeof(TagMemoHandler));// type witness memo
      RegisterHandler("WM", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>N", typeof(TagNameHandler));// tag name, families
      RegisterHandler("N", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>TN", typeof(TagLabelHandler));// tag name, families
      RegisterHandler("TN", typeof(AliasHandlerTagVariable));
      RegisterHandler("T>TL", typeof(TagLabelHandler));// tag label
      RegisterHandler("TL", typeof(AliasHandlerTagVariable));
   }

   public void RegisterOtherHandlers(string caller)
   {
      StandardHandlers.Register(this);

      RegisterHandler("ALINK", typeof(AnchorLinkHandler));
      RegisterHandler("CIT", typeof(CitationHandler));
      RegisterHandler("CITE", typeof(CitationHandler));
      RegisterHandler("CONTINUATION", typeof(ContinuationHandler));
      RegisterHandler("EXPR", typeof(StringTemplateHandler));
      RegisterHandler("FOOTNOTE", typeof(CitationHandler));
      RegisterHandler("LCIT", typeof(LinkedCitationHandler));
      RegisterHandler("PERSON", typeof(PersonLinkHandler)); // Link to person
      RegisterHandler("PERSONID", typeof(PersonIdTextCodeHandler));
      RegisterHandler("PERSON-IMAGE", typeof(PersonImageVariableHandler));
      RegisterHandler("PRIVATE", typeof(TrueFalseHandler)); // Not living
      RegisterHandler("SOURCE", typeof(SourceLinkHandler)); // Link to Source
      RegisterHandler("SUPPRESS", typeof(SuppressTagHandler)); // Suppress Tag
      RegisterHandler("TCASE", typeof(TitleCaseHandlerPush));
      RegisterHandler("TPOP", typeof(TransformPopHandler));
      RegisterHandler("stop", typeof(EndPunctuationHandler));
      RegisterHandler("PROP", typeof(PropertyHandler));
      RegisterHandler("PARA", typeof(AliasHandlerProperty));
      RegisterHandler("BR", typeof(AliasHandlerProperty));
      RegisterHandler("NL", typeof(HtmlBreakHandler));
      RegisterHandler("ANCHOR", typeof(AnchorHandler));
      RegisterHandler("INCLUDE", typeof(IncludeFileHandler));
      RegisterHandler("TRANSFORM", typeof(TransformHandler));
      RegisterHandler("VARIABLE", typeof(VariableTextCodeHandler));
   }

   /// <summary>
   /// Register a hander for a {} expression's code
   /// </summary>
   /// <param name="code">{} expression code</param>
   /// <param name="handlerType">Handler</param>
   public void RegisterHandler(string code, Type handlerType)
   {
      _handlers.Remove(code);
      _handlers.Add(code, handlerType);
   }

   /// <summary>
   /// Remove a handler
   /// </summary>
   public void UnregisterHandler(string code)
   {
      _handlers.Remove(code);
   }

   /// <summary>
   /// Register handlers for code followed by serveral digits, used to support individual indexing of a list of names
   /// </summary>
   /// <param name="code">code to register handlers for</param>
   /// <param name="handlerType">Handler</param>
   private void RegisterPeopleIndexHandlers(string code, Type handlerType)
   {
      for (var i = 1; i < 10; i++)
      {
         RegisterHandler(code + i.ToString(), handlerType);
      }
   }

   /// <summary>
   /// Get an instance of the handler for this { } instance
   /// </summary>
   /// <param name="context">formatter context</param>
   /// <param name="parameters">text code identifier and parameters</param>
   /// <returns>the handler to receive Emit or Text call</returns>
   public IVariableHandler GetItemHandler(FormatterContext context, string parameters)
   {
      var codeAndParamaters = new CodeAndParameters(parameters);
      if (_handlers.TryGetValue(codeAndParamaters.Code, out var handlerType))
      {
         context.CurrentCode = codeAndParamaters.Code;
         // Create an instance of the hander for use by the format engine
         var obj = Activator.CreateInstance(handlerType, context, codeAndParamaters.Parameters);
         if (obj is IVariableHandler vh)
         {
            return vh.Handler;
         }

         throw new ArgumentException("No handler for 'parameters'");
      }
      if (UsePartHandler)
      {
         var htmlParts = new HtmlPartsHandler(context, parameters);
         return htmlParts.Handler;
      }
      return this;
   }

   /// <summary>
   /// Get the string ignoring named parts and language
   /// </summary>
   public string GetStringsValue(string key)
   {
      return _definitions.GetDefaultValue(key);
   }

   /// <summary>
   /// Get the string with a specific part number
   /// </summary>
   /// <param name="key">string'sname</param>
   /// <param name="partNumber">0 = first, 1 = second, 2 = third, n = last</param>
   public string GetStringsValue(string key, int partNumber)
   {
      var values = GetStringsValue(key).Split("||", StringSplitOptions.None);
      if (partNumber >= 0 && values.Length > partNumber)
      {
         return values[partNumber];
      }
      return string.Empty;
   }

   /// <summary>
   /// Emit text withOutput a string
   /// </summary>
   /// <param name="context">Shared formatter context</param>
   /// <param name="parameters">text code variable name</param>
   /// <returns><c>true</c> on success</returns>
   public bool Emit(FormatterContext context, string parameters)
   {
      StringBuilder sb = context.StringBuilder;
      sb.Append('[');
      sb.Append(parameters);
      sb.Append(']');
      return true;
   }

   /// <summary>
   /// Get named list of person parts for UI
   /// </summary>
   /// <param name="group">people description group</param>
   /// <returns>List for named parts</returns>
   public INamedParts GetParts(string group)
   {
      if (_partsGroups.TryGetValue(group, out var parts))
      {
         return parts;
      }
      if (_partsGroups.TryGetValue("default", out parts))
      {
         return parts;
      }

      return null;
   }

   /// <summary>
   /// Set named list of person peaces for UI controls
   /// </summary>
   /// <param name="group">person peaces group</param>
   /// <param name="parts">list of person peaces</param>
   public void SetParts(string group, INamedParts parts)
   {
      _partsGroups.Remove(group);
      _partsGroups.Add(group, parts);
   }

   /// <summary>
   /// Construct an appropriate instance of switch for used by the dispatcher
   /// </summary>
   /// <param name="context">Output Context</param>
   /// <param name="emitter">a switch with operatorr and operands</param>
   /// <returns>The class with the appropriate tests.</returns>
   public ISwitchHandler GetSwitchHandler(FormatterContext context, EmitSwitchStart emitter)
   {
      ISwitchHandler retVal;

      switch (emitter.SwitchOperator)
      {
         case "RM%":
            retVal = new RootsMagicSwitchGender(this, context, emitter);
            break;
         case "RM@":
            retVal = new RootsMagicSwitchLiving(this, context, emitter);
            break;
         case "RM#":
            retVal = new RootsMagicSwitchPlural(this, context, emitter);
            break;
         case "RM!":
            retVal = new RootsMagicSwitchPrivate(this, context, emitter);
            break;
         case "RM?": // I don't know why there are two versions but RootsMagic seems to think they do the same thing.
         case "LFTIF":
            retVal = new RootsMagicSwitchValue(this, context, emitter);
            break;
         case "RTV":
            retVal = new RootsMagicSwitchValue(this, context, emitter);
            break;
         case "LFT\\":
            retVal = new LegacySwitchCoupleSingle(this, context, emitter);
            break;
         case "LFT:":
            retVal = new LegacySwitchGender(this, context, emitter);
            break;
         case "LFT::":
            retVal = new LegacySwitchLiving(this, context, emitter);
            break;
         case "LFT=":
            retVal = new LegacySwitchSingularPlural(this, context, emitter);
            break;
         default:
            throw new NotImplementedException("Switch operator '" + emitter.SwitchOperator + "'");
      }

      return retVal;
   }
}
