/*
 * A user control that shows a tagged string in its inner panel. Whenever BBCodeString changes, the
 * panel is cleared and refilled with the trimmed text, rendered by BBCodeVisualizer.
 */
using System.Windows;
using System.Windows.Controls;

namespace NationalInstruments.VeriStand.CommonUI
{
    public partial class BBCodeViewer : UserControl
    {
        /// <summary>
        /// Defaults to an empty string and binds two-way by default. Every change runs
        /// BBCodeStringChanged.
        /// </summary>
        public static readonly DependencyProperty BBCodeStringProperty =
            DependencyProperty.Register("BBCodeString", typeof(string), typeof(BBCodeViewer), new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, BBCodeStringChanged));

        public BBCodeViewer()
        {
            this.InitializeComponent();
        }

        public string BBCodeString
        {
            get { return (string)GetValue(BBCodeStringProperty); }
            set { SetValue(BBCodeStringProperty, value); }
        }

        private static void BBCodeStringChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is BBCodeViewer)
            {
                var bbCodeViewer = d as BBCodeViewer;
                bbCodeViewer.UI_BBCodeViewer.ClearBBCode();
                // Null or empty text leaves the panel cleared.
                if (!string.IsNullOrEmpty((string)e.NewValue))
                {
                    bbCodeViewer.UI_BBCodeViewer.AddBBCodeFormattedText(((string)e.NewValue).Trim());
                }
            }
        }
    }
}
