/*
 * Backs a dialog that imports channels from a USI file: GetTreeViewModel wraps the file's root in
 * a tree, GetCheckedItems collects the checked channels, and every change to offset, length,
 * scaling or the graph window runs CheckOffsetAndLength. That check tests each checked channel
 * against its data count, marks the bound offset and subset text boxes invalid, and, when every
 * channel passes, starts a BackgroundWorker that reads, scales and plots the data. The worker
 * hands its plots back through the preview grid's dispatcher, and UpdateGraph drops them if that
 * worker was cancelled by a newer check. ChannelsValid is reported through BooleanPropertyChanged,
 * not PropertyChanged, and GetDataReplayObject packages the final settings with the scaled data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using NationalInstruments.CBSCommon.UsiDotNetApi;
using NationalInstruments.UI;
using NationalInstruments.UI.WindowsForms;
using NationalInstruments.VeriStand.CommonUI.Properties;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// It declares no dependency properties; all state sits in plain fields, some of which
    /// BackgroundWorker_DoWork reads from the worker thread while the UI thread can still change
    /// them.
    /// </summary>
    public class UsiImportFileDialogViewModel : DependencyObject, INotifyPropertyChanged, IDisposable
    {
        #region Enumerations

        /// <summary>
        /// MaxLength reads each channel whole from sample 0; SubsetLength reads Length samples
        /// starting at Offset and is the only mode that CheckIfValidOffsetAndLength validates.
        /// </summary>
        public enum LengthEnumOption
        {
            MaxLength,
            SubsetLength,
        }

        #endregion

        #region Fields
        private ObservableCollection<UsiImportFileDialogViewModelBase> rootModel;
        private UsiImportFileDialogViewModelBase root;
        private ulong offset;
        private ulong length;
        private string filePath;
        private double additiveScaling;
        private double multiplicativeScaling;
        private LengthEnumOption lengthOption;
        private bool isMoreOptionsExpanded;
        /// <summary>
        /// Checked channels that failed the last offset or length check; both lists are cleared and
        /// rebuilt on every CheckOffsetAndLength.
        /// </summary>
        private Collection<UsiImportFileDialogViewModelBase> invalidOffsetChannels;
        private Collection<UsiImportFileDialogViewModelBase> invalidLengthChannels;
        private bool channelsValid;
        /// <summary>
        /// While true, a subset that runs past a channel's end is shortened to fit instead of being
        /// flagged as an invalid length.
        /// </summary>
        private bool coerceLength;
        private bool channelsSelected;
        private bool datapointsEnabled;
        private ChannelDataReplayObject dataObject;
        /// <summary>
        /// Refilled by GetCheckedItems; the worker receives a copy, so refilling it does not
        /// disturb a running preview.
        /// </summary>
        private Collection<UsiImportFileDialogViewModelBase> checkedItems;

        private BackgroundWorker backgroundWorker;
        /// <summary>
        /// Taken from the preview grid; when no grid is given it stays null and worker results are
        /// never delivered to the graph.
        /// </summary>
        private Dispatcher gridDispatcher;
        private WaveformGraph graph;
        private WaveformPlot plot;
        private Legend legend;
        private LegendItem legendItem;
        private Grid dataPreviewGrid;
        private TextBox subsetTextbox;
        private TextBox offsetTextbox;

        /// <summary>
        /// Sample index window shown on the graph, inclusive at both ends; SetDefaults sets 0 to
        /// 1000 without raising change events.
        /// </summary>
        ulong graphStartPoint;
        ulong graphEndPoint;
        #endregion

        #region Constructors

        /// <summary>
        /// Only the referenced controls are stored; none of the ref parameters is assigned back. A
        /// null grid leaves gridDispatcher null.
        /// </summary>
        public UsiImportFileDialogViewModel(ref WaveformGraph graph, ref Legend legend, ref Grid dataPreviewGrid, ref TextBox offset, ref TextBox subset)
        {
            this.graph = graph;
            this.legend = legend;
            this.dataPreviewGrid = dataPreviewGrid;
            
            if(this.dataPreviewGrid!= null) gridDispatcher = this.dataPreviewGrid.Dispatcher;
            this.offsetTextbox = offset;
            this.subsetTextbox = subset;

            checkedItems = new Collection<UsiImportFileDialogViewModelBase>();
            invalidOffsetChannels = new Collection<UsiImportFileDialogViewModelBase>();
            invalidLengthChannels = new Collection<UsiImportFileDialogViewModelBase>();
            rootModel = new ObservableCollection<UsiImportFileDialogViewModelBase>();
            // Runs last because it clears the collections created just above.
            SetDefaults();
        }

        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<BooleanEventArgs> BooleanPropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// The start must not pass the end, so widening the window to the right means raising
        /// GraphEndPoint first: with 0 to 1000, setting the start to 1200 throws. Each accepted
        /// value rechecks the settings and so restarts the preview.
        /// </summary>
        public ulong GraphStartPoint
        {
            get { return graphStartPoint; }
            set
            {
                if (value > graphEndPoint)
                    throw new ArgumentException("Start point cannot be greater than end point");
            
                graphStartPoint = value;
                CheckOffsetAndLength();
                OnPropertyChanged("GraphStartPoint");
                OnPropertyChanged("GraphEndPoint");

            }
        }

        /// <summary>
        /// Mirror of GraphStartPoint: a value below the start throws, and an accepted one rechecks
        /// and replots.
        /// </summary>
        public ulong GraphEndPoint
        {
            get { return graphEndPoint; }
            set
            {
                if (value < graphStartPoint)
                    throw new ArgumentException("End point cannot be lesser than start point");

                graphEndPoint = value;
                CheckOffsetAndLength();
                OnPropertyChanged("GraphEndPoint");
                OnPropertyChanged("GraphStartPoint");

            }
        }

        /// <summary>
        /// True until the first subset check with checked channels seeds Length from the shortest
        /// of them; SetDefaults turns it back on.
        /// </summary>
        public bool First { get; set; }

        public Collection<UsiImportFileDialogViewModelBase> CheckedItems
        {
            get 
            { 
                return checkedItems; 
            }
        }

        public ChannelDataReplayObject DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

        public LengthEnumOption LengthOption
        {
            get { return lengthOption; }
            set 
            {
                if (value != lengthOption)
                {
                    lengthOption = value;
                    OnPropertyChanged("LengthOption");
                }
            }
        }



        public bool IsMoreOptionsExpanded
        {
            get { return isMoreOptionsExpanded; }
            set
            {
                if (value != isMoreOptionsExpanded)
                {
                    isMoreOptionsExpanded = value;
                    OnPropertyChanged("IsMoreOptionsExpanded");
                }
            }
        }

        public ObservableCollection<UsiImportFileDialogViewModelBase> RootModel
        {
            get { return rootModel; }
        }

        public UsiImportFileDialogViewModelBase Root
        {
            get { return root; }
        }

        /// <summary>
        /// With nothing checked the value is thrown away and the offset box's error is cleared, or
        /// an exception is raised if that box has no Text binding. Otherwise the offset is stored
        /// and checked with coercion on: for a channel of 100 samples, offset 70 and length 50
        /// become length 30 rather than an error.
        /// </summary>
        public ulong Offset
        {
            get
            {
                return offset;
            }
            set
            {
                if (0 == checkedItems.Count)
                {
                    ChannelsSelected = false;

                    if (null != offsetTextbox)
                    {
                        if (null != offsetTextbox.GetBindingExpression(TextBox.TextProperty))
                        {
                            Validation.ClearInvalid(offsetTextbox.GetBindingExpression(TextBox.TextProperty));
                        }
                        else
                        {
                            throw new ArgumentException("There are no checked channels");
                        }
                    }
                }
                else
                {
                    ChannelsSelected = true;

                    offset = value;

                    coerceLength = true;
                    CheckOffsetAndLength();
                    coerceLength = false;
                }
            }
        }

        /// <summary>
        /// Unlike Offset, no coercion applies, so a length that runs past any channel's end is
        /// reported as an error rather than shortened.
        /// </summary>
        public ulong Length
        {
            get
            {
                
                return length;
            }
            set
            {
                if (0 == checkedItems.Count)
                {
                    ChannelsSelected = false;

                    if (null != subsetTextbox)
                    {
                        if (null != subsetTextbox.GetBindingExpression(TextBox.TextProperty))
                        {
                            Validation.ClearInvalid(subsetTextbox.GetBindingExpression(TextBox.TextProperty));
                        }
                        else
                        {
                            throw new ArgumentException("There are no checked channels");
                        }
                    }
                }
                else
                {
                    ChannelsSelected = true;
                    length = value;
                    CheckOffsetAndLength();
                }
            }
        }

        /// <summary>
        /// The preview shows scaled data, so a new term rechecks and replots as well.
        /// </summary>
        public double AdditiveScaling
        {
            get { return additiveScaling; }
            set
            {
                additiveScaling = value;
                CheckOffsetAndLength();
                OnPropertyChanged("AdditiveScaling");
            }
        }

        /// <summary>
        /// Zero is refused here, independently of ScalingFactorValidationRule on the binding.
        /// </summary>
        public double MultiplicativeScaling
        {
            get { return multiplicativeScaling; }
            set
            {
                if (0 == value)
                    throw new ArgumentException("Multiplicative scaling factor can not be zero.");
                
                multiplicativeScaling = value;
                CheckOffsetAndLength();
                OnPropertyChanged("MultiplicativeScaling");
            }
        }
        
        /// <summary>
        /// Raises BooleanPropertyChanged only when the value changes; PropertyChanged is not raised
        /// for it.
        /// </summary>
        public bool ChannelsValid
        {
            get 
            {
                return channelsValid; 
            }
            set 
            {
                if (value != channelsValid)
                {
                    channelsValid = value;
                    OnBooleanChanged(new BooleanEventArgs(channelsValid));
                }
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on a real change, so repeated assignments of the same value
        /// are silent.
        /// </summary>
        public bool ChannelsSelected
        {
            get { return channelsSelected; }
            set
            {
                if (value != channelsSelected)
                {
                    channelsSelected = value;
                    OnPropertyChanged("ChannelsSelected");
                }
            }
        }

        internal Collection<UsiImportFileDialogViewModelBase> InvalidLengthChannels
        {
            get { return invalidLengthChannels; }
        }

        internal Collection<UsiImportFileDialogViewModelBase> InvalidOffsetChannels
        {
            get { return invalidOffsetChannels; }
        }

        /// <summary>
        /// Set by CheckOffsetAndLength and by the Offset setter around their checks and reset
        /// afterwards.
        /// </summary>
        internal bool CoerceLength { get { return coerceLength; } set { coerceLength = value; } }

        internal BackgroundWorker BackgroundWorker
        {
            get
            {
                return backgroundWorker;
            }
        }

        internal bool DatapointsEnabled
        {
            get 
            {
                return datapointsEnabled;
            }
        }

        internal WaveformGraph Graph
        {
            get 
            {
                return graph;
            }
        }

        internal Legend Legend
        {
            get 
            {
                return legend;
            }
        }

        internal Grid DataPreviewGrid
        {
            get 
            {
                return dataPreviewGrid;
            }
        }

        internal TextBox SubsetTextbox
        {
            get 
            {
                return subsetTextbox;
            }
        }

        internal TextBox OffsetTextbox
        {
            get 
            {
                return offsetTextbox;
            }
        }
        
        #endregion

        #region Public

        /// <summary>
        /// Cancels any running preview worker and disposes the graph and legend handed to the
        /// constructor.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Internal

        #region Methods

        /// <summary>
        /// The file is opened for reading and closed when the using block ends, before the root is
        /// returned.
        /// </summary>
        internal static UsiImportFileDialogRoot GetFileData(string filePath)
        {
            UsiImportFileDialogRoot root = null;
            using (UsiFile usiFile = new UsiFile(filePath, NI.USI.tUsiOpenMode.eUsiOpenModeRead))
            {
                if (null != usiFile)
                {
                    root = new UsiImportFileDialogRoot(usiFile);
                }
            }
            return root;
        }

        /// <summary>
        /// Raising change events makes the bindings read the values again and rerun their
        /// validation rules; CheckOffsetAndLength then re-marks any per-channel errors.
        /// </summary>
        internal void ResetValidationErrors()
        {
            OnPropertyChanged("Length");
            OnPropertyChanged("Offset");
            OnPropertyChanged("AdditiveScaling");
            OnPropertyChanged("MultiplicativeScaling");
            ChannelsValid = true;
            CheckOffsetAndLength();
        }

        /// <summary>
        /// Writes fields directly rather than through the setters, so nothing is revalidated and
        /// the guards against having no checked channels cannot throw. Values become MaxLength,
        /// offset 0, length 0, additive 0, multiplicative 1.
        /// </summary>
        internal void SetDefaults()
        {
            // A running preview of the previous file is dropped.
            if (null != backgroundWorker)
                backgroundWorker.CancelAsync();

            length = 0;
            OnPropertyChanged("Length");
            offset = 0;
            OnPropertyChanged("Offset");
            additiveScaling = 0;
            OnPropertyChanged("AdditiveScaling");
            multiplicativeScaling = 1;
            OnPropertyChanged("MultiplicativeScaling");
            ChannelsValid = false;
            coerceLength = false;
            First = true;
            ChannelsSelected = false;
            datapointsEnabled = false;
            graphStartPoint = 0;
            graphEndPoint = 1000;
            IsMoreOptionsExpanded = false;
            LengthOption = LengthEnumOption.MaxLength;
            if (null != checkedItems)
                checkedItems.Clear();
            if (null != invalidLengthChannels)
                invalidLengthChannels.Clear();
            if (null != invalidOffsetChannels)
                invalidOffsetChannels.Clear();
            if (null != rootModel)
                rootModel.Clear();
        }

        /// <summary>
        /// Appends to RootModel without clearing it; SetDefaults is what empties the collection.
        /// </summary>
        internal void GetTreeViewModel(string fileName)
        {
            UsiImportFileDialogRoot usiFileRoot = GetFileData(fileName);
            filePath = fileName;
            root = new UsiImportFileDialogViewModelBase(usiFileRoot);
            rootModel.Add(root);
        }

        /// <summary>
        /// Reads and scales the data of each checked channel on the calling thread, in check order,
        /// and needs a loaded file, since it reads root.DisplayName.
        /// </summary>
        internal ChannelDataReplayObject GetDataReplayObject()
        {
            dataObject = new ChannelDataReplayObject(Offset, Length, AdditiveScaling, MultiplicativeScaling, root.DisplayName, LengthOption, filePath);
            foreach (UsiImportFileDialogViewModelBase parentChild in checkedItems)
            {
                ChannelObject channelObject = GetChannelData(parentChild);
                dataObject.Channels.Add(channelObject);
            }
            return dataObject;
        }

        /// <summary>
        /// Passes the field by ref so Root can fill the same collection that the rest of the view
        /// model holds.
        /// </summary>
        internal void GetCheckedItems()
        {
            checkedItems.Clear();
            if (null != Root)
                Root.GetCheckedItems(ref this.checkedItems);
        }

        /// <summary>
        /// The first context menu item's text doubles as the state: when it shows the disable text,
        /// points are turned off and it switches to the enable text, and the reverse. The menu is
        /// then left holding only that item. Nothing happens when no channel is checked.
        /// </summary>
        internal void SetDataPointStyle()
        {
            if (0 != checkedItems.Count)
            {
                if (null != graph)
                {
                    System.Windows.Forms.MenuItem datapoints = graph.ContextMenu.MenuItems[0];
                    if (null != datapoints)
                    {
                        if (datapoints.Text.Equals(Resources.DisableDataPoints))
                        {
                            datapointsEnabled = false;
                            foreach (Plot pl in graph.Plots)
                            {
                                pl.PointStyle = PointStyle.None;
                            }
                            datapoints.Text = Resources.EnableDataPoints;

                        }
                        else if (datapoints.Text.Equals(Resources.EnableDataPoints))
                        {
                            datapointsEnabled = true;
                            foreach (Plot pl in graph.Plots)
                            {
                                pl.PointStyle = PointStyle.SolidCircle;
                            }
                            datapoints.Text = Resources.DisableDataPoints;
                        }



                        graph.ContextMenu.MenuItems.Clear();
                        graph.ContextMenu.MenuItems.Add(datapoints);
                    }
                }
            }
        }

        /// <summary>
        /// Lists every failing channel with its data count in one error message and attaches it
        /// with Validation.MarkInvalid; an offset box without a Text binding raises an exception
        /// instead. No failures clears the box's error.
        /// </summary>
        internal void UpdateOffsetValidationErrors()
        {
            if (0 != invalidOffsetChannels.Count)
            {
                if (null != graph)
                    graph.Plots.Clear();

                if (null != legend)
                    legend.Items.Clear();

                ChannelsValid = false;
                string invalidChannelsText = string.Empty;

                foreach (UsiImportFileDialogViewModelBase item in invalidOffsetChannels)
                {
                    invalidChannelsText += "\n[" + item.PathName + " DataCount:" + item.Element.DataCount + "]";
                }
                if (null != offsetTextbox)
                {
                    if (null != offsetTextbox.GetBindingExpression(TextBox.TextProperty))
                    {
                        ValidationError newOffsetValidationError = new ValidationError(
                            new ExceptionValidationRule(),
                            offsetTextbox.GetBindingExpression(TextBox.TextProperty));
                        newOffsetValidationError.Exception = new ArgumentException(
                            "Invalid offset for some channels :" +
                            invalidChannelsText);
                        Validation.MarkInvalid(
                            offsetTextbox.GetBindingExpression(TextBox.TextProperty),
                            newOffsetValidationError);
                    }
                    else
                    {
                        throw new ArgumentException("Invalid offset");
                    }
                }
            }
            else if (null != offsetTextbox)
            {
                if (null != offsetTextbox.GetBindingExpression(TextBox.TextProperty))
                {
                    Validation.ClearInvalid(offsetTextbox.GetBindingExpression(TextBox.TextProperty));
                }
            }
        }

        /// <summary>
        /// Same scheme as the offset errors, applied to the subset box; channelsValid is written to
        /// the field, so no BooleanPropertyChanged is raised from here.
        /// </summary>
        internal void UpdateLengthValidationErrors()
        {
            if (0 != invalidLengthChannels.Count)
            {
                channelsValid = false;

                if (null != graph)
                    graph.Plots.Clear();

                if (null != legend)
                    legend.Items.Clear();

                string invalidChannelsText = string.Empty;

                foreach (UsiImportFileDialogViewModelBase item in invalidLengthChannels)
                {
                    invalidChannelsText += "\n[" + item.PathName + " DataCount:" + item.Element.DataCount + "]";
                }
                if (null != subsetTextbox)
                {
                    if (null != subsetTextbox.GetBindingExpression(TextBox.TextProperty))
                    {
                        ValidationError newLengthValidationError = new ValidationError(
                            new ExceptionValidationRule(),
                            subsetTextbox.GetBindingExpression(TextBox.TextProperty));
                        newLengthValidationError.Exception = new ArgumentException(
                            "Invalid length for some channels :" +
                            invalidChannelsText);
                        Validation.MarkInvalid(
                            subsetTextbox.GetBindingExpression(TextBox.TextProperty),
                            newLengthValidationError);
                    }
                    else
                    {
                        throw new ArgumentException("Invalid length");
                    }
                }
            }
            else if (null != subsetTextbox)
            {
                if (null != subsetTextbox.GetBindingExpression(TextBox.TextProperty))
                {
                    Validation.ClearInvalid(subsetTextbox.GetBindingExpression(TextBox.TextProperty));
                }
            }
        }

        /// <summary>
        /// Called when check marks change. The old preview and errors are cleared and the checked
        /// list is rebuilt; with nothing checked, change events make the bound boxes refresh, and
        /// otherwise the settings are validated against the new selection.
        /// </summary>
        internal void UpdateDataPreviewGraph_Checked()
        {
            // A running preview of the old check marks is dropped.
            if (null != backgroundWorker)
                backgroundWorker.CancelAsync();

            if (null != graph)
                graph.Plots.Clear();

            if (null != legend)
                legend.Items.Clear();
            
            ChannelsValid = false;
            invalidOffsetChannels.Clear();
            invalidLengthChannels.Clear();
            GetCheckedItems();
            if (0 == checkedItems.Count)
            {
                ChannelsSelected = false;
                
                OnPropertyChanged("Length");
                OnPropertyChanged("Offset");
                OnPropertyChanged("AdditiveScaling");
                OnPropertyChanged("MultiplicativeScaling");
            }
            else
            {
                ChannelsSelected = true;
            }
            
            if(0!=checkedItems.Count)
            {
                ChannelsSelected = true;
                CheckOffsetAndLength();
            }
        }

        /// <summary>
        /// Every settings change funnels through here: cancel the old preview, clear plots and
        /// errors, seed the subset length on first use, test each channel, and replot only when all
        /// pass.
        /// </summary>
        internal void CheckOffsetAndLength()
        {
            // A running preview of the old settings is dropped, even if no new one starts.
            if (null != backgroundWorker)
                backgroundWorker.CancelAsync();

            if (null != graph)
                graph.Plots.Clear();

            if (null != legend)
                legend.Items.Clear();

            ChannelsValid = false;
            invalidOffsetChannels.Clear();
            invalidLengthChannels.Clear();
            // On the first subset check, length starts at the shortest checked channel. For
            // example, counts 500, 200 and 800 give a length of 200. It waits until at least one
            // item is checked.
            if (First && lengthOption == LengthEnumOption.SubsetLength && 0 != checkedItems.Count)
            {
                // Coercion stays on for the rest of this first pass, so an offset already set
                // cannot turn the seeded length into an error.
                coerceLength = true;
                length = checkedItems[0].Element.DataCount;
                foreach (UsiImportFileDialogViewModelBase item in checkedItems)
                {
                    if (length > item.Element.DataCount)
                    {
                        length = item.Element.DataCount;
                    }
                }
                OnPropertyChanged("Length");
            }
            // Under coercion a channel can shorten length, and later channels are then tested with
            // the shorter value, so the result depends on check order.
            foreach (UsiImportFileDialogViewModelBase item in checkedItems)
            {
                CheckIfValidOffsetAndLength(item);
            }
            // Repeats the seeding condition so First and coercion are reset only after that first
            // seeded pass has used them.
            if (First && lengthOption == LengthEnumOption.SubsetLength && 0 != checkedItems.Count)
            {
                First = false;
                coerceLength = false;
            }
            // Both error lists empty and at least one channel checked is the only path that sets
            // ChannelsValid to true and starts a preview.
            if (0 != checkedItems.Count && 0 == invalidOffsetChannels.Count && 0 == invalidLengthChannels.Count)
            {
                ChannelsValid = true;
                UpdateDataPreviewGraph_Input();
            }
            // Expands the options panel so the offset and subset boxes that carry the errors are
            // visible; it is never collapsed here.
            if (!IsMoreOptionsExpanded)
            {
                if (0 != invalidOffsetChannels.Count || 0 != invalidLengthChannels.Count)
                    IsMoreOptionsExpanded = true;
            }
            UpdateOffsetValidationErrors();
            UpdateLengthValidationErrors();
        }

        /// <summary>
        /// Nothing is flagged in MaxLength mode. For a channel of 100 samples, offset 100 is an
        /// invalid offset (and so is its length, if above 100); length 0 is always invalid; offset
        /// 40 with length 70 overruns to 110 and either becomes length 60 under coercion or is
        /// flagged.
        /// </summary>
        internal void CheckIfValidOffsetAndLength(UsiImportFileDialogViewModelBase item)
        {
            if (LengthOption == LengthEnumOption.SubsetLength)
            {
                if (offset >= item.Element.DataCount)
                {
                    invalidOffsetChannels.Add(item);

                    if (length > item.Element.DataCount)
                        invalidLengthChannels.Add(item);
                }

                if (0 == length)
                    invalidLengthChannels.Add(item);

                // offset and length are both ulong, so the end is compared as offset plus length
                // against the data count.
                if (offset < item.Element.DataCount && offset + length > item.Element.DataCount)
                {
                    if (coerceLength)
                    {
                        length = item.Element.DataCount - offset;
                        OnPropertyChanged("Length");
                    }
                    else
                    {
                        invalidLengthChannels.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// The worker gets the first X and Y axes and a copy of the checked list; if either axis is
        /// null, both slots stay null.
        /// </summary>
        internal void UpdateDataPreviewGraph_Input()
        {
            if (null != legend)
            {
                legend.Items.Clear();
            }
            if (null != graph)
            {
                graph.Plots.Clear();
                // The worker gets its own copy of the checked list, which the UI thread refills.
                object[] args = { null, null, checkedItems.ToList() };
                XAxis xAxis = graph.XAxes[0];
                YAxis yAxis = graph.YAxes[0];

                if (null != xAxis && null != yAxis)
                {
                    args[0] = xAxis;
                    args[1] = yAxis;
                }

                // A running preview is cancelled and dropped before a new one starts. UpdateGraph
                // then adds nothing from the old run.
                if (null != backgroundWorker)
                {
                    backgroundWorker.CancelAsync();
                    backgroundWorker.Dispose();
                    backgroundWorker = null;

                    if (null != graph)
                        graph.Plots.Clear();

                    if (null != legend)
                        legend.Items.Clear();

                }

                // No completion handler is attached; results reach the graph only through the
                // dispatcher call at the end of DoWork.
                backgroundWorker = new BackgroundWorker();
                backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
                backgroundWorker.WorkerReportsProgress = true;
                backgroundWorker.WorkerSupportsCancellation = true;
                backgroundWorker.RunWorkerAsync(args);
            }
        }

        #region ThreadWork

        /// <summary>
        /// Lets DoWork queue UpdateGraph on the UI thread with the worker that built the plots.
        /// </summary>
        internal delegate void UpdateGraphDelegate(BackgroundWorker worker, WaveformPlotCollection plots, LegendItemCollection legendItems);

        /// <summary>
        /// Element must be a UsiImportFileDialogChannel. The array from GetData is scaled in place,
        /// multiplying first and adding second: a sample of 2 with multiplier 3 and additive 1
        /// becomes 7. Multipliers of 1 and 0 skip the multiply loop.
        /// </summary>
        internal ChannelObject GetChannelData(UsiImportFileDialogViewModelBase channelViewModel)
        {

            UsiImportFileDialogChannel channel = channelViewModel.Element as UsiImportFileDialogChannel;
            double[] extractedData = null;
            switch (LengthOption)
            {
                case LengthEnumOption.MaxLength:
                    extractedData = channel.GetData(0, channel.DataCount);
                    break;
                case LengthEnumOption.SubsetLength:
                    extractedData = channel.GetData(offset, length);
                    break;
                default:
                    extractedData = channel.GetData(offset, length);
                    break;
            }

            // Apply multiplicative scaling.
            if (MultiplicativeScaling != 1.0 && MultiplicativeScaling != 0.0)
            {
                for (int i = 0; i < extractedData.Length; i++)
                {
                    extractedData[i] *= MultiplicativeScaling;
                }
            }

            // Apply additive scaling.
            if (AdditiveScaling != 0)
            {
                for (int i = 0; i < extractedData.Length; i++)
                {
                    extractedData[i] += AdditiveScaling;
                }
            }
            // The count given to ChannelObject is the length of the array actually returned, not
            // the requested length.
            return new ChannelObject(channelViewModel, extractedData.Length, extractedData, channel.UnitString);
        }

        /// <summary>
        /// Runs on the worker thread and builds plots that are not yet shown; each channel's data
        /// is read in full for the chosen mode even when only the graph window is plotted.
        /// </summary>
        internal void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            object[] args = e.Argument as object[];

            WaveformPlotCollection plots = new WaveformPlotCollection();
            LegendItemCollection legendItems = new LegendItemCollection();

            foreach (UsiImportFileDialogViewModelBase item in (List<UsiImportFileDialogViewModelBase>)args[2])
            {
                ulong startPoint = 0;
                ulong endPoint = 0;

                WaveformPlot plot = new WaveformPlot();
                LegendItem legendItem = new LegendItem();
                ChannelObject channelData = GetChannelData(item);
                plot.XAxis = args[0] as XAxis;
                plot.YAxis = args[1] as YAxis;
                if (datapointsEnabled)
                    plot.PointStyle = PointStyle.SolidCircle;
                else
                    plot.PointStyle = PointStyle.None;

                
                    // Only the start must fall inside the channel; the end is clipped to the last
                    // sample, so a window of 0 to 1000 on 500 samples plots 0 to 499.
                    if (LengthOption == LengthEnumOption.MaxLength)
                    {
                        if (graphStartPoint < item.Element.DataCount)
                        {
                            startPoint = graphStartPoint;
                            endPoint = Math.Min(graphEndPoint, item.Element.DataCount - 1);
                        }
                        else
                            continue;
                    }

                    else if (LengthOption == LengthEnumOption.SubsetLength)
                    {
                        // Plots the overlap of the subset and the window: offset 200 with length
                        // 300 in a 0 to 1000 window gives 200 to 499. Channels with no overlap are
                        // skipped.
                        if (graphStartPoint < item.Element.DataCount && graphStartPoint < offset + length &&
                            graphEndPoint >= offset)
                        {
                            startPoint = Math.Max(offset, graphStartPoint);
                            endPoint = Math.Min(graphEndPoint, offset + length - 1);
                        }

                        else
                            continue;
                    }

                // The x position on the graph keeps the absolute sample index. The start index is
                // then turned into a position inside the extracted data, which begins at offset in
                // subset mode and at 0 in MaxLength mode.
                double graphXOffsetForDataStartingPoint = startPoint;
                // Trace: subset offset 200 with window 250 to 499 puts the x origin at 250, makes
                // startPoint 50, and plots 499 - 50 - 200 + 1 = 250 points, which are data[50] to
                // data[299], samples 250 to 499.
                ulong dataStart = LengthOption == LengthEnumOption.MaxLength ? 0 : offset;
                startPoint = dataStart > startPoint ? dataStart - startPoint : startPoint - dataStart;
                plot.PlotY(channelData.GetDataPoints(),(int) startPoint, (int)(endPoint - startPoint - dataStart + 1), graphXOffsetForDataStartingPoint, 1.0);
                legendItem.Source = plot;
                legendItem.Text = item.PathName;
                plots.Add(plot);
                legendItems.Add(legendItem);
            }

            // The sender is this run's worker, so UpdateGraph can tell whether a newer check
            // cancelled it in the meantime.
            UpdateGraphDelegate del = new UpdateGraphDelegate(UpdateGraph);
            if (null != gridDispatcher)
        {
                gridDispatcher.BeginInvoke(del,
                    DispatcherPriority.Normal, new object[] { sender, plots, legendItems });
            }
        }

        /// <summary>
        /// Must run on the UI thread, as it is called through the dispatcher. The plots of a run
        /// that was cancelled, by a later check of the settings or check marks or by Dispose, are
        /// dropped. It fails if legend was null.
        /// </summary>
        internal void UpdateGraph(BackgroundWorker worker, WaveformPlotCollection plots, LegendItemCollection legendItems)
        {
            // A cancelled run's plots are discarded here, so a slow old run cannot overwrite a
            // newer preview.
            if (worker.CancellationPending)
                return;

            graph.Plots.AddRange(plots);
            legend.Items.AddRange(legendItems);
        }

        #endregion


        #endregion

        #endregion

        #region Private

        #region Methods

        /// <summary>
        /// The graph and legend given to the constructor are disposed here, so callers must not use
        /// them after disposing the view model.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (null != plot)
                {
                    plot.Dispose();
                    plot = null;
                }
                if (null != legendItem)
                {
                    legendItem.Dispose();
                    legendItem = null;
                }
                if (null != graph)
                {
                    graph.Dispose();
                    graph = null;
                }
                if (null != legend)
                {
                    legend.Dispose();
                    legend = null;
                }

                if (null != backgroundWorker)
                {
                    // A cancel here makes any UpdateGraph still queued return before touching the
                    // nulled graph.
                    backgroundWorker.CancelAsync();
                    backgroundWorker.Dispose();
                    backgroundWorker = null;
                }
            }
        }

        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// The only channel through which ChannelsValid changes are announced.
        /// </summary>
        protected virtual void OnBooleanChanged(BooleanEventArgs e)
        {
            if (BooleanPropertyChanged != null)
            {
                BooleanPropertyChanged(this, e);
            }
        }

        #endregion

        #endregion
    }
}
