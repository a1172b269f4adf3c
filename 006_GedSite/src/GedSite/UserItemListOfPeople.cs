/*
 * Renders a configured list of people as one or more HTML tables. EmitContent reads the settings,
 * builds the column items, selects people from the database with a criteria tree, sorts them and
 * writes the table. Alternatively, InitializeEmbeddedList and then WriteEmbeddedList let a caller
 * supply the people; the second call relies on the items and settings built by the first. While
 * writing, map links, date formats, subject linking and a PERSON-IMAGE handler are swapped into
 * the output context and restored afterwards.
 */
using GedSite.Mapping;
using CalnoVia.Genealogy;
using CalnoVia.Genealogy.Criteria;
using CalnoVia.Html;
using CalnoVia.Properties;
using CalnoVia.Xml;
using System.Xml;


namespace GedSite
{
	#region UserItemListOfPeople Class

	#region UserItemListOfPeople
	internal sealed class UserItemListOfPeople : UserItem
	{
		private Page _page;
		private List<ILopItem> _lopItems;
		private List<Person> _people;
		private string _sortOption;
		private AccentItems _accentItems;
		private string _tableCssClass;
		private bool _addMapLinks;
		private GenDateFormat _dateFormat;
		private GenLifespanFormat _lifespanFormat;
		private PersonReferenceSource _referenceSource;
		private bool _addReferences;
		/// <summary>
		/// A single instance is reused for every row of one writing pass. It is created with the
		/// builder the rows go to, so handlers write into the same output.
		/// </summary>
		private LopPersonChangedEventArgs? _personChangedEventArgs;

		/// <summary>
		/// Raised for each person whose items all produced cells, before that person's rows are
		/// written.
		/// </summary>
		public event EventHandler<LopPersonChangedEventArgs>? PersonChanged;

		public UserItemListOfPeople(OutputContext oc, PropertiesContext pc, XmlElement element, int id)
			: base(oc, pc, element, id)
		{
		}

		public int PeoplePerTable { get; private set; }
		public int PeoplePerTableReserve { get; private set; }
		public int CurrentTablePeople { get; private set; }

		public override void EmitContent(Page? page, HtmlBuilder html)
		{
			_page = page;

			Initialize();
			InitializeItems();

			// With no enabled items there are no columns, so nothing is filtered or written.
			if (_lopItems.Count == 0)
			{
				return;
			}

			FilterPeople();
			Person.Sort(_people, _sortOption, _oc.SiteCulture);
			WriteTable(html);
		}


		public bool InitializeEmbeddedList(List<Person> people)
		{
			Initialize();
			// Embedded lists start with references off; WriteEmbeddedList then sets the value its
			// caller passes.
			_addReferences = false;
			InitializeItems();

			if (_lopItems.Count == 0)
			{
				return false;
			}

			_people = people;
			return true;
		}


		public void WriteEmbeddedList(Page page, HtmlBuilder html, bool addReferences)
		{
			_addReferences = addReferences;
			_page = page;
			WriteTable(html);
		}


		private void WriteTable(HtmlBuilder html)
		{
			var savedPlaceLinkHandler = _oc.MapLinks;
			var savedDateFormat = _oc.DateFormats.PersonEntryDate;
			var savedLifespanFormat = _oc.DateFormats.PersonEntryLifespan;
			// The handler is registered only while the table is written and removed in finally.
			_oc.SentenceDispatcher.RegisterHandler("PERSON-IMAGE", typeof(Variables.PersonImageVariableHandler));

			try
			{
				_oc.SubjectLink = true;

				// With place links off, a NoPlaceLinks handler stands in for the context's map
				// links until finally puts the saved one back.
				if (!_addMapLinks)
				{
					_oc.MapLinks = new NoPlaceLinks();
				}

				_oc.DateFormats.PersonEntryDate = _dateFormat;
				_oc.DateFormats.PersonEntryLifespan = _lifespanFormat;

				html.Comment("People=" + _people.Count.ToString());

				// Lists of up to PeoplePerTable people go into one table; longer lists are split
				// across several.
				if (_people.Count <= this.PeoplePerTable)
				{
					AddHtmlToPageSingleTable(html);
				}
				else
				{
					AddHtmlToPageMultiTable(html);
				}
			}
			finally
			{
				_oc.SubjectLink = false;
				_oc.MapLinks = savedPlaceLinkHandler;
				_oc.DateFormats.PersonEntryDate = savedDateFormat;
				_oc.DateFormats.PersonEntryLifespan = savedLifespanFormat;
				_oc.SentenceDispatcher.UnregisterHandler("PERSON-IMAGE");
			}
		}

		private void Initialize()
		{
			var file = _pc.File;
			_tableCssClass = file.GetValueString(_valueElement, "item.css-class");
			_addMapLinks = file.GetValueBoolean(_valueElement, "item.place-links", false);
			_dateFormat = GedSiteDateFormats.GetDateFormat(_pc, _valueElement, "item.date-format");
			_lifespanFormat = _oc.DateFormats.GetLifespanFormat(_pc, _dateFormat, _oc.Date1FormatInformation, _oc.Date2FormatInformation, _valueElement, "item.lifespan-format");
			_accentItems = new AccentItems(_oc.PropertiesContext, _valueElement);
			_sortOption = _oc.File.GetValueString(_valueElement, "item.people-sort");

			// Values below the reserve of 16 are raised to 16, so a setting of 10 gives tables of
			// 16 people.
			this.PeoplePerTable = _oc.File.GetValueInt(_valueElement, "item-lop-main.people-per-table", false);
			this.PeoplePerTableReserve = 16;
			if (this.PeoplePerTable < this.PeoplePerTableReserve)
			{
				this.PeoplePerTable = this.PeoplePerTableReserve;
			}

			string title = file.GetValueString(_valueElement, "item.title");
			_addReferences = file.GetValueBoolean(_valueElement, "item.add-references", false);
			// The reference source is keyed by this item's HTML ID, and AddPersonReference files
			// references under it.
			_referenceSource = _oc.PersonReferences.AddSource(this.HtmlID, title, PersonReferenceSourceType.LoP);
		}

		private void InitializeItems()
		{
			_lopItems = new List<ILopItem>();
			ILopItem item;
			int column = 1;

			// Each child of the lop-items property is one column group. Column numbers advance by
			// each item's ColCount: if the first item spans 2 columns, the next starts at column
			// 3.
			foreach (XmlElement element in _valueElement.GetNodeList("p[@k=\"lop-items\"]/p"))
			{
				if (!_pc.File.GetValueBoolean(element, "item.enabled", false))
				{
					continue; // Disabled item.
				}

				string itemType = element.GetAttribute("k");

				// Any key other than the three known item types throws, stopping the list.
				item = itemType switch
				{
					"lop-pi" => new LopItemPersonCell(),
					"lop-vi" => new LopItemEventCells(),
					"lop-sp" => new LopItemSpacer(),
					_ => throw new ArgumentException($"Unexpected LoP item key '{itemType}'"),
				};

				item.Initialize(_oc, element, column);
				column += item.ColCount;
				_lopItems.Add(item);
			}
		}

		private void FilterPeople()
		{
			_people = new List<Person>(1024);
			var node = _valueElement.SelectSingleElement("p[@k='criteria-tree']");
			var rootFilter = CriteriaTree.GetFilter(_pc, node);

			foreach (var person in Database.People)
			{
				// Only people whose Included value is None are considered for the list.
				if (person.Included != PersonIncluded.None)
				{
					continue;
				}

				if (rootFilter.Evaluate(person))
				{
					_people.Add(person);
				}
			}
		}

		private void AddHtmlToPageMultiTable(HtmlBuilder html)
		{
			int index = 0;
			_personChangedEventArgs = new LopPersonChangedEventArgs(html, _lopItems.Count);
			TableOpen(html, isContinuation: false);

			while (index < _people.Count)
			{
				// A full table is closed and a continuation table, with its extra CSS class, is
				// opened; TableOpen resets the counter. For example, 40 people at 16 per table
				// give tables of 16, 16 and 8.
				if (this.CurrentTablePeople >= this.PeoplePerTable)
				{
					TableClose(html);
					TableOpen(html, isContinuation: true);
				}

				AddPersonRow(html, _people[index++]);
				this.CurrentTablePeople++;
			}

			TableClose(html);
		}


		private void AddHtmlToPageSingleTable(HtmlBuilder callerHtml)
		{
			// An empty list writes no table at all, not even headings.
			if (_people.Count <= 0)
			{
				return;
			}

			int saveCount = 0;
			// Rows are built in a separate builder and flushed to the caller's builder every 100
			// people, then cleared. The final close and append flush whatever remains.
			var html = new HtmlBuilder();
			_personChangedEventArgs = new LopPersonChangedEventArgs(html, _lopItems.Count);
			TableOpen(html, isContinuation: false);

			for (int index = 0; index < _people.Count; index++)
			{
				AddPersonRow(html, _people[index]);
				// Here the counter holds the zero-based index of the last row written, not a
				// count.
				this.CurrentTablePeople = index;
				saveCount++;

				if (saveCount == 100)
				{
					callerHtml.Append(html);
					saveCount = 0;
					html.Length = 0;
				}
			}

			TableClose(html);
			callerHtml.Append(html);
		}


		internal void TableOpen(HtmlBuilder html, bool isContinuation)
		{
			html.TagOpenStart("table")
				.AttributeClass("gs-lop", _tableCssClass, isContinuation ? "gs-lop-continuation" : "")
				.TagOpenEnd();
			AddTableHeading(html);
			html.TagOpen("tbody");
			html.AppendLine();
			// Each new table starts its people count from zero.
			this.CurrentTablePeople = 0;
		}


		internal void TableClose(HtmlBuilder html)
		{
			// The first close ends tbody and the second ends table.
			html.TagClose();
			html.TagClose();
		}


		private void AddPersonRow(HtmlBuilder html, Person person)
		{
			_oc.Subject = person;

			// Cells are added to the table one LoP Item at a time.
			// This yields an array of rows. But the person may require more vertical space.
			// Rather than simply adding the rows, the array is added one cell at a time.
			// That makes each item responsible for a single narrow, vertical slice.

			for (int index = 0; index < _lopItems.Count; index++)
			{
				// Every item must accept the person before anything is written, so a rejected
				// person leaves no rows and no reference.
				if (!_lopItems[index].GetDataCells(person))
				{
					return; // Suppressed, typically because no data available for this person.
				}
			}

			if (this.PersonChanged != null)
			{
				_personChangedEventArgs!.Person = person;
				this.PersonChanged(this, _personChangedEventArgs);
				// The subject is set again after the handlers run, so the rows are written for
				// this person whatever the handlers left behind.
				_oc.Subject = person;
			}

			// The person spans as many rows as the tallest item. Items with 1, 3 and 2 rows give
			// three tr elements, and shorter items fill the rows they lack through AddDataCells.
			int rowCount = 0;

			for (int index = 0; index < _lopItems.Count; index++)
			{
				int itemRowCount = _lopItems[index].RowCount;

				if (itemRowCount > rowCount)
				{
					rowCount = itemRowCount;
				}
			}

			// Only the first row carries this id, which matches the fragment AddPersonReference
			// builds.
			var anchorName = $"a{this.HtmlID}-{person.ID.ToString()}";

			for (int row = 0; row < rowCount; row++)
			{
				html.TagOpenStart("tr")
					.AttributeId(row == 0 ? anchorName : string.Empty)
					.AttributeClass(row == 0 ? "gs-lop-np" : string.Empty, _accentItems.GetAccentClass(person))
					.TagOpenEnd();

				for (int index = 0; index < _lopItems.Count; index++)
				{
					var item = _lopItems[index];
					// Variable state is cleared before each item's cells, so no item's text
					// depends on the previous item.
					_oc.SentenceDispatcher.VariableContext.Tag = null;
					_oc.SentenceDispatcher.VariableContext.LastNamed = null;
					item.AddDataCells(html, row, rowCount);
				}

				html.TagClose();
			}

			AddPersonReference(person);
			html.AppendLine();
		}


		private void AddTableHeading(HtmlBuilder html)
		{
			// A thead is written only when at least one item has heading cells.
			if (!HasHeadings())
			{
				return;
			}

			html.TagOpen("thead");
			html.AppendLine();
			html.TagOpen("tr");

			for (int index = 0; index < _lopItems.Count; index++)
			{
				_lopItems[index].AddHeadingCells(html);
			}

			html.TagClose();
			html.TagClose();
			html.AppendLine();
		}


		private bool HasHeadings()
		{
			for (int index = 0; index < _lopItems.Count; index++)
			{
				if (_lopItems[index].HasHeadingCells())
				{
					return true;
				}
			}

			return false;
		}


		private void AddPersonReference(Person? person)
		{
			if (person != null && _addReferences)
			{
				// The link is the page file under the user pages folder plus the person's row
				// anchor, so _page must be set before rows are written.
				var hRef = Path.Combine(GedSitePaths.UserPagesFolderHRef, _page.FileName);
				hRef = $"{hRef}#a{this.HtmlID}-{person.ID.ToString()}";
				_oc.PersonReferences.AddReference(person, hRef, _referenceSource);
			}
		}
	}
	#endregion

	#endregion

}
