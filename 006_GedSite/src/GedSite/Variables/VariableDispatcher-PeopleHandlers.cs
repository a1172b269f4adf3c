/*
 * Supplies the participant lists that people variables work on: a person's parents, the principal
 * participants of the current tag, the participants holding requested roles, and the page subject.
 * The parents handler builds father and mother participants for each incoming person. It forwards
 * them, by count, to a child handler created from its parameters, and can wrap the names in a
 * gender-specific "child of" phrase. The other three handlers derive from PeopleHandler. They read
 * the current tag from the VariableContext, apply the output filter and leave index selection to
 * FilterParticipantByIndex.
 */
using CalnoVia.Html;
using CalnoVia.Text;
using System;
using System.Collections.Generic;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;

namespace GedSite.Variables {
  internal sealed class PeopleHandlerParents : PersonValueHandler, IHasParticipants {
    private const string kParameterNames = "N";
    private readonly bool _addFather;
    private readonly bool _addMother;
    private readonly PersonValueHandler _childHandler;
    private readonly string _fatherLabel;
    private readonly string _motherLabel;
    private readonly bool _isChildOf;
    private readonly string _childOfFormat;
    private readonly string _daughterOfFormat;
    private readonly string _sonOfFormat;

    public PeopleHandlerParents(FormatterContext context, string parameters)
      : base(context, parameters) {
      _fatherLabel = dispatcher.GetStringsValue("strings-person-entry.father-label");
      _motherLabel = dispatcher.GetStringsValue("strings-person-entry.mother-label");

      var code = context.CurrentCode;
      // The suffix of the code selects which parents are gathered. Any other suffix leaves both
      // flags false, so GetParticipants returns an empty list.
      if (code.EndsWith(">PARENTS")) {
        _addFather = _addMother = true;
      } else {
        if (code.EndsWith(">FATHER")) {
          _addFather = true;
        } else if (code.EndsWith(">MOTHER")) {
          _addMother = true;
        }
      }

      // CHILD-OF is rewritten to the names parameter so that the child handler prints the parent
      // names. The three relationship formats are loaded so ParentsOf can wrap those names.
      if (parameters.EqualsIgnoreCase("CHILD-OF")) {
        parameters = kParameterNames;
        _childOfFormat = dispatcher.GetStringsValue("strings-relationships.child-of-format");
        _daughterOfFormat = dispatcher.GetStringsValue("strings-relationships.daughter-of-format");
        _sonOfFormat = dispatcher.GetStringsValue("strings-relationships.son-of-format");
        _isChildOf = true;
      }

      if (string.IsNullOrEmpty(parameters))
        parameters = kParameterNames;
      // Writing out the parents is delegated to the handler named by the parameters, which is
      // "A>N" when no parameters are given.
      _childHandler = context.VariableDispatcher.GetItemHandler(context, "A>" + parameters) as PersonValueHandler;
      if (_childHandler == null) {
        Handler = context.VariableDispatcher;
        return;
      }
    }

    /// <summary>
    /// Called to add a properly formatted string for the a single found person. Do not call from this class
    /// </summary>
    public override string GetPersonValue(FormatterContext context, Participant participant) {
      // For the PARENTS handler, we know this won't be called.
      return string.Empty;
    }

    /// <summary>
    /// Routes a parent list to the child handler's zero, one or multiple entry point according to
    /// its size.
    /// </summary>
    private bool Dispatcher(FormatterContext context, List<Participant> participants) {
      if (participants.Count == 0) {
        return _childHandler.ZeroParticipants(context);
      }
      if (participants.Count == 1) {
        return _childHandler.OneParticipant(context, participants[0]);
      }
      // multiple
      return _childHandler.MultipleParticipants(context, participants);
    }

    public override bool MultipleParticipants(FormatterContext context, List<Participant> participants) {
      // This is called only if the source of people (the top Person, etc.) had "multiple" results
      bool appended = false;
      // A person without visible parents adds nothing to the output, not even a separator.
      foreach (var participant in participants) {
        List<Participant> outputParticipants = GetParticipants(context, participant);
        if (outputParticipants.Count == 0) {
          // Do not print any accompanying text for the given html, just skip to the next item
          continue;
        }
        if (_isChildOf) {
          if (ParentsOf(context, participant, outputParticipants)) {
            appended = true;
          }
        }
        else {
          // In plain mode, the parent groups of successive persons are separated by ", ". In
          // CHILD-OF mode, each group is written as its own phrase with no separator.
          if (appended) {
            context.StringBuilder.Append(", ");
          }
          if (Dispatcher(context, outputParticipants)) {
            appended = true;
          }
        }
      }

      // Return true if any names were appended to the output.
      return appended;
    }

    public override bool OneParticipant(FormatterContext context, Participant participant) {
      List<Participant> parents = GetParticipants(context, participant);
      // An empty parent list still goes to Dispatcher, so that the child handler's zero case can
      // run.
      if (!_isChildOf || parents.Count == 0) {
        return Dispatcher(context, parents);
      }
      return ParentsOf(context, participant, parents);
    }

    private bool ParentsOf(FormatterContext context, Participant participant, List<Participant> parents) {
      // The scraper is created before Dispatcher writes, so Scrape returns the parent names that
      // were appended, and these become the argument of the relationship format.
      var scraper = new StringBuilderScraper(context.StringBuilder);
      var appended = Dispatcher(context, parents);
      if (appended) {
        var parentNames = scraper.Scrape();
        string format;
        // Example: for a person with Gender 'F', the parent names are filled into the daughter-of
        // format. Any gender other than 'F' or 'M' uses child-of.
        switch (participant.Person.Gender) {
        case 'F':
          format = _daughterOfFormat;
          break;

        case 'M':
          format = _sonOfFormat;
          break;

        default:
          format = _childOfFormat;
          break;
        }
        // The seam is recorded where the formatted phrase begins, so punctuation is adjusted only
        // between the earlier text and the new phrase.
        var start = context.StringBuilder.Length;
        context.StringBuilder.AppendFormat(format, parentNames);
        context.StringBuilder.AdjustSeamPunctuation(start, context.PunctuationHandler);
      }

      return appended;
    }

    public List<Participant> GetParticipants(FormatterContext context, Participant participant) {
      var varContext = dispatcher.AppContext as VariableContext;
      var outputParticipants = new List<Participant>();
      // PERSON_PARENTS
      // PERSON_FATHER
      // PERSON_MOTHER
      if (_addFather) {
        // A parent is included only if the filter shows it in the AncestorTag area. Each included
        // parent is wrapped in a new Participant with the father or mother label.
        if (participant.Person.Father != null && varContext.OutputContext.PersonFilter.ShowPersonByArea(participant.Person.Father, PersonFilterArea.AncestorTag)) {
          var fatherParticipant = new Participant(participant.Person.Father, ParticipantCode.Father, true, "father", _fatherLabel);
          outputParticipants.Add(fatherParticipant);
        }
      }
      if (_addMother) {
        if (participant.Person.Mother != null && personFilter.ShowPersonByArea(participant.Person.Mother, PersonFilterArea.AncestorTag)) {
          var motherParticipant = new Participant(participant.Person.Mother, ParticipantCode.Mother, true, "mother", _motherLabel);
          outputParticipants.Add(motherParticipant);
        }
      }

      return outputParticipants;
    }
  }

  internal sealed class PeopleHandlerPrincipals : PeopleHandler {
    public PeopleHandlerPrincipals(FormatterContext context, string parameters)
      : base(context, parameters) {
    }

    public override List<Participant> GetParticipants(FormatterContext context) {
      // PERSON_PRINCIPALS
      var outputParticipants = new List<Participant>();
      var appContext = context.AppContext as VariableContext;
      var tag = appContext.Tag;
      // Without a current tag there are no principals, so an empty list is returned.
      if (tag == null) {
        return outputParticipants;
      }

      foreach (var participant in tag.Participants) {
        if (participant.IsPrincipal && appContext.OutputContext.PersonFilter.ShowTag(participant, tag)) {
          // When OmitSubject is set, the page subject is left out of the list.
          if (!OmitSubject || participant.Person != appContext.OutputContext.Subject) {
            // A participant without a label gets one derived from the tag, and this changes the
            // tag's own participant object.
            if (participant.Label == null) {
              participant.SetLabel(tag);
            }
            outputParticipants.Add(participant);
          }
        }
      }

      // filter based on indexes that were established in the handler constructor
      return FilterParticipantByIndex(outputParticipants);
    }
  }

  internal sealed class PeopleHandlerRoleMembers : PeopleHandler {
    public PeopleHandlerRoleMembers(FormatterContext context, string parameters)
      : base(context, parameters) {
    }

    public override bool AcceptsRoles => true;

    public override List<Participant> GetParticipants(FormatterContext context) {
      var appContext = context.AppContext as VariableContext;
      var outputParticipants = new List<Participant>();
      var tag =appContext.Tag;
      if (tag == null) {
        return outputParticipants;
      }
      foreach (var participant in tag.Participants) {
        // A participant passes if the requested roles contain its raw role. It also passes if the
        // tag type defines that role and the requested roles contain the role's label.
        var pass = roles.Contains(participant.Role);
        if (!pass) {
          // Role may be a key - check it in both places
          var roleLabel = RoleToLabel(tag, participant.Role);
          pass = roles.Contains(roleLabel);
        }

        if (pass && appContext.OutputContext.PersonFilter.ShowTag(participant, tag)) {
          if (!OmitSubject || participant.Person != appContext.OutputContext.Subject) {
            if (participant.Label == null) {
              participant.SetLabel(tag);
            }

            outputParticipants.Add(participant);
          }
        }
      }

      // filter based on indexes that were established in the handler constructor
      outputParticipants = FilterParticipantByIndex(outputParticipants);

      return outputParticipants;
    }

    /// <summary>
    /// Falls back to the given name when the tag type has no role of that name.
    /// </summary>
    private static string RoleToLabel(Tag tag, string name) {
      if (tag.TagType.Roles.TryGetValue(name, out Role role)) {
        return role.Label;
      }

      return name;
    }
  }

  internal sealed class PeopleHandlerSubject : PeopleHandler {
    private readonly string _labelSubject;

    public PeopleHandlerSubject(FormatterContext context, string parameters)
      : base(context, parameters) {
      var localHandler = context.VariableDispatcher as VariableDispatcher;
      _labelSubject = localHandler.GetStringsValue("strings-person-entry.subject-label");
    }

    public override List<Participant> GetParticipants(FormatterContext context) {
      // PERSON_SUBJECT
      var appContext = context.AppContext as VariableContext;
      var outputParticipants = new List<Participant>();
      Participant participant;
      // With a current tag, the subject's own participant entry is used and relabelled from the
      // tag. Otherwise a new subject participant is created with the configured subject label.
      if (appContext.Tag != null) {
        participant = appContext.Tag.Participants.Get(appContext.OutputContext.Subject);
        participant.SetLabel(appContext.Tag);
      }
      else {
        participant = new Participant(appContext.OutputContext.Subject, ParticipantCode.Subject, true, "subject", _labelSubject);
      }

      outputParticipants.Add(participant);

      return outputParticipants;
    }
  }
}
