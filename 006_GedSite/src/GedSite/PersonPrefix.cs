/*
 * Builds an optional text prefix for a person's name. The constructor turns the configured option
 * into a template string and parses it once into emitters. GetPrefix formats those emitters with
 * the person pushed as the sentence subject. When the option yields an empty template, ShowPrefix
 * is false, the emitter list is never built, and GetPrefix returns an empty string without
 * touching the output context.
 */
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Text;
using CalnoVia.VariableFormatter;
using System.Text;
using System.Xml;


namespace GedSite
{
	/// <summary>
	/// Provides the ability to prepend a prefix to a person's name.
	/// </summary>
	internal sealed class PersonPrefix
	{
		private readonly List<IEmitter> _items;
		private readonly OutputContext _outputContext;
		private readonly PropertiesContext _propertiesContext;


		public PersonPrefix(OutputContext outputContext, XmlElement valueElement)
		{
			_outputContext = outputContext;
			_propertiesContext = outputContext.PropertiesContext;
			string template = GetTemplate(valueElement);
			// An empty template disables the prefix. That happens for option "none", for
			// unrecognised options, and for "attribute" with no attribute name. The early return
			// then leaves _items unset, which is why GetPrefix checks ShowPrefix before using it.
			this.ShowPrefix = !template.IsNullOrEmpty();

			if (!this.ShowPrefix)
			{
				return;
			}

			var roleTemplate = new RoleTemplate(template);
			_items = roleTemplate.GetItems(outputContext.Parser);
		}


		public string GetPrefix(Person person)
		{
			if (!this.ShowPrefix)
			{
				return "";
			}

			_outputContext.SubjectPush(person);
			// The caller's variable tag is saved here and put back in finally, so formatting the
			// prefix leaves the surrounding sentence's tag as it was.
			var savedTag = _outputContext.SentenceDispatcher.VariableContext.Tag;

			try
			{
				// Tag and LastNamed are cleared so the prefix is formatted without state from
				// earlier variables; only Tag is restored afterwards.
				_outputContext.SentenceDispatcher.VariableContext.Tag = null;
				_outputContext.SentenceDispatcher.VariableContext.LastNamed = null;

				var sb = new StringBuilder(32);
				_outputContext.FormatSentence(_items, sb);
				return sb.ToString();
			}
			finally
			{
				// The subject pushed at the start is popped even when formatting throws, keeping
				// the subject stack balanced.
				_outputContext.SubjectPop();
				_outputContext.SentenceDispatcher.VariableContext.Tag = savedTag;
			}
		}


		private string GetTemplate(XmlElement valueElement)
		{
			// The option is lower-cased, so "IDNO" and "idno" both select the ID template. Any
			// unrecognised value falls to the default and disables the prefix.
			string optionString = _propertiesContext.File.GetValueString(valueElement, "item.person-prefix").ToLower();
			string tagOption;

			switch (optionString)
			{
				case "attribute":
					tagOption = _propertiesContext.File.GetValueString(valueElement, "item.person-prefix-attribute");

					if (tagOption.IsNullOrEmpty())
					{
						return "";
					}

					// For example, attribute name "Ref" gives the template "<[S:Attribute:Ref]>".
					return "<[S:Attribute:" + tagOption + "]>";

				case "idno":
					return "<#[S:ID:#]>";

				case "manual":
					return _propertiesContext.File.GetValueString(valueElement, "item.person-prefix-template");

				case "seqno":
					return "<#[S:Attribute:SeqNo]>";

				case "none":
				default:
					return "";
			}
		}


		public bool ShowPrefix { get; private set; }
	}
}
