/*
 * On a BackgroundWorker, re-emits each chapter whose VersionPerMode is set, and shows each chapter
 * title in the progress form passed as the worker argument.
 */
using GedSite;
using CalnoVia.Genealogy;
using CalnoVia.Properties;
using System;
using System.ComponentModel;

namespace GedcomPublisher
	{
	internal sealed class VariableChaptersMakerAsync
		{
		private readonly OutputContext outputContext;
		private readonly PropertiesContext _pc;
		private double progress;
		private double progressIncrement;

		private CalnoVia.Windows.FormProgress? progressForm;
		private BackgroundWorker? worker;
		private DoWorkEventArgs? doWorkEventArgs;
		
		public VariableChaptersMakerAsync(OutputContext outputContext)
			{
			this.outputContext = outputContext;
			_pc = outputContext.PropertiesContext;
			}

		public void DoWork(BackgroundWorker worker, DoWorkEventArgs e)
			{
			this.worker = worker;
			doWorkEventArgs = e;
			progressForm = e.Argument as CalnoVia.Windows.FormProgress;

			string message = _pc.GetName(@"ui.making-chapter");
			progress = 0;
			// For example, 4 chapters give steps of 25. Progress advances only for emitted
			// chapters, so skipped ones leave the total below 100.
			progressIncrement = 100.0 / outputContext.Chapters.Count;
			worker.ReportProgress(0);

			foreach (IChapter chapter in outputContext.Chapters)
				{
				// The message is set for every chapter, including chapters that are not emitted.
				progressForm!.Message = string.Format(message, chapter.GetPlainTitle());
				if (chapter.VersionPerMode)
					{
					chapter.EmitChapter(outputContext);
					// Cancellation is checked only after an emitted chapter; UpdateProgress then
					// marks the event arguments as cancelled.
					if (!UpdateProgress())
						break;
					}
				}
			}
		private bool UpdateProgress()
			{
			worker!.ReportProgress((int) Math.Truncate(progress += progressIncrement));
			if (!worker.CancellationPending)
				return true;
			doWorkEventArgs!.Cancel = true;
			return false;
			}
		}
	}
