using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using NationalInstruments.CBSCommon.UsiDotNetApi;
using NationalInstruments.UI;
using NationalInstruments.VeriStand.Internal;
using MenuItem = System.Windows.Forms.MenuItem;
using ContextMenu = System.Windows.Forms.ContextMenu;



namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Interaction logic for UsiImportFileDialog.xaml
    /// </summary>
    public partial class UsiImportFileDialog : UserControl, IDisposable
    {
        #region Private Fields

        /// <summary>
        /// The control's dependency properties
        /// </summary>
        public static readonly DependencyProperty UsiFileNameProperty =
            DependencyProperty.Register("UsiFileName", typeof(string), typeof(UsiImportFileDialog),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    UsiFileNameChanged));

        private UsiImportFileDialogViewModel viewModel;
        private RegisteredDataPlugins dataPlugins;
        private string usiFileFilter;
        private MenuItem menuItem;
        private bool isInvalidFile;
        private CommandBinding undoBinding;

        #endregion

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public UsiImportFileDialog()
        {
            // Runs before InitializeComponent, which creates the Measurement Studio graph and
            // legend declared in the XAML.
            NationalInstruments.Restricted.LicenseProviderBase.RegisterNIAssembly(LicenseUtilities.ObfuscateInternalKey("Measurement Studio for National Instruments Assembly"));
            InitializeComponent();

            // The named controls are null until InitializeComponent has run, so this must follow
            // it.
            viewModel = new UsiImportFileDialogViewModel(ref UI_PreviewGraph, ref UI_PreviewGraphLegend, ref UI_USIImportFileDialog
                , ref UI_OffsetTextBox, ref UI_SubsetTextBox);
            // Gives the XAML bindings the view model as their source.
            this.DataContext = viewModel;
            dataPlugins = new RegisteredDataPlugins();
            UsiFileFilter = dataPlugins.FileFilter;

            //creating x and y axes, without which the data preview graph is not launched
            UI_PreviewGraph.XAxes.Add(new XAxis());
            UI_PreviewGraph.YAxes.Add(new YAxis());

            //Creating context menu for waveform graph
            ContextMenu cMenu = new ContextMenu();
            UI_PreviewGraph.ContextMenu = cMenu;
            // Kept in a field so Dispose can unhook and dispose it. VerifyFile resets the text
            // through MenuItems[0], which relies on this being the first item.
            menuItem = new MenuItem(Properties.Resources.EnableDataPoints);
            menuItem.Click += MenuItem_Click;
            cMenu.MenuItems.Add(menuItem);
        }

        #endregion

        #region Events

        /// <summary>
        /// Accessor to property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Properties

        /// <summary>
        /// If an invalid USI file is loaded, this flag will
        /// let the consumer know that it is an invalid file.
        /// </summary>
        public bool IsInvalidFile
        {
            get { return isInvalidFile; }

            set
            {
                // PropertyChanged is raised only when the value actually changes.
                if (value != isInvalidFile)
                {
                    isInvalidFile = value;
                    OnPropertyChanged(nameof(IsInvalidFile));
                }
            }
        }

        /// <summary>
        /// Getter for the Usi Import File Dialog's ViewModel
        /// </summary>
        public UsiImportFileDialogViewModel ViewModel
        {
            get { return viewModel; }
        }

        /// <summary>
        /// Accessor to the file filter of the usi import control
        /// </summary>
        public string UsiFileFilter
        {
            get { return usiFileFilter; }
            set { usiFileFilter = value; }
        }

        /// <summary>
        /// Accessor to the file name of the usi import control
        /// </summary>
        public string UsiFileName
        {
            get { return (string)GetValue(UsiFileNameProperty); }
            set { SetValue(UsiFileNameProperty, value); }
        }

        #endregion
        #region IDisposable Members

        /// <summary>
        /// Disposes all the resources held by the usi file import control
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Frees resources.
        /// </summary>
        /// <param name="disposing">A <see cref="System.Boolean"/> true to dispose resources.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (menuItem != null)
                {
                    // Unhooked before disposal so a late click does not reach a disposed view
                    // model. The fields are set to null so a second Dispose does nothing.
                    menuItem.Click -= MenuItem_Click;
                    menuItem.Dispose();
                    menuItem = null;
                }
                if (viewModel != null)
                {
                    viewModel.Dispose();
                    viewModel = null;
                }
            }
        }

        /// <summary>
        /// Raises <see cref="PropertyChanged"/>.
        /// </summary>
        /// <param name="name">The name of the property that changed</param>
        protected virtual void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }

        #endregion

        #region Local Methods

        /// <summary>
        /// DependencyProperty property changed delegate.
        /// Updates the viewmodel's filename
        /// </summary>
        static void UsiFileNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // NewValue may be null or empty; VerifyFile handles both.
            var fileName = (string)e.NewValue;
            ((UsiImportFileDialog)d).VerifyFile(fileName);
        }

        #endregion

        #region Event Handlers

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            viewModel.UpdateDataPreviewGraph_Checked();
        }

        private void MaxLength_GotFocus(object sender, RoutedEventArgs e)
        {
            viewModel.LengthOption = UsiImportFileDialogViewModel.LengthEnumOption.MaxLength;
            // Assigns Length to itself so its setter runs again with the new LengthOption in
            // effect.
            viewModel.Length = viewModel.Length;
        }

        private void SubsetLength_GotFocus(object sender, RoutedEventArgs e)
        {
            viewModel.LengthOption = UsiImportFileDialogViewModel.LengthEnumOption.SubsetLength;
            viewModel.Length = viewModel.Length;
        }

        private void MenuItem_Click(object sender, EventArgs e)
        {
            viewModel.SetDataPointStyle();
        }

        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // The scaling boxes update on lost focus, which comes after this; send their text first.
            ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            viewModel.ResetValidationErrors();
        }

        private void TextBox_Error(object sender, ValidationErrorEventArgs e)
        {
            // Only an added error clears ChannelsValid. A removed error leaves it unchanged here.
            if (e.Action == ValidationErrorEventAction.Added)
            {
                viewModel.ChannelsValid = false;
            }
        }

        /// <summary>
        /// Clears the graph, legend and view model settings and resets the menu text before
        /// checking the name, so even an empty or rejected name leaves a blank preview. An empty
        /// extension returns quietly, but a name that matches no plugin extension, or names a file
        /// that does not exist, throws InvalidOperationException.
        /// </summary>
        private void VerifyFile(string fileName)
        {
            UI_PreviewGraph.Plots.Clear();
            UI_PreviewGraphLegend.Items.Clear();
            viewModel.SetDefaults();
            // Puts the menu text back to its starting state for the newly chosen file.
            UI_PreviewGraph.ContextMenu.MenuItems[0].Text = Properties.Resources.EnableDataPoints;
            bool validFile = false;

            if (string.IsNullOrEmpty(fileName))
            {
                // Setting null from string.Empty raises the change callback once more with null.
                // That nested call sets null again with no change, so it stops there.
                UsiFileName = null;
                return;
            }

            if (System.IO.Path.GetExtension(fileName) == string.Empty)
            {
                return;
            }

            foreach (var extension in dataPlugins.Extensions)
            {
                // The comparison is case-sensitive and needs an exact match of a dot plus the
                // plugin extension. The first matching extension ends the loop.
                if (System.IO.Path.GetExtension(fileName) == $".{extension}" && File.Exists(fileName))
                {
                    validFile = true;
                    try
                    {
                        viewModel.GetTreeViewModel(fileName);
                        IsInvalidFile = false;
                        if (viewModel.RootModel != null)
                        {
                            // The tree is left as it was when RootModel is null.
                            UI_TDMModelTreeView.ItemsSource = viewModel.RootModel;
                        }
                    }
                    catch (System.ArgumentException)
                    {
                        // Only ArgumentException is caught; other exceptions from loading
                        // propagate. validFile stays true here, so a load failure shows this
                        // dialog and sets IsInvalidFile rather than throwing.
                        MessageDialog errorDialog = new MessageDialog
                        {
                            IconType = IconTypeEnum.Error,
                            MainText = "File is invalid or read only.",
                            WindowTitle = "Unable to open file"
                        };
                        errorDialog.Show(1);
                        IsInvalidFile = true;
                    }

                    //Command Binding for Ctrl-Z to implement clearing all the checkboxes in the USI Tree view.
                    // The binding made for an earlier file is replaced, so only one is kept.
                    CommandBindings.Remove(undoBinding);
                    undoBinding = new CommandBinding(ApplicationCommands.Undo,
                        (sender, e) =>
                        {
                            e.Handled = true;
                            // Clearing all boxes is done by unchecking the root node; the checked
                            // items and the preview are then refreshed as a click does.
                            viewModel.Root.IsChecked = false;
                            viewModel.UpdateDataPreviewGraph_Checked();
                            UI_TDMModelTreeView.Focus();
                        },
                        (sender, e) =>
                        {
                            e.Handled = true;
                            // IsChecked is compared with false, so undo is enabled while the root
                            // is checked or in any non-false state. If the first file failed to
                            // load there is no root, and undo is disabled.
                            e.CanExecute = (viewModel.Root != null && viewModel.Root.IsChecked != false);
                        });
                    CommandBindings.Add(undoBinding);

                    //focus on tree view to work with Ctrl-Z
                    UI_TDMModelTreeView.Focus();
                    break;
                }
            }

            if (!validFile)
            {
                throw new InvalidOperationException(Properties.Resources.InvalidFileExtension);
            }
        }

        #endregion
    }

    #region Wrapper Classes
    /// <summary>
    /// Base class for data structure to populate the usi import treeview
    /// </summary>
    public class UsiImportFileDialogBase
    {
        /// <summary>
        /// Constructor for the base class of the nodes used to populate
        /// the usi import treeview
        /// </summary>
        /// <param name="parent">
        /// Parent node for the current usi node
        /// </param>
        public UsiImportFileDialogBase(UsiImportFileDialogBase parent)
        {
            // Parent is null only for the root node.
            this.parent = parent;
            // Created once and never replaced, so the tree view bound to Children sees every node
            // that is added.
            children = new ObservableCollection<UsiImportFileDialogBase>();
        }

        /// <summary>
        /// get the list of child nodes
        /// </summary>
        public ObservableCollection<UsiImportFileDialogBase> Children
        {
            get { return children; }
        }

        /// <summary>
        /// get the parent node
        /// </summary>
        public UsiImportFileDialogBase Parent
        {
            get { return parent; }
        }

        /// <summary>
        /// Accessor for the name of the usi node
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Accessor for the data count of the usi node
        /// </summary>
        public virtual ulong DataCount { get; set; }

        /// <summary>
        /// Abstract method to load all the child nodes of the usi node
        /// </summary>
        public virtual void LoadChildren() { }

        #region Private Fields
        private UsiImportFileDialogBase parent;
        private ObservableCollection<UsiImportFileDialogBase> children;
        #endregion
    }

    /// <summary>
    /// Data structure for a USI Channel
    /// </summary>
    class UsiImportFileDialogChannel : UsiImportFileDialogBase
    {
        /// <summary>
        /// Constructor for the Channel Node for use with the Usi Import Treeview
        /// </summary>
        /// <param name="channel">
        /// USI Channel
        /// </param>
        /// <param name="parent">
        /// Parent node for the current channel
        /// </param>
        public UsiImportFileDialogChannel(UsiChannel channel, UsiImportFileDialogChannelGroup parent)
            : base(parent)
        {
            this.channel = channel;
            // The base LoadChildren does nothing, so channel nodes are always leaves.
            LoadChildren();
            dataCount = channel.DataCount;
            // The whole channel is read into memory when the node is built, so building the tree
            // loads every channel of every group. GetData then copies only from this array.
            data = channel.GetDataAsDouble(0, channel.DataCount);
        }

        /// <summary>
        /// Accessor for the name of the Channel
        /// (Overrides the name property in the base node)
        /// </summary>
        public override string Name
        {
            // Only the getter is overridden. A value assigned to Name is stored in the base
            // property, but reading it returns the channel's own name.
            get { return channel.Name; }
        }

        /// <summary>
        /// Accessor for the unit string
        /// </summary>
        public string UnitString
        {
            get { return channel.UnitString; }
        }

        /// <summary>
        /// Accessor for the data count
        /// (Overrides the data count property in the base node)
        /// </summary>
        public override ulong DataCount
        {
            get { return dataCount; }
        }

        /// <summary>
        /// Method to get the data within the channel within a given subset
        /// and load it into the structure.
        /// </summary>
        /// <param name="offset">Starting point of the subset</param>
        /// <param name="length">Number of points in the subset</param>
        /// <returns>The data points of the subset</returns>
        public double[] GetData(ulong offset, ulong length)
        {
            double[] data = new double[length];
            int j = 0;
            // Requires offset + length <= DataCount, or the indexing throws. With offset 200 and
            // length 300, indices 200 to 499 are copied to 0 to 299. A length of 0 returns an
            // empty array.
            for (ulong i = offset; i < offset + length; i++)
            {
                data[j] = this.data[i];
                j++;
            }
            return data;
        }

        #region Private Fields
        private UsiChannel channel;
        private double[] data;
        private ulong dataCount;

        #endregion
    }

    /// <summary>
    /// Data structure for the Usi Channel Group
    /// </summary>
    class UsiImportFileDialogChannelGroup : UsiImportFileDialogBase
    {
        /// <summary>
        /// Constructor for the group node used for the usi importing treeview
        /// </summary>
        /// <param name="channelGroup">
        /// USI Channel Group Node
        /// </param>
        /// <param name="parent">
        /// Parent node for the current group node
        /// </param>
        public UsiImportFileDialogChannelGroup(UsiChannelGroup channelGroup, UsiImportFileDialogRoot parent)
            : base(parent)
        {
            this.channelGroup = channelGroup;
            // Channels must be fetched before LoadChildren, which iterates them.
            channels = this.channelGroup.GetChannels();
            LoadChildren();
        }

        /// <summary>
        /// Accessor for the name of the channel group
        /// (overrides the name property in the base node)
        /// </summary>
        public override string Name
        {
            get { return channelGroup.Name; }
        }

        /// <summary>
        /// Accessor for the array of channels within the channel group
        /// </summary>
        public UsiChannel[] Channels
        {
            get { return channels; }
        }

        /// <summary>
        /// Method to populate all the child nodes of the current channel group
        /// </summary>
        public override void LoadChildren()
        {
            foreach (UsiChannel channel in channels)
            {
                Children.Add(new UsiImportFileDialogChannel(channel, this));
            }
        }

        #region Private Fields
        private UsiChannelGroup channelGroup;
        private UsiChannel[] channels;
        #endregion
    }

    /// <summary>
    /// Data structure for the Usi File
    /// </summary>
    class UsiImportFileDialogRoot : UsiImportFileDialogBase
    {
        /// <summary>
        /// Constructor for the root of the usi importing treeview
        /// </summary>
        /// <param name="root">
        /// Usi File type
        /// </param>
        public UsiImportFileDialogRoot(UsiFile root)
            : base(null)
        {
            this.root = root;
            // Channel groups must be fetched before LoadChildren, which iterates them. Building
            // the root builds the whole tree.
            channelGroups = this.root.GetChannelGroups();
            LoadChildren();
        }

        /// <summary>
        /// Accessor for the name of the Usi File
        /// (overrides the name property in the base node)
        /// </summary>
        public override string Name
        {
            get { return root.Name; }
        }

        /// <summary>
        /// Accessor for the array of channel groups within the usi file
        /// </summary>
        public UsiChannelGroup[] ChannelGroups
        {
            get { return channelGroups; }
        }

        /// <summary>
        /// Method to populate all the child nodes of the current usi file
        /// </summary>
        public override void LoadChildren()
        {
            foreach (UsiChannelGroup group in channelGroups)
            {
                Children.Add(new UsiImportFileDialogChannelGroup(group, this));
            }
        }

        #region Private Fields
        private UsiFile root;
        private UsiChannelGroup[] channelGroups;
        #endregion
    }

    #endregion
}
