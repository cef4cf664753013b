using System;

namespace NationalInstruments.VeriStand.CommonUI
{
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
}
