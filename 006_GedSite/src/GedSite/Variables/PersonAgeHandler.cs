/*
 * Formats a participant's age as text, with the method of working out the age and the way it is
 * wrapped both chosen at construction. The constructor reads colon-separated options that pick one
 * IAgeCalculator strategy and set the prefix and range flags. GetPersonValue either formats the
 * participant's recorded age text or asks the strategy for a years difference. An inexact
 * difference gets the approximate marker, and the result then goes through AddPrefix. The nested
 * strategies read the handler's shared _notComputable, _today and _suppressOutOfRange fields
 * through the handler argument.
 */
using System;
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;

// This file contains a single class

namespace GedSite.Variables {
  internal sealed class PersonAgeHandler : PersonValueHandler {
    private const string kParameterAt = "AT";
    private const string kParameterCommas = "COMMAS";
    private const string kParameterConditionalPrefix = "CP";
    private const string kParameterNoPrefix = "NP";
    private const string kParameterSuppressOutOfRange = "SOR";
    private const string kParameterCalcAtDeath = "AD";
    private const string kParameterCalcLiving = "L";
    private const string kParameterCalcLivingOrAtDeath = "LAD";
    private const string kParameterCalcNowOrAtDeath = "NAD";
    private const string kParameterCalcText = "TEXT";
    private const string kParameterCalcTextOrComputed = "TORC";

    private readonly IAgeCalculator _ageCalculator;
    private readonly string _ageFormat;
    private readonly string _approximate;
    private readonly bool _conditionalPrefix;
    /// <summary>
    /// This is the shared "no age" result that a strategy returns when it cannot derive an age, and
    /// GetPersonValue turns it into an empty string.
    /// </summary>
    private readonly GenDateRange.YearsDifference _notComputable;
    private readonly bool _suppressOutOfRange;
    /// <summary>
    /// Today's date is captured once at construction, so every "now" age this handler produces uses
    /// the same date.
    /// </summary>
    private readonly GenDateRange _today;
    private readonly bool _useAgeFormat;
    private readonly bool _useText;

    private AgeTextFormatter _ageTextFormatter;

    public PersonAgeHandler(FormatterContext context, string parameters) :
      base(context, parameters) {

      OutputContext outputContext = variableContext.OutputContext;

      _notComputable = new GenDateRange.YearsDifference(false, 0, false);
      _today = new GenDateRange(DateTime.Today);
      _approximate = dispatcher.GetStringsValue("strings-age.age-approximate-marker");

      // Options are applied left to right, so a later option overwrites an earlier one. For
      // example, "AD:L" uses AgeLiving, and "AT:COMMAS" uses the commas format. Unrecognised items
      // are ignored.
      string[] items = parameters.Split(':');
      foreach (var item in items) {
        switch (item.ToUpper()) {
          case kParameterAt:
            _ageFormat = dispatcher.GetStringsValue("strings-age.age-at-format");
            _useAgeFormat = true;
            break;

          case kParameterCommas:
            _ageFormat = dispatcher.GetStringsValue("strings-age.age-commas-format");
            _useAgeFormat = true;
            break;

          // NP turns off both prefix modes, so AddPrefix returns the bare age unless a later
          // option sets them again.
          case kParameterNoPrefix:
            _conditionalPrefix = false;
            _useAgeFormat = false;
            break;

          case kParameterConditionalPrefix:
            // With prefix, but let the conditional show or hide the prefix depending on the obituary/memorial-page controls 
            _conditionalPrefix = true;
            _ageFormat = dispatcher.GetStringsValue("strings-age.age-at-format");
            _useAgeFormat = true;
            break;

          case kParameterSuppressOutOfRange:
            _suppressOutOfRange = true;
            break;

          case kParameterCalcAtDeath:
            _ageCalculator = new AgeAtDeath();
            break;

          // TEXT pairs the recorded age text with AgeNoOp, so a participant with no age text gets
          // empty output instead of a computed age.
          case kParameterCalcText:
            _ageCalculator = new AgeNoOp();
            _useText = true;
            break;

          // TORC uses the recorded age text when there is some and falls back to AgeComputed when
          // there is none.
          case kParameterCalcTextOrComputed:
            _ageCalculator = new AgeComputed();
            _useText = true;
            break;

          case kParameterCalcNowOrAtDeath:
            _ageCalculator = new AgeNowOrAtDeath();
            break;

          case kParameterCalcLiving:
            _ageCalculator = new AgeLiving();
            break;

          case kParameterCalcLivingOrAtDeath:
            _ageCalculator = new AgeLivingOrAtDeath();
            break;
        }
      }

      // The text formatter is created only when TEXT or TORC asked for it, and GetPersonValue
      // reads it only under the same _useText check.
      if (_useText) {
        _ageTextFormatter = new AgeTextFormatter(outputContext);
      }

      // Without a calculation option, the age is computed at the date of the current tag.
      if (_ageCalculator == null) {
        _ageCalculator = new AgeComputed();
      }
    }

    public override string GetPersonValue(FormatterContext context, Participant participant) {
      // A person the filter hides from the body produces empty output.
      if (personFilter.ShowPersonByArea(participant.Person, PersonFilterArea.Body)) {
        // Recorded age text takes priority over any computed age whenever it is present.
        if (_useText && !participant.Age.IsNullOrEmpty()) {
          string ageText = GetAgeText(participant.Age);
          if (_ageTextFormatter.IncludPrefix) {
            return AddPrefix(ageText);
          }
          return ageText;
        }

        GenDateRange.YearsDifference yearsDifference = _ageCalculator.GetAge(this, participant, variableContext.Tag);
        if (yearsDifference.IsComputable) {
          // Example: an inexact difference of 42 years becomes the approximate marker followed by
          // "42", and only then is the prefix applied.
          string prefix = yearsDifference.IsExact ? string.Empty : _approximate;
          return AddPrefix(prefix + yearsDifference.Years);
        }
      }

      return string.Empty;
    }

    private string GetAgeText(string age) {
      return _ageTextFormatter.FormatAgeText(age);
    }

    /// <summary>
    /// The conditional prefix takes precedence: with CP, the format is applied only when
    /// IncludePrefix is true. Otherwise the format is applied whenever an AT, COMMAS or CP option
    /// set _useAgeFormat.
    /// </summary>
    private string AddPrefix(string output) {
      if (_conditionalPrefix) {
        if (IncludePrefix) {
          return string.Format(_ageFormat, output);
        }

        return output;
      }
      if (_useAgeFormat) {
        return string.Format(_ageFormat, output);

      }
      return output;
    }

    /// <summary>
    /// Computes the age at death, and only for a person who is not living and has both a birth date
    /// and a death date.
    /// </summary>
    private class AgeAtDeath : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        if (participant.Person.Living) {
          return handler._notComputable;
        }

        GenDateRange birthDate = ((Tag)participant.Person.Birth)?.Date;
        if (birthDate == null) {
          return handler._notComputable;
        }

        GenDateRange deathDate = ((Tag)participant.Person.Death)?.Date;
        if (deathDate == null) {
          return handler._notComputable;
        }

        return deathDate.YearsSince(birthDate);
      }
    }

    /// <summary>
    /// Computes the age at the current tag's date. With SOR, no age is given when that date falls
    /// before birth or after a known death.
    /// </summary>
    private class AgeComputed : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        GenDateRange endDate = tag?.Date;
        if (endDate == null) {
          return handler._notComputable;
        }

        GenDateRange birthDate = ((Tag)participant.Person.Birth)?.Date;
        if (birthDate == null) {
          return handler._notComputable;
        }

        // Example: with SOR, a tag dated before the person's birth returns _notComputable instead
        // of an age for a date before birth.
        if (handler._suppressOutOfRange && endDate < birthDate) {
          return handler._notComputable;
        }

        if (handler._suppressOutOfRange) {
          GenDateRange deathDate = ((Tag)participant.Person.Death)?.Date;
          if (deathDate != null && endDate > deathDate) {
            return handler._notComputable;
          }
        }

        return endDate.YearsSince(birthDate);
      }
    }

    /// <summary>
    /// Computes the current age, and only for people marked as living.
    /// </summary>
    private class AgeLiving : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        if (!participant.Person.Living) {
          return handler._notComputable;
        }

        GenDateRange birthDate = ((Tag)participant.Person.Birth)?.Date;
        if (birthDate == null) {
          return handler._notComputable;
        }

        return handler._today.YearsSince(birthDate);
      }
    }

    /// <summary>
    /// Gives the current age for the living and the age at death otherwise, so a deceased person
    /// without a death date gets no age.
    /// </summary>
    private class AgeLivingOrAtDeath : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        GenDateRange birthDate = ((Tag)participant.Person.Birth)?.Date;
        if (birthDate == null) {
          return handler._notComputable;
        }

        GenDateRange deathDate = ((Tag)participant.Person.Death)?.Date;
        GenDateRange endDate = participant.Person.Living ? handler._today : deathDate;
        if (endDate == null) {
          return handler._notComputable;
        }

        return endDate.YearsSince(birthDate);
      }
    }

    /// <summary>
    /// Works like AgeLivingOrAtDeath, except that a missing death date falls back to today. As a
    /// result, a deceased person with only a birth date still gets a current age.
    /// </summary>
    private class AgeNowOrAtDeath : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        GenDateRange birthDate = ((Tag)participant.Person.Birth)?.Date;
        if (birthDate == null) {
          return handler._notComputable;
        }

        GenDateRange deathDate = ((Tag)participant.Person.Death)?.Date;
        GenDateRange endDate = (participant.Person.Living || deathDate == null) ? handler._today : deathDate;

        return endDate.YearsSince(birthDate);
      }
    }

    private class AgeNoOp : IAgeCalculator {
      public GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag) {
        return handler._notComputable;
      }
    }

    private interface IAgeCalculator {
      GenDateRange.YearsDifference GetAge(PersonAgeHandler handler, Participant participant, Tag tag);
    }
  }
}
