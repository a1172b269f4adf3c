/*
 * Produces person values from attributes and family counts. PersonAttributeCountHandler uses the
 * end of the variable code to pick a method that returns a child or partner count. That count
 * comes back either as a number or as a zero/one/many word. A numeric "Text" memo on the current
 * tag overrides the computed count. PersonAttributeHandler returns a named attribute, or hands the
 * variable to an ATTR-TEST handler when extra parameters follow the name.
 * PersonAttributeTestHandler answers true when one participant's attribute equals the given value,
 * ignoring case.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System;
using System.Collections.Generic;
using System.IO;

namespace GedSite.Variables {
  internal sealed class PersonAttributeCountHandler : PersonValueHandler {
    private readonly GetValueMethod _getValue;
    private readonly string _valueForMultiple;
    private readonly string _valueForOne;
    private readonly string _valueForZero;

    public PersonAttributeCountHandler(FormatterContext context, string parameters) :
      base(context, parameters) {
      // Empty defaults keep the word fields non-null for the numeric variants, which never read
      // them.
      _valueForZero = string.Empty;
      _valueForOne = string.Empty;
      _valueForMultiple = string.Empty;

      if (context.CurrentCode.EndsWithIgnoreCase("#children")) {
        _getValue = GetChildValueCount;
        return;
      }

      if (context.CurrentCode.EndsWithIgnoreCase("wcchildren")) {
        _getValue = GetChildWord;
        _valueForZero = dispatcher.GetStringsValue("strings-people.zero-children");
        _valueForOne = dispatcher.GetStringsValue("strings-people.one-child");
        _valueForMultiple = dispatcher.GetStringsValue("strings-people.multiple-children");

        return;
      }

      if (context.CurrentCode.EndsWithIgnoreCase("#partners")) {
        _getValue = GetPartnerValueCount;
        return;
      }

      if (context.CurrentCode.EndsWithIgnoreCase("wcpartners")) {
        _getValue = GetPartnerValue;
        _valueForZero = dispatcher.GetStringsValue("strings-people.zero-partners");
        _valueForOne = dispatcher.GetStringsValue("strings-people.one-partner");
        _valueForMultiple = dispatcher.GetStringsValue("strings-people.multiple-partners");
        return;
      }

      // Construction fails for any code that does not end in one of the four recognised suffixes.
      throw new InvalidDataException("Invalid or unexpected count parameter '" + context.CurrentCode + "'");
    }

    public override string GetPersonValue(FormatterContext context, Participant participant) {
      return _getValue.Invoke(context, participant);
    }

    private string GetChildWord(FormatterContext context, Participant participant) {
      int childCount = GetChildCount(context, participant);
      if (childCount == 0) {
        return _valueForZero;
      }
      if (childCount == 1) {
        return _valueForOne;
      }
      return _valueForMultiple;
    }

    private string GetChildValueCount(FormatterContext context, Participant participant) {
      return GetChildCount(context, participant).ToString();
    }

    private int GetChildCount(FormatterContext context, Participant participant) {
      int overrideCount = 0;
      // Example: if the current tag's "Text" memo is "4", this returns 4 without looking at
      // families. A memo that is not a number falls through to counting.
      if (context.AppContext is VariableContext varContext) {
        var countText = varContext.Tag?.Memo["Text"];
        if (!string.IsNullOrEmpty(countText)) { 
          if (Int32.TryParse(countText, out overrideCount)) {
            return overrideCount;
          }
        }
      }

      int count = 0;
      for (int i = 0; i < participant.Person.Families.Count; ++i) {
        Family family = participant.Person.Families[i];
        // if person is a child, don't count him
        if (family.Participants.Get(participant.Person).IsParent) {
          for (int j = 0; j < family.Participants.Count; ++j) {
            Participant otherParticipant = family.Participants[j];
            // Children the filter hides in the Ancestor area are not counted. A child present in
            // two of the person's families is counted once per family. Example: families with 2
            // and 1 visible children give 3.
            if (otherParticipant.IsChild && personFilter.ShowPersonByArea(otherParticipant.Person, PersonFilterArea.Ancestor)) {
              count++;
            }
          }
        }
      }

      return count;
    }

    private string GetPartnerValue(FormatterContext context, Participant participant) {
      int partnerCount = GetPartnerCount(context, participant);
      if (partnerCount == 0) {
        return _valueForZero;
      }
      if (partnerCount == 1) {
        return _valueForOne;
      }
      return _valueForMultiple;
    }

    private string GetPartnerValueCount(FormatterContext context, Participant participant) {
      return GetPartnerCount(context, participant).ToString();
    }

    private int GetPartnerCount(FormatterContext context, Participant participant) {
      int overrideCount = 0;
      if (context.AppContext is VariableContext varContext) {
        var countText = varContext.Tag?.Memo["Text"];
        if (!string.IsNullOrEmpty(countText)) {
          if (Int32.TryParse(countText, out overrideCount)) {
            return overrideCount;
          }
        }
      }

      int count = 0;
      for (int i = 0; i < participant.Person.Families.Count; ++i) {
        Family family = participant.Person.Families[i];
        // if person is the child, don't count him
        if (family.Participants.Get(participant.Person).IsParent) {
          // At most one spouse per family is counted, and only if the filter shows that spouse in
          // the Spouse area.
          Participant spouse = family.Participants.GetSpouseOf(participant.Person);
          if (spouse != null && personFilter.ShowPersonByArea(spouse.Person, PersonFilterArea.Spouse)) {
            count++;
          }
        }
      }

      return count;
    }

    private delegate string GetValueMethod(FormatterContext context, Participant participant);
  }

  internal sealed class PersonAttributeHandler : PersonValueHandler {
    private readonly string _attributeName;

    public PersonAttributeHandler(FormatterContext context, string parameters) :
      base(context, parameters) {
      var codeAndParameters = new CodeAndParameters(parameters);
      if (string.IsNullOrEmpty(codeAndParameters.Parameters)) {
        _attributeName = codeAndParameters.Code;
        return;
      }

      // The column is the part of the current code before '>', reused so that the test handler is
      // resolved under the same column.
      var column = context.CurrentCode.SplitAt('>').Item1;

      // Set the handler to an attribute test to enable for additonal parameter values that may follow the attribute name
      IVariableHandler dispatchHandler = context.VariableDispatcher.GetItemHandler(context, column + ">ATTR-TEST:" + parameters);
      Handler = dispatchHandler;
    }

    public override string GetPersonValue(FormatterContext context, Participant participant) {
      return participant.Person.Attributes[_attributeName];
    }
  }

  internal sealed class PersonAttributeTestHandler : PersonValueHandler {
    private readonly string _attributeName;
    private readonly string _valueToMatch;

    public PersonAttributeTestHandler(FormatterContext context, string parameters) :
      base(context, parameters) {
      var codeAndParameters = new CodeAndParameters(parameters);
      _attributeName = codeAndParameters.Code;
      _valueToMatch = codeAndParameters.Parameters;
    }

    /// <summary>
    /// A set of multiple participants never passes the attribute test.
    /// </summary>
    public override bool MultipleParticipants(FormatterContext context, List<Participant> participants) {
      return false;
    }

    public override bool OneParticipant(FormatterContext context, Participant participant) {
      // Compares the attribute against the value parsed from the parameters, ignoring case.
      return participant.Person.Attributes[_attributeName].EqualsIgnoreCase(_valueToMatch);
    }

    public override string GetPersonValue(FormatterContext context, Participant participant) {
      // never called because method above is overridden
      return string.Empty;
    }

  }
}
