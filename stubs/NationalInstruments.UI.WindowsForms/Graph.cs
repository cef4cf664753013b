// Stands in for the third-party Windows Forms graph component that the import dialog's preview
// uses: the graph and legend controls, their plots, axes and legend items, and the licensing call
// made before they are created. A renderer is not rebuilt: the controls hold what they are given
// and draw nothing. The licensing stand-in makes and checks no key.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace NationalInstruments.UI
{
    /// <summary>
    /// How the points of a plot are marked.
    /// </summary>
    public enum PointStyle
    {
        /// <summary>
        /// No marker: the line only.
        /// </summary>
        None,

        /// <summary>
        /// A filled circle at each point.
        /// </summary>
        SolidCircle
    }

    /// <summary>
    /// The x axis a plot is drawn against.
    /// </summary>
    public class XAxis
    {
    }

    /// <summary>
    /// The y axis a plot is drawn against.
    /// </summary>
    public class YAxis
    {
    }

    /// <summary>
    /// A plot of a graph.
    /// </summary>
    public class Plot : IDisposable
    {
        /// <summary>
        /// Gets or sets how the points of the plot are marked.
        /// </summary>
        public PointStyle PointStyle { get; set; }

        /// <summary>
        /// Releases the plot.
        /// </summary>
        public virtual void Dispose()
        {
        }
    }

    /// <summary>
    /// A plot of evenly spaced y values.
    /// </summary>
    public class WaveformPlot : Plot
    {
        /// <summary>
        /// Gets the y values last plotted.
        /// </summary>
        internal double[] Data { get; private set; } = new double[0];

        /// <summary>
        /// Gets or sets the x axis the plot is drawn against.
        /// </summary>
        public XAxis XAxis { get; set; }

        /// <summary>
        /// Gets or sets the y axis the plot is drawn against.
        /// </summary>
        public YAxis YAxis { get; set; }

        /// <summary>
        /// Plots <paramref name="count"/> values of <paramref name="data"/> from
        /// <paramref name="start"/> on, the first at x <paramref name="xStart"/> and each next one
        /// <paramref name="xIncrement"/> further.
        /// </summary>
        /// <param name="data">the values to take the plotted ones from</param>
        /// <param name="start">the index of the first value plotted</param>
        /// <param name="count">the number of values plotted</param>
        /// <param name="xStart">the x of the first value</param>
        /// <param name="xIncrement">the x step between two values</param>
        public void PlotY(double[] data, int start, int count, double xStart, double xIncrement)
        {
            double[] values = new double[count];
            Array.Copy(data, start, values, 0, count);
            this.Data = values;
        }
    }

    /// <summary>
    /// The waveform plots of a graph, or a list of plots made ready for one.
    /// </summary>
    public class WaveformPlotCollection : Collection<WaveformPlot>
    {
        /// <summary>
        /// Adds each of <paramref name="plots"/> in turn.
        /// </summary>
        /// <param name="plots">the plots to add</param>
        public void AddRange(IEnumerable<WaveformPlot> plots)
        {
            foreach (WaveformPlot plot in plots)
            {
                this.Add(plot);
            }
        }
    }

    /// <summary>
    /// One line of a legend: a plot and the text that names it.
    /// </summary>
    public class LegendItem : IDisposable
    {
        /// <summary>
        /// Gets or sets the plot the item names.
        /// </summary>
        public Plot Source { get; set; }

        /// <summary>
        /// Gets or sets the text shown for the plot.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Releases the item.
        /// </summary>
        public void Dispose()
        {
        }
    }

    /// <summary>
    /// The items of a legend, or a list of items made ready for one.
    /// </summary>
    public class LegendItemCollection : Collection<LegendItem>
    {
        /// <summary>
        /// Adds each of <paramref name="items"/> in turn.
        /// </summary>
        /// <param name="items">the items to add</param>
        public void AddRange(IEnumerable<LegendItem> items)
        {
            foreach (LegendItem item in items)
            {
                this.Add(item);
            }
        }
    }
}

namespace NationalInstruments.UI.WindowsForms
{
    /// <summary>
    /// A graph of waveform plots.
    /// </summary>
    public class WaveformGraph : Control
    {
        /// <summary>
        /// Gets the plots shown.
        /// </summary>
        public WaveformPlotCollection Plots { get; } = new WaveformPlotCollection();

        /// <summary>
        /// Gets the x axes of the graph.
        /// </summary>
        public Collection<XAxis> XAxes { get; } = new Collection<XAxis>();

        /// <summary>
        /// Gets the y axes of the graph.
        /// </summary>
        public Collection<YAxis> YAxes { get; } = new Collection<YAxis>();
    }

    /// <summary>
    /// A list that names the plots of a graph.
    /// </summary>
    public class Legend : Control
    {
        /// <summary>
        /// Gets the items shown, one a line.
        /// </summary>
        public LegendItemCollection Items { get; } = new LegendItemCollection();
    }
}

namespace NationalInstruments.Restricted
{
    /// <summary>
    /// The licensing of the graph controls.
    /// </summary>
    public static class LicenseProviderBase
    {
        /// <summary>
        /// Registers the calling assembly's key. The stand-in needs no key, so it does nothing.
        /// </summary>
        /// <param name="key">the calling assembly's key</param>
        public static void RegisterNIAssembly(string key)
        {
        }
    }
}
