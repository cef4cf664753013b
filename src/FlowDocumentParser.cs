/*
 * Turns tagged text into WPF flow content. The constructor fills in the default font and size,
 * then parses the text once with BBCodeParsing. The static helpers each build a parser and return
 * a whole FlowDocument, a single Paragraph or a list of Runs. Each parsed piece becomes one Run
 * through CreateRunObject, which starts from the parser's defaults and applies the piece's tags.
 */
using NationalInstruments.VeriStand.Internal;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;

namespace NationalInstruments.VeriStand.CommonUI
{
    internal class FlowDocumentParser
    {
        private string unformattedBBCodeText;

        public SolidColorBrush Color
        {
            get;
            set;
        }

        private List<BBCodeData> formattedBBCodeText;

        private FlowDocument flowDocument;
        public FlowDocument FormattedFlowDocument
        {
            get { return flowDocument; }
        }

        public double FontSize
        {
            set;
            get;
        }
        public string FontFamily
        {
            get;
            set;
        }
        /// <summary>
        /// The constructors don't set this, so paragraphs get the enum's default, Left, and the
        /// static helpers never change it.
        /// </summary>
        public TextAlignment TextAlignment
        {
            get;
            set;
        }

        /// <summary>
        /// The empty family and the size of 0 are replaced by Tahoma and 12 in the other
        /// constructor.
        /// </summary>
        public FlowDocumentParser(string originalBBCodeText) : this(originalBBCodeText, string.Empty, 0, Colors.Black)
        {
        }
        
        public FlowDocumentParser(string originalBBCodeText, string fontFamily, double fontSize, Color color)
        {
            if (string.IsNullOrEmpty(fontFamily))
            {
                fontFamily = "Tahoma";
            }
            // Only a size of exactly 0 is replaced by the default.
            if (fontSize == 0)
            {
                fontSize = 12;
            }
            FontFamily = fontFamily;
            FontSize = fontSize;
            // Every run starts with this color; a color tag overrides it for its own run.
            Color = new SolidColorBrush(color);

            this.unformattedBBCodeText = originalBBCodeText;

            // Parsing happens here, once. A null text gives an empty list and therefore no runs.
            formattedBBCodeText = originalBBCodeText.BBCodeParsing();
        }
        public static FlowDocument GetFlowDocument(string bbCodeText)
        {
            var parser = new FlowDocumentParser(bbCodeText);
            parser.GenerateFlowDocument();
            return parser.FormattedFlowDocument;
        }
        public static FlowDocument GetFlowDocument(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            var parser = new FlowDocumentParser(bbCodeText, fontFamily, fontSize, color);
            parser.GenerateFlowDocument();
            return parser.FormattedFlowDocument;
        }
        /// <summary>
        /// Gives the same runs as GetFlowDocument, but with no surrounding document and no padding
        /// change.
        /// </summary>
        public static Paragraph GetParagraph(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            var parser = new FlowDocumentParser(bbCodeText, fontFamily, fontSize, color);
            Paragraph paragraph = new Paragraph();
            paragraph.TextAlignment = parser.TextAlignment;
            foreach (BBCodeData data in parser.formattedBBCodeText)
            {
                parser.AddSection(paragraph, data);
            }
            return paragraph;
        }
        /// <summary>
        /// Gives one Run per parsed piece, with no paragraph; tags apply the same way.
        /// </summary>
        public static List<Run> GetRun(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            var parser = new FlowDocumentParser(bbCodeText, fontFamily, fontSize, color);
            List<Run> runs = new List<Run>();
            foreach (BBCodeData data in parser.formattedBBCodeText)
            {
                runs.Add(parser.CreateRunObject(data));
            }
            return runs;
        }
        /// <summary>
        /// Tags are applied in dictionary order on top of the default font, size and color.
        /// </summary>
        private Run CreateRunObject(BBCodeData bbCodeData)
        {
            var run = new Run(bbCodeData.Text);
            run.FontFamily = new FontFamily(FontFamily);
            run.FontSize = FontSize;
            run.Foreground = Color;

            foreach (var data in bbCodeData.BBCodes)
            {
                switch (data.Key)
                {
                    // A piece that follows "<br>" begins on a new line. For example, "a<br>b"
                    // gives the runs "a" and newline + "b". A trailing "<br>" gives an empty run
                    // holding just the newline.
                    case BBCode.br:
                        run.Text = Environment.NewLine + run.Text;
                        break;
                    case BBCode.b:
                        run.FontWeight = FontWeights.Bold;
                        break;
                    case BBCode.color:
                        // BrushConverter reads color names such as "Red" and hex forms such as
                        // "#FF0000". A value it can't read is reported through
                        // Debugging.Print2Screen, and the run keeps the default color.
                        BrushConverter converter = new BrushConverter();
                        SolidColorBrush brush = null;

                        try
                        {
                            brush = converter.ConvertFromString(data.Value) as SolidColorBrush;
                        }
                        catch
                        {
                            Debugging.Print2Screen(string.Format("The following bbCode value was tried to be converted to a color: {0}.", data.Value));
                        }
                        if (brush != null)
                        {
                            run.Foreground = brush;
                        }
                        break;
                    case BBCode.fontfamily:
                        // Font family and size tags apply to their own run only; the parser's
                        // defaults stay for the runs after the tag is closed.
                        run.FontFamily = new FontFamily(data.Value);
                        break;
                    case BBCode.fontsize:
                        // A size that is not a positive number is ignored; the run keeps the
                        // default size.
                        double fontSize;
                        // TryParse follows the current culture, so "14" sets 14, while "-3" or
                        // "abc" leave the default.
                        if (double.TryParse(data.Value, out fontSize) && fontSize > 0)
                        {
                            run.FontSize = fontSize;
                        }
                        break;
                    case BBCode.i:
                        run.FontStyle = FontStyles.Italic;
                        break;
                    case BBCode.u:
                        run.TextDecorations = TextDecorations.Underline;
                        break;
                    case BBCode.none:
                    default:
                        break;
                }
            }

            return run;
        }
        private void GenerateFlowDocument()
        {
            flowDocument = new FlowDocument();

            // Zero page padding lets the text sit flush in its viewer.
            flowDocument.PagePadding = new Thickness(0);

            Paragraph paragraph = new Paragraph();
            paragraph.TextAlignment = TextAlignment;
            flowDocument.Blocks.Add(paragraph);

            foreach (var data in formattedBBCodeText)
            {
                AddSection(paragraph, data);
            }
        }
        private void AddSection(Paragraph paragraph, BBCodeData bbCodeData)
        {
            paragraph.Inlines.Add(CreateRunObject(bbCodeData));
        }
        private void HyperLinkNavigation(object sender, RequestNavigateEventArgs e)
        {
            // Hands the link's absolute URI to Process.Start and marks the event handled, so it is
            // not routed further.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
