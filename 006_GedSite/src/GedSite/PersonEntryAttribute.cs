/*
 * Adds a labeled field to a person's profile when the person has a non-empty value for the
 * configured attribute name and passes the optional person filter. Depending on the show-value
 * setting, the field shows either the attribute's own value or a fixed configured text.
 */
using System.Xml;
using CalnoVia.Genealogy;
using CalnoVia.Xml;


namespace GedSite
{
	/// <summary>
	/// The PersonEntryAttribute class.
	/// </summary>
	internal sealed class PersonEntryAttribute : PersonEntry
	{
		public override void Initialize(OutputContext outputContext, XmlElement valueElement, int id)
		{
			base.Initialize(outputContext, valueElement, id);

			_name			= _pc.File.GetValueString(valueElement, "pe-item-attribute.name");
			// The label is trimmed, so spaces around the setting do not reach the output.
			_label			= _pc.File.GetValueString(valueElement, "pe-item-attribute.label").Trim();
			_showValue		= _pc.File.GetValueBoolean(valueElement, "pe-item-attribute.show-value", false);
			_text			= _pc.File.GetValueString(valueElement, "pe-item-attribute.text");
			_openNewContainer = GetOpenNewContainer(_pc, valueElement);
			_cssClass		= _pc.File.GetValueString(valueElement, "item.css-class");
		}


		public override void AddFormatData(PersonEntrySubject subject)
		{
			string attribute = subject.Person.Attributes[_name];
			if (!string.IsNullOrEmpty(attribute))
			{
				// With no criteria tree the filter is null, and every person with the attribute
				// qualifies.
				if (PersonFilter == null || PersonFilter.Evaluate(subject.Person))
				{
					if (_showValue)
					{
						subject.DataRecords.Add(new FormatDataField(_label, attribute, _cssClass, _openNewContainer));
					}
					else
					{
						subject.DataRecords.Add(new FormatDataField(_label, _text, _cssClass, _openNewContainer));
					}
				}
			}
		}


		private string	_name;
		private string	_label;
		private bool	_showValue;
		private string	_text;
		private bool	_openNewContainer;
		private string	_cssClass;
	}
}
