// Stands in for the outside data-file reader (namespaces NI.USI and
// NationalInstruments.CBSCommon.UsiDotNetApi): reads CSV files whose first row names the channels,
// optionally as "name [unit]", and whose other rows hold numbers (an empty cell is no sample).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NationalInstruments.VeriStand.Internal;
using NI.USI;

namespace NI.USI
{
    /// <summary>
    /// How a data file is opened.
    /// </summary>
    public enum tUsiOpenMode
    {
        /// <summary>Read only.</summary>
        eUsiOpenModeRead
    }
}

namespace NationalInstruments.CBSCommon.UsiDotNetApi
{
    /// <summary>
    /// A data file, read whole when opened: one channel group of the file's name holding a channel per column.
    /// </summary>
    public class UsiFile : IDisposable
    {
        private static readonly UsiDataPlugin[] plugins = { new UsiDataPlugin(new[] { "csv" }) };

        private readonly UsiChannelGroup[] channelGroups;

        /// <summary>
        /// Initializes a new instance of the <see cref="UsiFile"/> class by reading the file.
        /// </summary>
        /// <param name="path">The file's path.</param>
        /// <param name="mode">How to open it (only reading).</param>
        /// <exception cref="ArgumentException">The file is missing, unreadable, of no supported type or not well formed.</exception>
        public UsiFile(string path, tUsiOpenMode mode)
        {
            string local = PathUtilities.ToLocal(path) ?? string.Empty;
            string extension = Path.GetExtension(local).TrimStart('.');
            if (!plugins.Any(plugin => plugin.Extensions.Contains(extension, StringComparer.OrdinalIgnoreCase)))
            {
                throw new ArgumentException("No data plugin reads this file: " + path, nameof(path));
            }

            string[] lines;
            try
            {
                lines = File.ReadAllLines(local);
            }
            catch (IOException ex)
            {
                throw new ArgumentException("The data file can't be read: " + path, nameof(path), ex);
            }
            catch (UnauthorizedAccessException ex)
            {
                throw new ArgumentException("The data file can't be read: " + path, nameof(path), ex);
            }
            catch (NotSupportedException ex)
            {
                throw new ArgumentException("The data file can't be read: " + path, nameof(path), ex);
            }

            if (lines.Length == 0 || lines[0].Trim().Length == 0)
            {
                throw new ArgumentException("The data file has no header row: " + path, nameof(path));
            }

            string[] header = lines[0].Split(',');
            List<double>[] columns = header.Select(cell => new List<double>()).ToArray();
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                if (cells.Length > header.Length)
                {
                    throw new ArgumentException("A row of the data file has more cells than the header: " + path, nameof(path));
                }

                for (int column = 0; column < cells.Length; column++)
                {
                    if (cells[column].Trim().Length > 0)
                    {
                        columns[column].Add(Parse(cells[column], path));
                    }
                }
            }

            Regex nameAndUnit = new Regex(@"^(.*?)\s*\[(.*)\]$");
            UsiChannel[] channels = new UsiChannel[header.Length];
            for (int column = 0; column < header.Length; column++)
            {
                Match match = nameAndUnit.Match(header[column].Trim());
                channels[column] = match.Success
                    ? new UsiChannel(match.Groups[1].Value, match.Groups[2].Value.Trim(), columns[column].ToArray())
                    : new UsiChannel(header[column].Trim(), string.Empty, columns[column].ToArray());
            }

            this.Name = Path.GetFileName(local);
            this.channelGroups = new[] { new UsiChannelGroup(Path.GetFileNameWithoutExtension(local), channels) };
        }

        /// <summary>
        /// Gets the file's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the data plugins of this reader, one per file type it reads.
        /// </summary>
        /// <returns>The plugins.</returns>
        public static UsiDataPlugin[] GetDataPlugins()
        {
            return (UsiDataPlugin[])plugins.Clone();
        }

        /// <summary>
        /// Gets the file's channel groups.
        /// </summary>
        /// <returns>The channel groups.</returns>
        public UsiChannelGroup[] GetChannelGroups()
        {
            return (UsiChannelGroup[])this.channelGroups.Clone();
        }

        /// <summary>
        /// Closes the file: the channels' data can no longer be read; names and units stay.
        /// </summary>
        public void Dispose()
        {
            foreach (UsiChannel channel in this.channelGroups.SelectMany(group => group.GetChannels()))
            {
                channel.Close();
            }
        }

        private static double Parse(string cell, string path)
        {
            double value;
            if (!double.TryParse(cell, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                throw new ArgumentException("\"" + cell + "\" in the data file is not a number: " + path, nameof(path));
            }

            return value;
        }
    }

    /// <summary>
    /// A group of channels.
    /// </summary>
    public class UsiChannelGroup
    {
        private readonly UsiChannel[] channels;

        internal UsiChannelGroup(string name, UsiChannel[] channels)
        {
            this.Name = name;
            this.channels = channels;
        }

        /// <summary>
        /// Gets the group's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the group's channels.
        /// </summary>
        /// <returns>The channels.</returns>
        public UsiChannel[] GetChannels()
        {
            return (UsiChannel[])this.channels.Clone();
        }
    }

    /// <summary>
    /// A channel: a named series of numbers.
    /// </summary>
    public class UsiChannel
    {
        private double[] data;

        internal UsiChannel(string name, string unitString, double[] data)
        {
            this.Name = name;
            this.UnitString = unitString;
            this.data = data;
            this.DataCount = (ulong)data.Length;
        }

        /// <summary>
        /// Gets the channel's name.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// Gets the channel's unit ("" when none).
        /// </summary>
        public string UnitString { get; }

        /// <summary>
        /// Gets the number of values.
        /// </summary>
        public ulong DataCount { get; }

        /// <summary>
        /// Gets values of the channel.
        /// </summary>
        /// <param name="first">The index of the first value.</param>
        /// <param name="count">The number of values.</param>
        /// <returns>The values.</returns>
        /// <exception cref="ObjectDisposedException">The file is closed.</exception>
        /// <exception cref="ArgumentOutOfRangeException">The range goes past the last value.</exception>
        public double[] GetDataAsDouble(ulong first, ulong count)
        {
            if (this.data == null)
            {
                throw new ObjectDisposedException(nameof(UsiFile));
            }

            if (first > this.DataCount || count > this.DataCount - first)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }

            double[] values = new double[count];
            Array.Copy(this.data, (long)first, values, 0, (long)count);
            return values;
        }

        internal void Close()
        {
            this.data = null;
        }
    }

    /// <summary>
    /// A reader for one kind of data file.
    /// </summary>
    public class UsiDataPlugin
    {
        internal UsiDataPlugin(string[] extensions)
        {
            this.Extensions = extensions;
        }

        /// <summary>
        /// Gets the file extensions read, without dots.
        /// </summary>
        public string[] Extensions { get; }
    }
}
