/*
 * Decides whether a set of participants passes a count test parsed from the variable code, and can
 * instead print the count itself. The constructor turns the operator and number after '>' into an
 * EvaluateCount delegate. The three participant overrides pass 0, 1 or the list size to that
 * delegate. On a match they hand the same participants to an optional child handler built from the
 * parameters. _context is stored before each evaluation because ShowCount writes into its
 * StringBuilder.
 */
using CalnoVia.Genealogy;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System.Collections.Generic;

// This file contains a single class

namespace GedSite.Variables {
  internal sealed class PersonCountHandler : PersonValueHandler {
    private readonly int _targetCount;
    private readonly EvaluateCount _evaluator;
    private readonly PersonValueHandler _childHandler;
    /// <summary>
    /// Each participant override sets this just before the evaluator runs, and ShowCount depends on
    /// it being current.
    /// </summary>
    FormatterContext _context;

    public PersonCountHandler(FormatterContext context, string parameters)
      : base(context, parameters) {

      var operatorAndNumber = new OperatorAndNumber(context.CurrentCode);
      _targetCount = operatorAndNumber.Number;

      switch (operatorAndNumber.Operator) {
        case CountOperator.Plus:
          if (_targetCount == 0) {
            // +0 is the same as + (same as 1+)
            _targetCount = 1;
          }
          // Example: a code ending in "2+" matches two or more participants.
          _evaluator = MatchOrHigher;
          break;

        case CountOperator.Minus:
          // Example: a code ending in "3-" matches anywhere from zero to three participants.
          _evaluator = MatchOrLower;
          break;

        case CountOperator.Count:
          // A code ending in "#" always matches and appends the participant count to the output.
          _evaluator = ShowCount;
          break;

        default:
          _targetCount = operatorAndNumber.Number;
          _evaluator = ExactMatch;
          break;
      }

      if (!string.IsNullOrEmpty(parameters)) {
        // The parameters name a further person handler, which runs only when the count test
        // passes.
        _childHandler = context.VariableDispatcher.GetItemHandler(context, "A>" + parameters) as PersonValueHandler;
        if (_childHandler == null) {
          Handler = context.VariableDispatcher;
        }
      }
    }

    public override bool MultipleParticipants(FormatterContext context, List<Participant> participants) {
      _context = context;

      bool match = _evaluator(participants.Count);
      if (match && _childHandler != null) {
        // passes test, call childHandler
        return _childHandler.MultipleParticipants(context, participants);
      }

      return match;
    }

    public override bool OneParticipant(FormatterContext context, Participant participant) {
      _context = context;

      bool match = _evaluator(1);
      if (match && _childHandler != null) {
        // passes test, call childHandler
        return _childHandler.OneParticipant(context, participant);
      }

      return match;
    }

    public override bool ZeroParticipants(FormatterContext context) {
      _context = context;

      bool match = _evaluator(0);
      if (match && _childHandler != null) {
        // passes test, call childHandler
        return _childHandler.ZeroParticipants(context);
      }

      return match;
    }

    private bool ExactMatch(int count) {
      return count == _targetCount;
    }

    private bool MatchOrHigher(int count) {
      return count >= _targetCount;
    }

    private bool MatchOrLower(int count) {
      return count <= _targetCount;
    }

    /// <summary>
    /// The output comes from the append side effect, and returning true lets any child handler run
    /// after it.
    /// </summary>
    private bool ShowCount(int count) {
      _context.StringBuilder.Append(count);
      return true;
    }

    /// <summary>
    /// Called to add a properly formatted string to output for the a single supplied person.
    /// </summary>
    public override string GetPersonValue(FormatterContext context, Participant participant) {
      // Always outputs nothing
      return string.Empty;
    }

    private class OperatorAndNumber {
      public int Number;
      public CountOperator Operator;

      /// <summary>
      /// Only the text after '&gt;' is examined. A '+' or '-' anywhere in it selects the operator
      /// and is removed before the rest is read as the number. A remainder that is not all digits
      /// gives 0.
      /// </summary>
      public OperatorAndNumber(string text) {
        var parser = new TextParser(text);
        parser.MoveTo(">", false);
        parser.MoveAhead();
        text = parser.Substring(parser.Position);
        if (text.Contains('+')) {
          Operator = CountOperator.Plus;
          text = text.Replace("+", string.Empty);
        }
        else if (text.Contains('-')) {
          Operator = CountOperator.Minus;
          text = text.Replace("-", string.Empty);
        }
        else if(text.Equals("#")) {
          Operator = CountOperator.Count;
          text = string.Empty;
        }
        else {
          Operator = CountOperator.None;
        }
        if (text.IsAllDigits()) {
          Number = int.Parse(text);
        }
        else {
          Number = 0;
        }
      }
    }

    private enum CountOperator {
      None,
      Plus,
      Minus,
      Count
    }

    private delegate bool EvaluateCount(int count);
  }
}
