using System.Collections.ObjectModel;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Represents the final selection of a user in the <see cref="UsiImportFileDialog"/>.
    /// </summary>
    public class ChannelDataReplayObject
    {
        private ulong offset;
        private ulong length;
        private double linearScale;
        private double multiplicativeScale;
        private string filePath;
        private string rootName;
        private Collection<ChannelObject> channels;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelDataReplayObject"/> class.
        /// </summary>
        /// <param name="offset">Offset defined in the dialog.</param>
        /// <param name="length">Length defined in the dialog.</param>
        /// <param name="addScale">Additive scale for the data.</param>
        /// <param name="multiplicativeScale">Multiplicative scale for the data.</param>
        /// <param name="rootName">Root name of the replay object.</param>
        /// <param name="lengthOption">Selected option for the length of the data.</param>
        /// <param name="filePath">File path selected.</param>
        public ChannelDataReplayObject(ulong offset, ulong length, double addScale, double multiplicativeScale,
            string rootName, UsiImportFileDialogViewModel.LengthEnumOption lengthOption, string filePath)
        {
            // Starts empty. The returned collection is the live one, so callers add the selected
            // channels to it.
            channels = new Collection<ChannelObject>();
            this.offset = offset;
            this.filePath = filePath;

            // Max length stores 0 whatever length was passed, and clears IsSubsetLengthSelected.
            // For any other option the passed length is kept, and IsSubsetLengthSelected is not
            // set here.
            if (lengthOption == UsiImportFileDialogViewModel.LengthEnumOption.MaxLength)
            {
                IsSubsetLengthSelected = false;
                this.length = 0;
            }
            else
            {
                this.length = length;
            }

            // The additive scale is exposed as LinearScale.
            this.linearScale = addScale;
            this.multiplicativeScale = multiplicativeScale;
            this.rootName = rootName;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the sub length was selected in the dialog.
        /// </summary>
        public bool IsSubsetLengthSelected { get; set; }

        /// <summary>
        /// Gets the offset selected.
        /// </summary>
        public ulong Offset
        {
            get { return offset; }
        }

        /// <summary>
        /// Gets the length selected.
        /// </summary>
        public ulong Length
        {
            get { return length; }
        }

        /// <summary>
        /// Gets the linear scale for the data.
        /// </summary>
        public double LinearScale
        {
            get { return linearScale; }
        }

        /// <summary>
        /// Gets the multiplicative scale for the data.
        /// </summary>
        public double MultiplicativeScale
        {
            get { return multiplicativeScale; }
        }

        /// <summary>
        /// Gets the root name for the channels.
        /// </summary>
        public string RootName
        {
            get { return rootName; }
        }

        /// <summary>
        /// Gets the file path selected.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
        }

        /// <summary>
        /// Gets the channels selected.
        /// </summary>
        public Collection<ChannelObject> Channels
        {
            get { return channels; }
        }
    }
}
