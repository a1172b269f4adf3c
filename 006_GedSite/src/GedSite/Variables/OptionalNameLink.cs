using System.Collections.Generic;
using CalnoVia.Genealogy;

namespace GedSite.Variables
{
	/// <summary>
	/// Holds person name link optional configuration.
	/// </summary>
	internal class OptionalNameLink
	{
		/// <summary>Only add link for first reference?</summary>
		private readonly bool _firstReference;
		/// <summary>Page subject.</summary>
		private Person _subject;
		/// <summary>Subject should be linked based on its context.</summary>
		public bool SubjectShouldBeLinked { get; set; }
		/// <summary>Collection of person ids seen.</summary>
		private HashSet<int> _ids;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="firstReference">Only link first reference?</param>
		public OptionalNameLink(bool firstReference)
		{
			_firstReference = firstReference;
			Reset();
		}

		/// <summary>
		/// Get the subject.
		/// </summary>
		public Person Subject
		{
			get { return _subject; }
			set
			{
				_subject = value;
				Reset();
			}
		}

		/// <summary>
		/// Determine if a person should be linked.
		/// </summary>
		/// <param name="person"></param>
		/// <returns></returns>
		public bool PersonShouldBeLinked(Person person)
		{
			if (person == _subject)
			{
				return SubjectShouldBeLinked;
			}

			if (!_firstReference)
			{
				return true;
			}

			if (_ids.Contains(person.ID))
			{
				return false;
			}

			_ids.Add(person.ID);

			return true;
		}

		private void Reset()
		{
			_ids = new HashSet<int>();
		}
	}
}
