/*
 * Chooses the sentence template text and its parsed emitter list for one participant of a tag.
 * Initialize reads format.tag-sentence once: if it contains "default", the default sentence is
 * loaded and parsed, and if it contains "from-tag", the tag-based getters are bound, otherwise the
 * default getters are bound. Burial tags use the tag-based path in both modes. That path tries the
 * participant's own sentence through the local parser, then the role's sentence for the subject's
 * gender, then the default sentence. GetItems replaces a null result with a list holding only
 * EmitEnd.
 */
using System;
using System.Collections.Generic;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using System.Reflection;

namespace GedSite
{
    internal class SentenceItems
    {
        static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

        private delegate List<IEmitter> ItemsGetter(Person subject, Tag tag, Participant participant);
        private delegate string TemplateGetter(Person subject, Tag tag, Participant participant);

        /// <summary>
        /// Fallback returned by GetItems whenever the bound getter yields null.
        /// </summary>
        private readonly List<IEmitter> _noItems;
        private readonly OutputContext _outputContext;
        private readonly PropertiesContext _pc;
        /// <summary>
        /// Stays null unless the setting contains "default", in which case GetItems falls back to
        /// _noItems.
        /// </summary>
        private List<IEmitter> _defaultSentenceItems;
        /// <summary>
        /// Empty unless the setting contains "default".
        /// </summary>
        private string _defaultSentenceTemplate;
        private TemplateGetter getTemplate;
        private ItemsGetter getItems;

        public SentenceItems(OutputContext outputContext)
        {
            _outputContext = outputContext;
            _pc = outputContext.PropertiesContext;
            _noItems = new List<IEmitter>(new[] { new EmitEnd() });
            Initialize();
        }

        public List<IEmitter> GetItems(Person subject, Tag tag, Participant participant)
        {
            // Bound in Initialize to either the tag-based or the default getter.
            List<IEmitter> items = getItems(subject, tag, participant);
            if (items == null)
                return _noItems;
            return items;
        }

        public string GetTemplate(Person subject, Tag tag, Participant participant)
        {
            return getTemplate(subject, tag, participant);
        }

        #region Private Methods

        private void Initialize()
        {
            this._defaultSentenceTemplate = string.Empty;

            string value = this._pc.File.GetValueString("format.tag-sentence");
            // Plain substring tests, so one setting may enable both options; for example
            // "default,from-tag" loads the default sentence and also binds the tag-based getters.
            if (value.Contains("default"))
            {
                _defaultSentenceTemplate = this._pc.File.GetValueString("format.default-sentence");
                RoleTemplate template = new RoleTemplate(this._defaultSentenceTemplate);
                _defaultSentenceItems = template.GetItems(_outputContext.Parser);
            }

            if (value.Contains("from-tag"))
            {
                getItems = GetTagItems;
                getTemplate = GetTagTemplate;
            }
            else
            {
                getItems = GetDefaultItems;
                getTemplate = GetDefaultTemplate;
            }
        }

        private List<IEmitter> GetDefaultItems(Person subject, Tag tag, Participant participant)
        {
            // Burial tags bypass the default sentence even in default mode.
            if (tag.TagType.Group == TagGroup.Burial)
                return GetTagItems(subject, tag, participant);
            return _defaultSentenceItems;
        }

        private string GetDefaultTemplate(Person subject, Tag tag, Participant participant)
        {
            if (tag.TagType.Group == TagGroup.Burial)
                return GetTagTemplate(subject, tag, participant);
            return _defaultSentenceTemplate;
        }

        private string GetTagTemplate(Person subject, Tag tag, Participant participant)
        {
            string template = null;
            // A participant's own sentence is considered only when a local parser exists, matching
            // GetLocalSentenceItems.
            if (_outputContext.LocalSentenceParser != null)
                template = participant.Sentence;
            if (string.IsNullOrEmpty(template))
            {
                Role role = _outputContext.GetRole(tag, participant);
                if (role != null)
                    return role.GetSentenceByGender(subject.Gender).Template;
                // With no role, the default template is used, which is empty when defaults are not
                // enabled.
                return _defaultSentenceTemplate;
            }
            return template;
        }

        private List<IEmitter> GetTagItems(Person subject, Tag tag, Participant participant)
        {
            // The participant's own sentence takes priority; null means none exists or it failed
            // to parse.
            List<IEmitter> items = GetLocalSentenceItems(participant);
            if (items != null)
                return items;

            Role role = _outputContext.GetRole(tag, participant);
            if (role != null)
            {
                IRoleTemplate template = role.GetSentenceByGender(subject.Gender);
                // Roles taken from the GEDCOM data are parsed with the global sentence parser; all
                // others use the general parser.
                if(role.IsFromGedcom)
                    return template.GetItems(_outputContext.GlobalSentenceParser);
                return template.GetItems(_outputContext.Parser);
            }
            return _defaultSentenceItems;
        }

        private List<IEmitter> GetLocalSentenceItems(Participant participant)
        {
            if (_outputContext.LocalSentenceParser != null)
            {
                List<IEmitter> items = null;
                if (!string.IsNullOrEmpty(participant.Sentence))
                {
                    try
                    {
                        // Each log message receives the exception message, the sentence, the
                        // source application and the person ID formatted with group separators.
                        items = _outputContext.LocalSentenceParser.ParseFormat(participant.Sentence);
                        return items;
                    }
                    catch (UnbalancedException ex)
                    {
                        // Unbalanced, unsupported and parser errors are logged and then fall
                        // through to return null, so the caller moves on to the role sentence.
                        log.Error("{2} sentence for ID #{3}: " + GedSiteConstants.SentenceUnbalancedCharacters, new object[] { ex.Message, participant.Sentence, Database.SourceApplication, participant.Person.ID.ToString("N0") });
                    }
                    catch (UnsupportedException ex)
                    {
                        log.Error("{2} sentence for ID #{3}: " + GedSiteConstants.SentenceUnsupported, new object[] { ex.Message, participant.Sentence, Database.SourceApplication, participant.Person.ID.ToString("N0") });
                    }
                    catch (ParserException ex)
                    {
                        log.Error("{2} sentence for ID #{3}: " + GedSiteConstants.SentenceParseError, new object[] { ex.Message, participant.Sentence, Database.SourceApplication, participant.Person.ID.ToString("N0") });
                    }
                    catch (Exception ex)
                    {
                        log.Error("{2} sentence for ID #{3}: " + GedSiteConstants.SentenceFormatError, new object[] { ex.Message, participant.Sentence, Database.SourceApplication, participant.Person.ID.ToString("N0") });
                        // Any other exception is logged and then rethrown, ending sentence
                        // generation for this call.
                        throw;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
