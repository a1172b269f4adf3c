/*
 * Lists the pages that refer to a person. Initialize turns three boolean settings into a mask of
 * source types. AddFormatData walks the subject's references and keeps those whose source type
 * shares a bit with the mask. It then sorts them and turns each into a link labelled with its
 * source title, numbering repeat references from the same source.
 */
using System.Collections.Generic;
using System.Xml;

using CalnoVia.Genealogy;

namespace GedSite
{
	internal sealed class PersonEntryPersonReferences : PersonEntry
	{
		private string _labelSingular;
		private string _labelPlural;
		private FormatDataListType _listType;
		private bool _openNewContainer;
		private PersonReferenceSourceType _referenceTypeMask;

		public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
		{
			base.Initialize(outputContext, valueElement, id);

			InitializeLabels(valueElement, out _labelSingular, out _labelPlural);
			SetReferenceType(valueElement);

			_listType = FormatDataList.GetListType(_pc, valueElement);
			_openNewContainer = PersonEntry.GetOpenNewContainer(_pc, valueElement);
		}

		/// <summary>
		/// Each enabled setting ORs its bit into the mask; with none enabled, no reference passes
		/// the filter in AddFormatData.
		/// </summary>
		private void SetReferenceType(XmlElement valueElement)
		{
			if (_pc.File.GetValueBoolean(valueElement, "pe-item-person-references.chart", false))
			{
				_referenceTypeMask |= PersonReferenceSourceType.Chart;
			}
			if (_pc.File.GetValueBoolean(valueElement, "pe-item-person-references.link", false))
			{
				_referenceTypeMask |= PersonReferenceSourceType.Link;
			}
			if (_pc.File.GetValueBoolean(valueElement, "pe-item-person-references.list", false))
			{
				_referenceTypeMask |= PersonReferenceSourceType.List;
			}
		}

		public override void AddFormatData(PersonEntrySubject subject)
		{
			List<PersonReference> referenceList = new List<PersonReference>();
			PersonReference reference = null;
			// The previous reference is passed back as a cursor: the walk starts from null and
			// ends when GetReference returns null.
			while ((reference = _oc.PersonReferences.GetReference(subject.Person, reference)) != null)
			{
				if ((_referenceTypeMask & reference.Source.Type) != PersonReferenceSourceType.None)
				{
					referenceList.Add(reference);
				}
			}

			if (referenceList.Count == 0)
			{
				return;
			}

			// The numbering below compares only neighbouring entries, so it depends on this sort
			// placing references with the same source next to each other.
			referenceList.Sort();
			List<string> list = new List<string>();
			PersonReferenceSource lastSource = null;
			int indexCount = 0;
			for (int i = 0; i < referenceList.Count; i++)
			{
				reference = referenceList[i];
				string index = "";

				// Example with sources A, A, B: the first A sees the next is also A and gets "
				// (#1)", the second matches lastSource and gets " (#2)", and B is last and unique,
				// so -1 leaves it without a suffix.
				int sourceIndex;
				if (reference.Source == lastSource)
				{
					indexCount++;
					sourceIndex = indexCount;
				}
				else
				{
					indexCount = 1;
					if (i < referenceList.Count - 1 && reference.Source == referenceList[i + 1].Source)
					{
						sourceIndex = 1;
					}
					else
					{
						sourceIndex = -1;
					}
				}
				if (sourceIndex != -1)
				{
					index = string.Format(" (#{0})", sourceIndex);
				}
				lastSource = reference.Source;

				list.Add(string.Format("<a href=\"{0}\">{1}</a>{2}", reference.HRef, reference.Source.Title, index));
			}
			if (list.Count > 0)
			{
				// The label's number follows the count of links: the singular label for exactly
				// one, the plural otherwise.
				string label = list.Count == 1 ? _labelSingular : _labelPlural;
				subject.DataRecords.Add(new FormatDataList(label, list, _listType, "pe-item-person-references", _openNewContainer));
			}
		}
	}
}
