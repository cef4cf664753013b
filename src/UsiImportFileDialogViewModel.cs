using System;
using System.ComponentModel;
using System.Windows.Data;
using System.Globalization;
using System.Collections.Generic;
using NationalInstruments.CBSCommon.UsiDotNetApi;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Converts an enum to a boolean.
    /// </summary>
    public sealed class EnumMatchToBooleanConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }

            // Compares the enum name with the parameter, ordinal and case-sensitive. For example,
            // MaxLength with parameter "MaxLength" gives true.
            string checkValue = value.ToString();
            string targetValue = parameter.ToString();
            return checkValue.Equals(targetValue, StringComparison.Ordinal);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }

            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            // Only true selects the enum named by the parameter; false leaves the source as it
            // is. Enum.Parse throws if that name is not defined in targetType.
            if (useValue)
            {
                return Enum.Parse(targetType, targetValue);
            }

            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Defines a selected replay setting.
    /// </summary>
    public class ChannelObject
    {
        private string channelGroupName;
        private ulong dataCount;
        private string pathName;
        private string channelName;
        private double[] dataPoints;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelObject"/> class.
        /// </summary>
        /// <param name="channelViewModel">Usi import file dialog view model associated.</param>
        /// <param name="dataCount">The number of data points.</param>
        /// <param name="data">The data in doubles.</param>
        /// <param name="unitString">The unit string of the channel's data.</param>
        public ChannelObject(UsiImportFileDialogViewModelBase channelViewModel, long dataCount, double[] data, string unitString)
        {
            this.channelGroupName = channelViewModel.Parent.DisplayName;
            // A negative count throws OverflowException.
            this.dataCount = Convert.ToUInt64(dataCount);
            this.channelName = channelViewModel.DisplayName;
            // For example, group "G1" and channel "Ch0" give "G1/Ch0". The view model's Parent
            // must be set, or these reads throw.
            this.pathName = channelViewModel.Parent.DisplayName + "/" + channelViewModel.DisplayName;
            // The array is kept as passed, not copied.
            this.dataPoints = data;
            UnitString = unitString;
        }

        /// <summary>
        /// Gets or sets the unit of the channel's data.
        /// </summary>
        public string UnitString { get; set; }

        /// <summary>
        /// Gets or sets the full path name for the channel.
        /// </summary>
        public string PathName
        {
            get
            {
                return pathName;
            }

            set
            {
                pathName = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of data points.
        /// </summary>
        public ulong DataCount
        {
            get
            {
                return dataCount;
            }

            set
            {
                dataCount = value;
            }
        }

        /// <summary>
        /// Gets or sets the name for the channel group or parent channel.
        /// </summary>
        public string ChannelGroupName 
        {
            get
            {
                return channelGroupName;
            }

            set
            {
                channelGroupName = value;
            }
        }

        /// <summary>
        /// Gets or sets the channel name.
        /// </summary>
        public string ChannelName
        {
            get
            {
                return channelName;
            }

            set
            {
                channelName = value;
            }
        }

        /// <summary>
        /// Gets the channel data points.
        /// </summary>
        /// <returns>An array of data points.</returns>
        public double[] GetDataPoints()
        {
            return dataPoints;
        }
    }

    /// <summary>
    /// Temporally class that stores the data for the Usi dialog.
    /// </summary>
    internal class RegisteredDataPlugins
    {
        private UsiDataPlugin[] dataPlugins;

        private List<string> extensions;

        /// <summary>
        /// Initializes a new instance of the <see cref="RegisteredDataPlugins"/> class.
        /// </summary>
        public RegisteredDataPlugins()
        {
            dataPlugins = UsiFile.GetDataPlugins();

            Extensions = new List<string>();
            foreach (UsiDataPlugin plugin in dataPlugins)
            {
                foreach (string extension in plugin.Extensions)
                {
                    Extensions.Add(extension);
                    // FileFilter starts null and grows to, for example, "*.dat;*.csv;" with a
                    // trailing semicolon. With no plugins it stays null. An extension offered by
                    // two plugins appears twice here and in Extensions.
                    FileFilter += "*." + extension + ";";
                }
            }
        }

        public List<string> Extensions
        {
            get { return extensions; }
            set { extensions = value; }
        }

        public string FileFilter { get; set; }
    }
}
