/*
 * Draws a book title and author onto a cover image and saves the result as JPEG. The title size is
 * first estimated from the title's widest word, then reduced in 10% steps until the whole wrapped
 * title fits the layout box. The author uses three quarters of that size, capped at 75. All text
 * is white and right-aligned, with the title ending at the layout height and the author placed
 * below it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using CalnoVia.Utility;

namespace GedcomPublisher
{
	internal class CoverCreator
	{
		private static readonly ILogger log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod());

		public static void Create(string inputPath, string outputPath, string title, string author)
		{
			using (var stringFormat = new StringFormat()
			{
				Alignment = StringAlignment.Far,
				Trimming = StringTrimming.None
			})
			{
				using (Image image = Image.FromFile(inputPath))
				{
					using (Graphics g = Graphics.FromImage(image))
					{
						g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
						// The layout box is 80% of the image width and half its height; for
						// example, a 1600×2400 image gives a box of 1280×1200.
						SizeF layoutArea = GetLayoutArea(image.PhysicalDimension);
						Font font = new Font("Arial", 12f, FontStyle.Bold);

						// Sizing to the widest word makes sure that word fits on one line before
						// the full title is tried.
						string word = FindWidestWord(g, font, title, stringFormat);
						var fontSize = FindLargestFontSize(g, font, word, layoutArea, stringFormat);
						font.Dispose();

						while (true)
						{
							font = new Font("Arial", fontSize, FontStyle.Bold);
							var didFit = DrawStringIfFits(g, font, title, image.PhysicalDimension, stringFormat, true);
							font.Dispose();
							if (didFit)
							{
								break;
							}
							// Each failed attempt shrinks the size by 10%, truncated; for example,
							// 105 becomes 94.
							fontSize = (int)(fontSize * 0.9);
						}

						log.Info("Cover title font size = {0}", font.Size.ToString());

						// For example, a title at 94 gives an author size of 70, while a title at
						// 130 gives 97, which is capped to 75.
						font = new Font("Arial", System.Math.Min(75, (int)(fontSize * 0.75)));
						// The result is ignored, so an author line that doesn't fit is simply not
						// drawn.
						DrawStringIfFits(g, font, author, image.PhysicalDimension, stringFormat, false);
						font.Dispose();

						image.Save(outputPath, ImageFormat.Jpeg);
					}
				}
			}
		}

		private static SizeF GetLayoutArea(SizeF imageArea)
		{
			return new SizeF(imageArea.Width * 0.8f, imageArea.Height * 0.5f);
		}

		private static bool DrawStringIfFits(Graphics g, Font font, string s, SizeF imageArea, StringFormat stringFormat, bool top)
		{
			SizeF layoutArea = GetLayoutArea(imageArea);
			SizeF sizeF = MeasureString(g, font, s, layoutArea, stringFormat);
			// The text counts as fitting only if it is at least one unit shorter than the layout
			// box.
			if (sizeF.Height >= layoutArea.Height - 1f)
			{
				return false;
			}
			// The text box ends 50 units in from the right edge. The title's bottom sits at the
			// layout height, and the author starts 200 units below that.
			float x = imageArea.Width - sizeF.Width - 50f;
			float y = top ? layoutArea.Height - sizeF.Height : layoutArea.Height + 200f;
			g.DrawString(s, font, Brushes.White, new RectangleF(x, y, sizeF.Width, sizeF.Height), stringFormat);

			return true;
		}

		private static SizeF MeasureString(Graphics g, Font font, string s, SizeF layoutArea, StringFormat stringFormat)
		{
			int charactersFitted;
			int linesFilled;
			return g.MeasureString(s, font, layoutArea, stringFormat, out charactersFitted, out linesFilled);
		}

		private static string FindWidestWord(Graphics g, Font font, string s, StringFormat stringFormat)
		{
			// Words are split on single spaces and measured at 12 points; when two words tie, the
			// earlier one is kept.
			string[] words = s.Split(' ');
			float widestWordLength = 0f;
			string widestWord = string.Empty;
			SizeF proposedSize = new SizeF(10000f, 10000f);

			using (Font newFont = new Font(font.FontFamily, 12, font.Style))
			{
				foreach (string word in words)
				{
					SizeF size = g.MeasureString(word, newFont, proposedSize, stringFormat);
					if (size.Width > widestWordLength)
					{
						widestWordLength = size.Width;
						widestWord = word;
					}
				}
			}
			return widestWord;
		}


		private static int FindLargestFontSize(Graphics g, Font font, string word, SizeF layoutArea, StringFormat stringFormat)
		{
			int fontSize = 200;

			// Tries 200, 180, 162, 145 and so on, returning the first size at which the word fills
			// exactly one line; if none does, the loop ends at 12.
			while (fontSize > 12)
			{
				using (Font newFont = new Font(font.FontFamily, fontSize, font.Style))
				{
					int charactersFitted;
					int linesFilled;
					g.MeasureString(word, newFont, layoutArea, stringFormat, out charactersFitted, out linesFilled);
					if (linesFilled == 1)
					{
						return fontSize;
					}
				}

				// Drop it 10%, and try again
				fontSize = (int)(fontSize * 0.9);
			}
			return fontSize;
		}

	}
}
