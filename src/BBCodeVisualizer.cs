/*
 * Extension methods that render tagged text into WPF containers. A StackPanel gets one new
 * FlowDocumentScrollViewer per call, holding a document built by FlowDocumentParser. A TextBlock
 * gets the parsed runs appended to its inlines. The short overloads use Tahoma, size 11 and black.
 * Calls add to what is already there; only ClearBBCode empties a StackPanel.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace NationalInstruments.VeriStand.CommonUI
{
    public static class BBCodeVisualizer
    {
        public static void AddBBCodeFormattedText(this StackPanel stackPanel, string bbCodeText)
        {
            stackPanel.AddBBCodeFormattedText(bbCodeText, "Tahoma", 11, Colors.Black);
        }
        public static void AddBBCodeFormattedText(this StackPanel stackPanel, string bbCodeText, string defaultFontFamily, double defaultFontSize, Color defaultColor)
        {
            InternalAddBBCodeFormattedText(stackPanel, bbCodeText, defaultFontFamily, defaultFontSize, defaultColor);
        }
        public static void AddBBCodeFormattedText(this TextBlock textBlock, string bbCodeText)
        {
            textBlock.AddBBCodeFormattedText(bbCodeText, "Tahoma", 11, Colors.Black);
        }
        public static void AddBBCodeFormattedText(this TextBlock textBlock, string bbCodeText, string defaultFontFamily, double defaultFontSize, Color defaultColor)
        {
            InternalAddBBCodeFormattedText(textBlock, bbCodeText, defaultFontFamily, defaultFontSize, defaultColor);
        }
        /// <summary>
        /// Removes every child, including any that these methods did not add.
        /// </summary>
        public static void ClearBBCode(this StackPanel stackPanel)
        {
            stackPanel.Children.Clear();
        }
        private static void InternalAddBBCodeFormattedText(TextBlock textBlock, string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            // Appends, so text from earlier calls stays in front.
            textBlock.Inlines.AddRange(CreateRun(bbCodeText, fontFamily, fontSize, color));
        }
        private static void InternalAddBBCodeFormattedText(StackPanel stackPanel, string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            stackPanel.Children.Add(CreateFlowDocumentScrollViewer(bbCodeText, fontFamily, fontSize, color));
        }
        private static FlowDocumentScrollViewer CreateFlowDocumentScrollViewer(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            // With both scrollbars disabled, the viewer shows the document without scrolling
            // inside the panel.
            var flowDocumentScrollViewer = new FlowDocumentScrollViewer
                                               {
                                                   VerticalScrollBarVisibility = ScrollBarVisibility.Disabled,
                                                   HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled
                                               };
            flowDocumentScrollViewer.Document = FlowDocumentParser.GetFlowDocument(bbCodeText, fontFamily, fontSize, color);
            return flowDocumentScrollViewer;
        }

        /// <summary>
        /// Builds a bare paragraph with the same runs as the document path, without a document
        /// around it.
        /// </summary>
        private static Paragraph CreateParagraph(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            return FlowDocumentParser.GetParagraph(bbCodeText, fontFamily, fontSize, color);
        }

        private static List<Run> CreateRun(string bbCodeText, string fontFamily, double fontSize, Color color)
        {
            return FlowDocumentParser.GetRun(bbCodeText, fontFamily, fontSize, color);
        }
    }
}
