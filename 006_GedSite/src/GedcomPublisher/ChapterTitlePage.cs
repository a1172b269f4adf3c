using System;
using System.IO;
using System.Text;
using System.Xml;
using GedSite;
using CalnoVia.Html;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	internal sealed class ChapterTitlePage : ChapterOther
	{
		/// <summary>
		/// Kept so that AddIdentifier can read the output's EPubFileMode.
		/// </summary>
		private readonly OutputContext outputContext;

		private const string kFileName = @"title-page.xhtml";

		public ChapterTitlePage(OutputContext outputContext, XmlElement valueElement)
			: base(outputContext, valueElement)
		{
			this.outputContext = outputContext;
			IncludeInToC = true;
		}

		public override string FileName => kFileName;

		public override bool RemoveIfFolderEmpty => false;

		public override bool VersionPerMode => true;
		
		public override void EmitChapter(OutputContext outputContext)
		{
			base.EmitChapter(outputContext);
			var buffer = new StringBuilder();
			Page page = new Page(outputContext, buffer)
			{
				Title = GetPlainTitle(),
				FileName = FileName,
				PageSet = outputContext.PageSets["pageset-content-only"],
				Number = 0
			};
			page.Html.IsXHtml = true;
			HtmlBuilder htmlBuilder = new HtmlBuilder
			{
				IsXHtml = true
			};

			htmlBuilder.TagOpenStart("div")
				.AttributeClass("gs-title-page".AsSpan())
				.TagOpenEnd();

			AddTagForProperty(htmlBuilder, "h1", "main.site-title", "gs-book-title");
			AddTagForProperty(htmlBuilder, "div", "main.site-subtitle", "gs-sub-title");
			AddTagForProperty(htmlBuilder, "div", "metadata.author", "gs-author");

			htmlBuilder.TagOpenStart("div")
				.AttributeClass("gs-meta-details".AsSpan())
				.TagOpenEnd();

			AddTagForProperty(htmlBuilder, "div", "metadata.copyright", "gs-copyright");
			AddPublisher(htmlBuilder);
			AddIdentifier(htmlBuilder);
			// Closes gs-meta-details, so the credit that follows sits directly in the outer
			// title-page div.
			htmlBuilder.TagClose();
			AddProgramCredit(htmlBuilder);
			// Closes the outer gs-title-page div.
			htmlBuilder.TagClose();

			page.Content.Append(htmlBuilder.StringBuilder);
			((PageSet)page.PageSet).RenderPage(page);
			
			var path = Path.Combine(_pc.Paths.OutputFolder(GedSitePaths.UserPagesFolderName), page.FileName);
			FileUtility.WriteAllText(path, buffer);
		}

		private void AddProgramCredit(HtmlBuilder html)
		{
			var program = $@"<a href=""https://www.genealogy-books.example"">{ApplicationInformation.ApplicationName}</a> v{ProgramVersion.ShortVersionString()}";
			var creditString = _pc.GetName(@"program.credit");
			html.TagOpenStart("div")
				.AttributeClass("gs-credit".AsSpan())
				.TagOpenEnd();
			// The credit setting is a composite format string whose {0} is replaced by the linked
			// program name and short version, so the localized text decides where the link
			// appears.
			html.AppendFormat(creditString, program);
			html.TagClose();
		}

		private void AddPublisher(HtmlBuilder html)
		{
			string publisher = _pc.File.GetValueString(@"metadata.publisher");
			// With no publisher name nothing is emitted, not even the prefix or the address.
			if (string.IsNullOrEmpty(publisher))
			{
				return;
			}

			html.TagOpenStart("div")
				.AttributeClass("gs-publisher".AsSpan())
				.TagOpenEnd();

			string prefix = _pc.GetStringsValue(@"strings-title-page.publisher-prefix");
			if (!string.IsNullOrEmpty(prefix))
			{
				// The prefix is added only when it is set, with a space between it and the
				// publisher name.
				html.Append(prefix.Suffix(" "));
			}

			html.Append(publisher);

			string publisherAddress = _pc.File.GetValueString(@"metadata.publisher-address");
			if (!string.IsNullOrEmpty(publisherAddress))
			{
				// The address follows the name after a comma, in its own span so it can be styled
				// separately.
				html.Append(", ");
				html.TagOpenStart("span")
					.AttributeClass("gs-Publisher-address".AsSpan())
					.TagOpenEnd();
					html.Append(publisherAddress);
				html.TagClose();
			}
			
			html.TagClose();
		}

		private void AddIdentifier(HtmlBuilder html)
		{
			// Nothing is emitted unless this chapter's own element enables include-identifier.
			if (!_pc.File.GetValueBoolean(ValueElement, @"item-chapter-title-page.include-identifier", false))
			{
				return;
			}

			var identifier = new Identifier(_pc, outputContext.EPubFileMode);
			// An identifier with no value is skipped; otherwise its type is upper-cased and shown
			// before a colon and the value.
			if (string.IsNullOrEmpty(identifier.Value))
			{
				return;
			}
			html.TagOpenStart("div")
				.AttributeClass("gs-identifier".AsSpan())
				.TagOpenEnd()
				.Append(identifier.Type.ToUpper()).Append(": ").Append(identifier.Value)
				.TagClose();
		}


		private void AddTagForProperty(HtmlBuilder html, string elementName, string key, string cssClass)
		{
			// A missing or empty setting produces no element at all, so no empty heading or div is
			// left on the page.
			string stringValueOrNull = _pc.File.GetValueString(key);
			if (!string.IsNullOrEmpty(stringValueOrNull))
			{
				html.TagOpenStart(elementName)
					.AttributeClass(cssClass.AsSpan())
					.TagOpenEnd()
					.Append(stringValueOrNull)
					.TagClose();
			}
		}
	}
}
