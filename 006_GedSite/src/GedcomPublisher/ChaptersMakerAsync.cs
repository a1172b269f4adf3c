using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using GedSite;
using GedSite.Scripting;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using CalnoVia.Scripting;
using CalnoVia.Utility;
using CalnoVia.Windows;

namespace GedcomPublisher;

/// <summary>
/// Provides a worker that is built off a <see cref="OutputContext"/> and instructs it
/// to render its chapters in the site. A progress dialog is shown to track the progress
/// as the chapters are being processed.
/// </summary>
internal sealed class ChaptersMakerAsync : IRenderPerson
{
    /// <summary>
    /// Gets our logger instance
    /// </summary>
    private static readonly ILogger log = LogManager.GetLogger(MethodBase.GetCurrentMethod());

    /// <summary>
    /// The format that we're using to render the site
    /// </summary>
    private readonly Format format;

    /// <summary>
    /// The output context of the app
    /// </summary>
    private readonly OutputContext _oc;

    /// <summary>
    /// The properties context of the app.
    /// </summary>
    private readonly PropertiesContext _pc;

    /// <summary>
    /// The person entries of the output. They should be the same
    /// objects as the ones stored in <see cref="OutputContext"/>; they're just
    /// a tad bit more convenient to have here.
    /// </summary>
    private readonly List<PersonEntry> _personEntries;

    /// <summary>
    /// Gets the current set of person information used to implement a tag set query
    /// </summary>
    private readonly List<TagSetTag> tags;

    /// <summary>
    /// Gets or sets the progress indicator
    /// </summary>
    private double progress;

    /// <summary>
    /// Gets or sets the progress increment
    /// </summary>
    private double progressIncrement;

    /// <summary>
    /// Gets or sets the tag sets to display in the output
    /// </summary>
    private List<PersonEntryTagSet> tagSets;

    /// <summary>
    /// Gets or sets the predicates we use to filter the tags to select from
    /// </summary>
    private List<ITagSetPredicate> filters;

    /// <summary>
    /// Gets or sets our dialog's reference
    /// </summary>
    private FormProgress progressForm;

    /// <summary>
    /// Gets or sets our background worker
    /// </summary>
    private BackgroundWorker worker;

    /// <summary>
    /// Gets or sets our background worker's <see cref="DoWorkEventArgs"/>
    /// </summary>
    private DoWorkEventArgs doWorkEventArgs;

    /// <summary>
    /// Initializes a new instance of the <see cref="ChaptersMakerAsync" /> class.
    /// </summary>
    /// <param name="outputContext">The output context we are to build the output for</param>
    public ChaptersMakerAsync(OutputContext outputContext)
    {
        _oc = outputContext;
        _pc = outputContext.PropertiesContext;

        tags = [];

        AddTagFilters();

        // create the person entries
        outputContext.SetPersonEntries();
        _personEntries = outputContext.PersonEntries;

        format = GetFormat();

        PrepareTagSets();
    }

    /// <summary>
    /// The DoWork function will run on the background thread; it's the
    /// BackgroundWorker thread procedure.
    /// </summary>
    /// <param name="worker">The worker thread requesting the work.</param>
    /// <param name="e">Worker thread argument object.</param>
    public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
    {
        // save our parameters in our attributes so we don't have to always
        // pass a ton of arguments (common).
        this.worker = worker;
        doWorkEventArgs = e;

        // the progress dialog is passed in as the worker argument
        // (remember we're in another thread here!).
        progressForm = e.Argument as FormProgress;
        string fmtMakingTopic = _pc.GetName("ui.making-chapter");

        // update progress as we go along since this can take a while
        progress = 0.0;
        progressIncrement = 100.0 / _oc.Chapters.Count;
        worker.ReportProgress(0);

        // make each chapter
        foreach (IChapter chapterX in _oc.Chapters)
        {
            progressForm.Message =
                string.Format(fmtMakingTopic, chapterX.GetPlainTitle());

            if (chapterX is Chapter chapter)
            {
                chapter.RenderPerson = this;
            }

            chapterX.EmitChapter(_oc);

            if (!UpdateProgress())
            {
                break;
            }
        }
    }

    /// <summary>
    /// Render the person to our output
    /// </summary>
    /// <param name="page">The output page.</param>
    /// <param name="html">The HTML context to render onto.</param>
    /// <param name="person">The person.</param>
    /// <param name="pageBreak">if set to <c>true</c> it further separates the person as its own page.</param>
    public void RenderPerson(
        Page page,
        CalnoVia.Html.HtmlBuilder html,
        Person person,
        bool pageBreak)
    {
        _oc.Subject = person;

        PrepareTags(person);
        SelectTags(person);

        PersonEntrySubject subject = new(_oc, person);

        _oc.CitationReferences = subject.CitationReferences;

        foreach (PersonEntry personEntry in _oc.PersonEntries)
        {
            personEntry.AddFormatData(subject);
        }

        FormatDataPersonSubject personSubject = new(
                        person,
                        person.Name.Format(null, PartsFormatType.Normal),
                        _oc.DateFormats.SubjectLifespan.Format(
                            person.Birth,
                            person.Death))
        {
            PageBreak = pageBreak
        };

        format.RenderPerson(page, html, personSubject, subject.DataRecords);

        tags.Clear();

        _oc.CitationReferences = null;
    }

    /// <summary>
    /// Adds the tag filters.
    /// </summary>
    private void AddTagFilters()
    {
        filters = [];

        // ignore name tags for age calcs
        filters.AddFilter(new TagSetPredicatePrimaryName());

        // let tag type predicate strategy eliminate tags we don't want
        filters.AddFilter(new TagSetPredicateTagType(_pc));
    }

    /// <summary>
    /// Gets the tag sets as defined by the output contex.
    /// The tag sets are selected in Selection Priority order.
    /// </summary>
    private void PrepareTagSets()
    {
        tagSets = [];

        // we'll use the display sequence as the index into our output parts
        // selection sequence will be the index into our selection loop
        // by the time we're done DS=SS for our selection
        foreach (PersonEntry item in _oc.PersonEntries)
        {
            if (item is PersonEntryTagSet tagSetItem)
            {
                tagSetItem.DisplaySequence = tagSets.Count;
                tagSets.Add(item as PersonEntryTagSet);
            }
        }

        tagSets.Sort();

        if (log.IsInfoEnabled)
        {
            log.Info("TagSet selection sequence:");
            foreach (PersonEntryTagSet tagSet in tagSets)
            {
                log.Info(
                    "SP={1} DS={2} Set={0}",
                    tagSet.Title,
                    tagSet.SelectionPriority.ToString(),
                    tagSet.DisplaySequence.ToString());
            }
        }
    }

    /// <summary>
    /// Extract tags for our selection algorithm
    /// </summary>
    /// <param name="person">The person.</param>
    private void PrepareTags(Person person)
    {
        for (int ti = 0; ti < person.Tags.Count; ti++)
        {
            TagSetTag tst = new(person.Tags[ti]);
            Participant pp = person.Tags[ti].Participants.Get(person);

            // keep the tag only if the filters accept it
            if (filters.Evaluate(pp, tst))
            {
                tags.Add(tst);
            }
        }
    }

    /// <summary>
    /// Based upon the filters, we select the associated tags from the filtered
    /// tag set.
    /// </summary>
    /// <param name="person">The person.</param>
    private void SelectTags(Person person)
    {
        for (int si = 0; si < tagSets.Count; si++)
        {
            tagSets[si].SelectTags(person, tags);
        }
    }

    /// <summary>
    /// Gets the format script used to render people.
    /// </summary>
    /// <returns>The initialized format.</returns>
    private Format GetFormat()
    {
        PrepareWithTemplate smt = new(
            _pc.FolderSet,
            "Templates\\format-template.cs");

        string name = _pc.File.GetValueString("format.format") + ".cs";

        Format f = ScriptManager.GetFormatScript(
                Format.GetFormatFilePath(_pc, name),
                smt);

        f.Initialize(_oc, GetChildListFormat());

        return f;
    }

    /// <summary>
    /// Get the CL format we're going to use if it's defined in the
    /// chapters. There should be only one of these.
    /// </summary>
    private GedSite.ChildListFormat GetChildListFormat()
    {
        for (int pi = 0; pi < _personEntries.Count; pi++)
        {
            if (_personEntries[pi] is PersonEntryFamilySections famSectionsItem)
            {
                return famSectionsItem.ChildListFormat;
            }
        }

        return GedSite.ChildListFormat.Default;
    }

    /// <summary>
    /// Reports the next step of progress and probes the worker thread state for cancellation.
    /// </summary>
    /// <returns>Returns <c>true</c> if we continue to process 
    /// <c>DoWork</c>; else <c>false</c> if cancellation is pending.</returns>
    private bool UpdateProgress()
    {
        // report progress and then test the cancel flag
        // if the cancel pending flag is set then break
        worker.ReportProgress((int)System.Math.Truncate(progress += progressIncrement));
        if (worker.CancellationPending)
        {
            doWorkEventArgs.Cancel = true;
            return false;
        }

        return true;
    }
}
