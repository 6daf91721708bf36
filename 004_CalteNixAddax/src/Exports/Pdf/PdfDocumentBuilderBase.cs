/*
 * Builds a PDF in memory from a source object and a parameter using MigraDoc and PdfSharp.
 * GetPdfDocumentStream first calls PrepareDocument, which sets the base font size, registers the
 * shared styles and adds the single section with its margins, footers, optional logo header,
 * footnote rules and orientation. It then hands that document to the subclass's
 * CreateDocumentContent before rendering and saving it. Subclasses shape the common layout through
 * virtual hooks for font size, orientation, author, metadata and extra styles, and use the helpers
 * to size content against the usable page width.
 */
using System;
using System.IO;
using CalteNix.Addax.Additional;
using log4net;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.Rendering;
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace CalteNix.Addax.Exports.Pdf
{
	public abstract class PdfDocumentBuilderBase<TSource, TParam>
	{
		/// <summary>
		/// The logger is keyed on the open generic type, so every closed subclass writes to the
		/// same logger.
		/// </summary>
		private readonly ILog logger = LogManager.GetLogger(typeof (PdfDocumentBuilderBase<,>));

		/// <summary>
		/// Szerokość dokumentu w orientacji poziomej
		/// </summary>
		private const double PageWidthLandscape = 29.7;

		/// <summary>
		/// Szerokość dokumentu w orientacji pionowej
		/// </summary>
		private const double PageWidthPortrait = 21;

		/// <summary>
		/// Margins are in centimetres and are read both by PageSetup and by GetUsablePageWidth, so
		/// changing one here also changes the width subclasses lay out against.
		/// </summary>
		private const double MarginLeft = 1;
		private const double MarginRight = 1;
		private const double MarginTop = 2; // dlaczego margines górny jest taki duży? bo się nagłówek wyświetla (tzn. jak wczytamy logo)
		private const double MarginBottom = 2.5;

		/// <summary>
		/// The caller owns the returned stream, which is positioned at 0 and ready to read. Any
		/// exception is logged and rethrown with its original stack, so no partial stream is ever
		/// returned.
		/// </summary>
		public virtual Stream GetPdfDocumentStream(TSource source, TParam parameter)
		{
			try
			{
				Document document = PrepareDocument(source, parameter);
				// Content is added only after PrepareDocument, so the subclass can rely on the
				// styles and the first section already existing.
				CreateDocumentContent(document, source, parameter);

				// The true argument selects Unicode text encoding, so characters outside the ANSI
				// set, such as Polish letters, can be rendered.
				var pdfRenderer = new PdfDocumentRenderer(true) {Document = document};
				pdfRenderer.RenderDocument();

				var stream = new MemoryStream();
				// The false argument keeps the stream open after saving; without it the returned
				// MemoryStream would already be closed.
				pdfRenderer.PdfDocument.Save(stream, false);
				//stream.Position żeby nie trzeba było robić pózniej
				stream.Position = 0;
				return stream;
			}
			catch (Exception ex)
			{
				logger.Error("Error occured during creation of PDF file", ex);
				throw;
			}
		}

		/// <summary>
		/// Order matters here: the base style's font size is set before AddDefaultStyles so the
		/// derived styles inherit it, and AddCustomStyles runs last so subclass styles can build on
		/// or override the defaults.
		/// </summary>
		protected virtual Document PrepareDocument(TSource source, TParam parameter)
		{
			var document = new Document {Info = CreateDocumentInfo()};

			/*
				* Style define appearance of texts.
				* Document styles shouldn't have any direct paragraph, font or section formattings.
				* Styles inherit formats used by elements if style is explicitly defined for element.
			They formatises appearance of text even if it was specifed within elements.
				*/
			Style style = document.Styles[BaseStyle];
			// Every style registered below is based on BaseStyle, so this size flows into all of
			// them unless a style sets its own.
			style.Font.Size = GetContentFontSize(parameter);
			style.ParagraphFormat.LeftIndent = 0;
			style.ParagraphFormat.FirstLineIndent = 0;
			style.ParagraphFormat.SpaceBefore = 0;
			AddDefaultStyles(document, parameter);
			AddCustomStyles(document, source, parameter);

			// Each MigraDoc document needs at least one section.
			Section section = document.AddSection();
			//opcje zobacz tutaj: http://www.pdfsharp.net/wiki/Chapters.ashx?title=TheDocumentObjectModel_Sections
			section.PageSetup.LeftMargin = Unit.FromCentimeter(MarginLeft);
			section.PageSetup.RightMargin = Unit.FromCentimeter(MarginRight);
			section.PageSetup.TopMargin = Unit.FromCentimeter(MarginTop);
			section.PageSetup.BottomMargin = Unit.FromCentimeter(MarginBottom);

			string author = GetDocumentAuthorName(parameter);
			// The footer shows the author from the hook and the local time of generation,
			// formatted with the current culture.
			string footerText = string.Format("{0} - {1}", author, DateTime.Now);
			section.Footers.Primary.AddParagraph(footerText);
			// The same text goes into both the primary and the even-page footer, so it appears
			// whichever footer a page uses.
			section.Footers.EvenPage.AddParagraph(footerText);

			// The logo header is optional; when the file is missing the header stays empty, but
			// the 2 cm top margin is kept.
			if (File.Exists(Constants.AddaxLogoPath))
			{
				// Header with logo
				section.Headers.Primary.Format.SpaceBefore = 0;
				TextFrame headerTextFrame = section.Headers.Primary.AddTextFrame();
				// Negative frame margins pull the logo left and up into the page margin so it sits
				// above the body text.
				headerTextFrame.MarginLeft = Unit.FromCentimeter(-0.3);
				headerTextFrame.MarginTop = Unit.FromCentimeter(-1);
				Image logoImage = headerTextFrame.AddImage(Addax.Helpers.ImageHelper.PdfImageFromFile(Constants.AddaxLogoPath));
				logoImage.Height = Unit.FromCentimeter(0.8);
			}
			
			// Footer with page numer
			var pageNumberParagraph = new Paragraph();
			// The page field is filled with the current page number at render time.
			pageNumberParagraph.AddPageField();
			// page number align right
			pageNumberParagraph.Format.Alignment = ParagraphAlignment.Right;
			section.Footers.Primary.Add(pageNumberParagraph);
			// The even-page footer gets a clone, so each footer holds its own paragraph object
			// rather than sharing one instance.
			section.Footers.EvenPage.Add(pageNumberParagraph.Clone());

			// Set document style for footnotes
			document.FootnoteLocation = FootnoteLocation.BeneathText;
			// Footnotes print beneath the text and are numbered 1, 2, 3, restarting in each
			// section.
			document.FootnoteNumberingRule = FootnoteNumberingRule.RestartSection;
			document.FootnoteNumberStyle = FootnoteNumberStyle.Arabic;
			document.FootnoteStartingNumber = 1;

			var landscapeMode = IsInLandscapeMode(parameter);
			// Subclasses that size content should pass the same IsInLandscapeMode result to
			// GetUsablePageWidth, so that widths match this orientation.
			section.PageSetup.Orientation = landscapeMode ? Orientation.Landscape : Orientation.Portrait;

			return document;
		}

		protected virtual DocumentInfo CreateDocumentInfo()
		{
			// Fixed PDF metadata; override this to change the title, subject or author stored in
			// the file.
			return new DocumentInfo {Title = "Addax data", Subject = "Zawiera dane wyeksportowane z programu Addax", Author = "CalteNix"};
		}

		protected virtual double GetContentFontSize(TParam parameter)
		{
			// Base font size in points. Header styles add 1 or 2 to it, so the default gives 10,
			// 11 and 12 pt.
			return 10;
		}

		protected virtual string GetDocumentAuthorName(TParam parameter)
		{
			return "Addax";
		}

		protected virtual bool IsInLandscapeMode(TParam parameter)
		{
			return false;
		}

		/// <summary>
		/// Receives the document prepared above and must add the body; the output contains only
		/// what this method and PrepareDocument add.
		/// </summary>
		protected abstract void CreateDocumentContent(Document document, TSource source, TParam parameter);

		/// <summary>
		/// Empty hook that runs after the default styles are registered, so subclasses can add
		/// styles derived from them.
		/// </summary>
		protected virtual void AddCustomStyles(Document document, TSource source, TParam parameter)
		{
		}

		#region Helpers

		/// <summary>
		/// Zwraca długość wewnątrz marginesów 
		/// </summary>
		protected double GetUsablePageWidth(bool isInLandscapeMode)
		{
			// For example, landscape gives 29.7 - 1 - 1 = 27.7 cm and portrait gives 21 - 1 - 1 =
			// 19 cm, the width available for tables and columns.
			double pageWidth = isInLandscapeMode ? PageWidthLandscape : PageWidthPortrait;
			return pageWidth - MarginLeft - MarginRight;
		}

		protected TextMeasurement GetDocumentBaseTextMeasurement(Document document)
		{
			// Built once on the first call from a clone of the base style font and a 2000 x 2000
			// point measure context, then reused. Later calls return the same instance even for
			// another document, so the first document's base font governs every measurement this
			// builder makes.
			return baseTextMeasurement ??
			       (baseTextMeasurement = new TextMeasurement(XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards), document.Styles[BaseStyle].Font.Clone()));
		}
		private TextMeasurement baseTextMeasurement;

		/// <summary>
		/// Registers four named styles derived from BaseStyle and sized relative to the content
		/// font. With the default 10 pt, CenteredHeader2 is 12 pt bold, the two Header1 styles are
		/// 11 pt bold and RightAlignedNumber is 10 pt Arial.
		/// </summary>
		protected void AddDefaultStyles(Document document, TParam parameter)
		{
			var baseFontSize = GetContentFontSize(parameter);

			var centeredHeader2Style = new Style(CenteredHeader2Style, BaseStyle)
			{
				ParagraphFormat =
				{
					OutlineLevel = OutlineLevel.Level1,
					Alignment = ParagraphAlignment.Center,
					SpaceAfter = Unit.FromMillimeter(5)
				},
				Font =
				{
					Bold = true,
					Size = baseFontSize + 2
				}
			};

			var centeredHeader1Style = new Style(CenteredHeader1Style, BaseStyle)
			{
				ParagraphFormat =
				{
					OutlineLevel = OutlineLevel.Level1,
					Alignment = ParagraphAlignment.Center,
					SpaceAfter = Unit.FromMillimeter(5)
				},
				Font =
				{
					Bold = true,
					Size = baseFontSize + 1
				}
			};

			// Unlike the centred headers, this style also adds 7 mm of space before, which
			// separates a section from the content above it.
			var leftAlignedHeader1Style = new Style(LeftAlignedHeader1Style, BaseStyle)
			{
				ParagraphFormat =
				{
					OutlineLevel = OutlineLevel.Level1,
					Alignment = ParagraphAlignment.Left,
					SpaceAfter = Unit.FromMillimeter(5),
					SpaceBefore = Unit.FromMillimeter(7)
				},
				Font =
				{
					Bold = true,
					Size = baseFontSize + 1
				}
			};

			var rightAlignedNumberStyle = new Style(RightAlignedNumberStyle, BaseStyle)
			{
				ParagraphFormat =
				{
					OutlineLevel = OutlineLevel.Level1,
					Alignment = ParagraphAlignment.Right
				},
				Font = {Name = "Arial", Size = baseFontSize}
			};

			// Adding a style registers it in document.Styles under its name, which is how
			// paragraphs later refer to it through the style-name properties below.
			document.Add(centeredHeader2Style);
			document.Add(centeredHeader1Style);
			document.Add(leftAlignedHeader1Style);
			document.Add(rightAlignedNumberStyle);
		}

		#region Style names

		protected string BaseStyle
		{
			// Normal is MigraDoc's built-in default style, so document.Styles[BaseStyle] always
			// exists and every other style here inherits from it.
			get { return "Normal"; }
		}

		protected string CenteredHeader2Style
		{
			get { return "CenteredHeader2"; }
		}

		protected string CenteredHeader1Style
		{
			get { return "CenteredHeader1"; }
		}

		protected string LeftAlignedHeader1Style
		{
			get { return "LeftAlignedHeader1"; }
		}

		protected string RightAlignedNumberStyle
		{
			get { return "RightAlignedNumber"; }
		}

		#endregion

		#endregion
	}
}
