/*
 * Builds the site's name index and surname index pages. GetNames collects the name tags of people
 * who have a page and are normally included, and NameComparer sorts them. DoWork pages those names
 * through a NameIndexPageHandler, which is given the SurnameIndexPageHandler. The surnames held by
 * that surname handler are then paged twice. The first pass builds the character index HTML and
 * stores it on the surname handler. The second pass writes the surname pages, whose first page
 * shows that index, so the two passes must run in this order.
 */
using GedcomPublisher;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Utility;
using CalnoVia.Windows;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace GedSite
{
	internal sealed class NameIndexMakerAsync
	{
		/// <summary>
		/// The index character given to names without a surname. It comes from the strings
		/// properties and falls back to '?' when blank.
		/// </summary>
		private readonly char missingSurnameCharacter;
		private readonly IChapter nameIndexChapter;
		private readonly UserItems.NameIndexOptions _options;
		private readonly OutputContext outputContext;
		private readonly PropertiesContext propertiesContext;
		private readonly IChapter surnameIndexChapter;
		/// <summary>
		/// Set by AddTagFilters in the constructor. null! only covers the time before that call.
		/// </summary>
		private List<ITagSetPredicate> filters = null!;

		public NameIndexMakerAsync(OutputContext outputContext,
			IChapter surnameIndexChapter,
			IChapter nameIndexChapter, UserItems.NameIndexOptions options)
		{
			this.outputContext = outputContext;
			propertiesContext = outputContext.PropertiesContext;
			this.surnameIndexChapter = surnameIndexChapter;
			this.nameIndexChapter = nameIndexChapter;
			_options = options;
			AddTagFilters();
			missingSurnameCharacter = InitializeMissingSurnameCharacter();
		}

		private void AddTagFilters()
		{
			filters = new List<ITagSetPredicate>();
			filters.AddFilter(new TagSetPredicateTagType(propertiesContext));
		}

		/// <summary>
		/// Only the first character of the untrimmed value is used. "*x" gives '*', while "   " is
		/// blank after Trim and gives '?'.
		/// </summary>
		private char InitializeMissingSurnameCharacter()
		{
			var character = propertiesContext.GetStringsValue("strings-names.missing-surname-character");

			if (string.IsNullOrEmpty(character.Trim()))
			{
				character = "?";
			}

			return character[0];
		}

		public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
		{
			// e.Argument is expected to be the progress form that was handed to the worker when it
			// started.
			var progressForm = e.Argument as FormProgress;
			progressForm.Message = propertiesContext.GetName("ui.making-name-index-pages");
			var names = GetNames();
			var surnameIndexPageHandler = new SurnameIndexPageHandler(worker,
				progressForm, outputContext,  _options)
			{
				PageTitle = surnameIndexChapter.GetTitle()
			};

			var renderer = new NameIndexPageHandler(worker,
				progressForm, outputContext, surnameIndexPageHandler, _options)
			{
				PageTitle = nameIndexChapter.GetTitle()
			};

			var pager = new PagerByGroups<NameIndexEntry>(names, renderer, outputContext.SortCulture);
			pager.RenderCollection();

			var surnameCharacterIndexHandler = new SurnameCharacterIndexHandler(outputContext,
				_options);

			var surnameCharacterPager = new PagerByGroups<SurnameIndexEntry>
				(surnameIndexPageHandler.Surnames, surnameCharacterIndexHandler,
					outputContext.SortCulture);

			surnameCharacterPager.RenderCollection();
			// Must be set before surnameIndexPager renders, because PageStart of surname page 1
			// appends this text.
			surnameIndexPageHandler.SurnameCharacterIndex = surnameCharacterIndexHandler.Html.ToString();
			var surnameIndexPager = new PagerByGroups<SurnameIndexEntry>
				(surnameIndexPageHandler.Surnames, surnameIndexPageHandler,
				 outputContext.SortCulture);

			surnameIndexPager.RenderCollection();
		}

		private List<NameIndexEntry> GetNames()
		{
			// One TagSetTag is reused for every filter evaluation, and its Tag is replaced before
			// each call.
			var tagSetTag = new TagSetTag(null!);
			var nameIndexEntries = new List<NameIndexEntry>();

			foreach (var person in Database.People)
			{
				// Only people who have an assigned page and a Normal inclusion contribute names.
				if (outputContext.PageAssignments.PageAssigned(person.ID) &&
					person.Included == PersonIncluded.Normal)
				{
					foreach (var tag in person.Tags)
					{
						if (tag is TagName tagName)
						{
							// Unlimited people get every name tag that passes the filters, plus
							// any primary name that fails them. Limited people get only their
							// first primary name, and the break skips their remaining tags.
							if (person.Limited == PersonLimited.Normal)
							{
								tagSetTag.Tag = tag;
								var participant = tag.Participants.Get(person);

								if (filters.Evaluate(participant, tagSetTag))
								{
									nameIndexEntries.Add(new NameIndexEntry(tagName,
										missingSurnameCharacter));
								}
								else if (tagName.Participants.IsPrimaryFor(person))
								{
									nameIndexEntries.Add(new NameIndexEntry(tagName,
										missingSurnameCharacter));
								}
							}
							else if (tagName.Participants.IsPrimaryFor(person))
							{
								nameIndexEntries.Add(new NameIndexEntry(tagName, missingSurnameCharacter));
								break;
							}
						}
					}
				}
			}

			nameIndexEntries.Sort(NameComparer);
			return nameIndexEntries;
		}

		/// <summary>
		/// Orders entries by index character, then surname, then given name, then birth date, then
		/// title. For example, "smith" and "Smith" tie on surname because that comparison ignores
		/// case, so their given names decide the order.
		/// </summary>
		public int NameComparer(NameIndexEntry a, NameIndexEntry b)
		{
			var rvalue = string.Compare(a.SurnameIndexCharacter.ToString(),
				b.SurnameIndexCharacter.ToString(), true, outputContext.SortCulture);

			if (rvalue != 0)
			{
				return rvalue;
			}

			rvalue = string.Compare(a.TagName.Parts["Surname"],
				b.TagName.Parts["Surname"], true, outputContext.SortCulture);

			if (rvalue != 0)
			{
				return rvalue;
			}

			// Given names use the default culture-sensitive, case-sensitive comparison, not the
			// sort culture used by the keys above.
			rvalue = string.Compare(a.TagName.Parts["Given"], b.TagName.Parts["Given"]);
	
			if (rvalue != 0)
			{
				return rvalue;
			}

			// Casting to Tag lets ?. yield null when there is no birth, and genDefaultDate is used
			// in that case.
			GenDateRange birthDate = ((Tag)a.TagName.Person.Birth)?.Date ?? GenDate.genDefaultDate;
			GenDateRange compareBirthDate = ((Tag)b.TagName.Person.Birth)?.Date ?? GenDate.genDefaultDate;
			rvalue = birthDate.CompareTo(compareBirthDate);

			if (rvalue != 0)
			{
				return rvalue;
			}

			rvalue = a.TagName.Parts["Title"].CompareTo(b.TagName.Parts["Title"]);
			return rvalue;
		}
	}
}
