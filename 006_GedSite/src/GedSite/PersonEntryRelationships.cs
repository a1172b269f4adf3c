/*
 * Builds sentences describing how the subject is related to each configured target person.
 * Initialize loads relationship templates from a language-specific file and sets up a
 * RelationshipText with the targets and partner options. It also builds one skeleton relationship
 * event with two Principal participants. For each template found, AddFormatData points those
 * participants at the target and the subject, and makes the event the formatter's current tag. It
 * then formats the template into a shared StringBuilder and wraps or replaces the text with a
 * partner phrase. Template parse errors are logged and rethrown.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;

using CalnoVia.Text;
using CalnoVia.Utility;
using CalnoVia.VariableFormatter;
using CalnoVia.Genealogy;
using CalnoVia.Xml;

namespace GedSite
{
	internal class PersonEntryRelationships : PersonEntry
	{
		private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

		private string _partnerOfFormat;
		private string _labelSingular;
		private string _labelPlural;
		private RelationshipText _rt;
		private FormatDataListType _listType;
		private bool _openNewContainer;
		private TagEvent _relationshipTag;
		private Participant _targetParticipant;
		private Participant _subjectParticipant;
		private StartOfSentence _startOfSentence;

		public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
		{
			base.Initialize(outputContext, valueElement, id);

			InitializeLabels(valueElement, out _labelSingular, out _labelPlural);
			InitializeRelationshipText(valueElement);
			InitializeSkeletonEvent();

			_listType = FormatDataList.GetListType(_pc, valueElement);
			_openNewContainer = PersonEntry.GetOpenNewContainer(_pc, valueElement);
		}

		public override void AddFormatData(PersonEntrySubject subject)
		{
			IList<RelationshipTargetAndTemplate> templates = _rt.GetTemplates(subject.Person);

			if (templates.Count > 0)
			{
				List<string> list = new List<string>();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < templates.Count; i++)
				{
					RelationshipTargetAndTemplate targetAndTemplate = templates[i];
					// The skeleton event and its participants are shared state reused for every
					// template, so both must be updated before each FormatSentence call.
					_targetParticipant.Update(targetAndTemplate.Target);
					try
					{
						_subjectParticipant.Update(subject.Person);
						_oc.SentenceDispatcher.VariableContext.Tag = _relationshipTag;
						_oc.FormatSentence(targetAndTemplate.Template, sb);
						// When the subject's partner is involved, the result becomes "partner
						// (sentence)". Inserting " (" and then the partner at index 0 puts the
						// partner first. If IsSamePerson is set, the sentence is dropped and only
						// the partner phrase remains.
						if (targetAndTemplate.SubjectsPartner != null)
						{
							string partnerLink = _oc.PersonLink.GetLinkOrName(targetAndTemplate.SubjectsPartner.ID, targetAndTemplate.SubjectsPartner.Name.Format());
							string partner = string.Format(_partnerOfFormat, partnerLink);
							if (!targetAndTemplate.IsSamePerson)
							{
								sb.Append(')');
								sb.Insert(0, " (");
								sb.Insert(0, partner);
							}
							else
							{
								sb.Clear();
								sb.Append(partner);
							}
							_startOfSentence.AdjustSentenceStart(sb);
							list.Add(sb.ToString());
						}
						else if (targetAndTemplate.TargetsPartner != null)
						{
							sb.Append(" (");
							string partnerLink = _oc.PersonLink.GetLinkOrName(targetAndTemplate.TargetsPartner.ID, targetAndTemplate.TargetsPartner.Name.Format());
							sb.Append(string.Format(_partnerOfFormat, partnerLink));
							sb.Append(')');
							_startOfSentence.AdjustSentenceStart(sb);
							list.Add(sb.ToString());
						}
						else
						{
							_startOfSentence.AdjustSentenceStart(sb);
							list.Add(sb.ToString());
						}
						// The builder is shared across iterations, so it is cleared here; an
						// exception leaves it uncleared, but the exception is rethrown and ends
						// the loop.
						sb.Clear();
					}
					catch (UnbalancedException ub)
					{
						log.Error("Unbalanced {0} characters in relationship template", ub.Message);
						throw;
					}
					catch (ParserException pe)
					{
						log.Error("Parse error in relationship template: {0}", pe.Message);
						throw;
					}
				}
				if (list.Count > 0)
				{
					string label = list.Count == 1 ? _labelSingular : _labelPlural;
					subject.DataRecords.Add(new FormatDataList(label, list, _listType, "pe-item-relationships", _openNewContainer));
				}
			}
		}

		/// <summary>
		/// _rt depends on _oc.Parser and the loaded templates, and targets are added only after all
		/// options are set.
		/// </summary>
		private void InitializeRelationshipText(XmlElement valueElement)
		{
			_partnerOfFormat = _pc.GetStringsValue("strings-relationships.partner-of-format");

			RelationshipTemplates relationshipTemplates = new RelationshipTemplates(GetTemplateFilePath());
			relationshipTemplates.DistantRelationship = GetRelationshipTemplate(valueElement, "pe-item-relationships.distant-relation-template");

			_rt = new RelationshipText(_oc.Parser, Database.People);
			_rt.RelationshipTemplates = relationshipTemplates;
			_rt.FindViaSubjectSpouse = _pc.File.GetValueBoolean(valueElement, "pe-item-relationships.include-partner-relations", false);
			_rt.FindViaTargetSpouse = _pc.File.GetValueBoolean(valueElement, "pe-item-relationships.include-target-partner-relations", false);
			_rt.SpouseFilter = SpouseFilter;
			// With OmitSamePerson set, the subject is not related to itself when it is also one of
			// the targets.
			_rt.OmitSamePerson = true;
			_rt.NoRelationship = GetRelationshipTemplate(valueElement, "pe-item-relationships.not-related-template");

			// Only enabled entries are used, and an ID not found in Database.People is skipped by
			// GetPerson returning null.
			XmlNodeList targetList = valueElement.GetNodeList("p[@k='item-people']/p[@k='item-person']");
			foreach (XmlElement targetElement in targetList)
			{
				if (_pc.File.GetValueBoolean(targetElement, "item.enabled", false))
				{
					Person target = GetPerson(_pc.File.GetValueInt(targetElement, "item.id"));
					if (target != null)
					{
						log.Info("Target = {0} {1}", target.ID, target.Name.Format());
						_rt.AddTarget(target);
					}
				}
			}

			_startOfSentence = new StartOfSentence(false);
		}

		/// <summary>
		/// Partners are followed in relationship searches only if the person filter would show them
		/// in the footnote area.
		/// </summary>
		private bool SpouseFilter(Person person)
		{
			return _oc.PersonFilter.ShowPersonByArea(person, PersonFilterArea.Footnote);
		}

		private static Person GetPerson(int personID)
		{
			if (Database.People.TryGetItem(personID, out Person person))
			{
				return person;
			}
			return null;
		}

		/// <summary>
		/// An empty or missing setting yields null, so that template is left unset.
		/// </summary>
		private RelationshipTemplate GetRelationshipTemplate(XmlElement valueElement, string key)
		{
			string relationTemplate = _pc.File.GetValueString(valueElement, key);
			if (!string.IsNullOrEmpty(relationTemplate))
			{
				return new RelationshipTemplate(relationTemplate, null, null);
			}
			return null;
		}


		/// <summary>
		/// Both participants take the "Principal" role defined by the tag type built below, and the
		/// tag holds them in target-then-subject order.
		/// </summary>
		private void InitializeSkeletonEvent()
		{
			GenTagType tagType = InitializeRelationshipTagType();

			_targetParticipant = new Participant(null, ParticipantCode.Event, true, "Principal");
			_subjectParticipant = new Participant(null, ParticipantCode.Event, true, "Principal");

			_relationshipTag = new TagEvent(tagType);
			_relationshipTag.Participants.AddNull(_targetParticipant);
			_relationshipTag.Participants.AddNull(_subjectParticipant);
		}

		private static GenTagType InitializeRelationshipTagType()
		{
			GenTagType relationship = new GenTagType("gs-relationship-gs", TagGroup.Event_Individual_Family, "Relationship");
			// All role templates are empty strings, so the role adds no text of its own to
			// formatted sentences.
			RoleTemplate nullRoleTemplate = new RoleTemplate(string.Empty);
			relationship.AddRole(new Role("Principal")
			{
				AllTemplate = nullRoleTemplate,
				FemaleTemplate = nullRoleTemplate,
				MaleTemplate = nullRoleTemplate
			});
			return relationship;
		}

		/// <summary>
		/// Cultures are tried in the reverse of the order GetCultures returns, and the first
		/// existing file wins; if none exists, FileNotFoundException stops initialization.
		/// </summary>
		private string GetTemplateFilePath()
		{
			List<string> cultures = _pc.Localizer.GetCultures(_pc.File.GetValueString("language.site-language"));
			cultures.Reverse();
			foreach (string culture in cultures)
			{
				string filePath = _pc.FolderSet.GetFilePath($"Languages\\{culture}-relationships.xml");
				if (!string.IsNullOrEmpty(filePath))
				{
					return filePath;
				}
			}
			throw new FileNotFoundException("Unable to find relationship templates file");
		}
	}
}
