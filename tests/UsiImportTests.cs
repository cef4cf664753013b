/*
 * Writes a small CSV to a temporary file and reads it through UsiFile into the import dialog's
 * tree of groups and channels. It then checks names, value counts, check-state spreading, the
 * collecting of checked items and replay results. It also checks the file filter built from the
 * data plugins and that a file with a non-numeric cell is refused.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using NationalInstruments.CBSCommon.UsiDotNetApi;
using NI.USI;
using Xunit;

namespace NationalInstruments.VeriStand.CommonUI.Tests
{
    public class UsiImportTests : IDisposable
    {
        /// <summary>
        /// The name is a new Guid, and xUnit makes a new instance for each test. Each test
        /// therefore writes and deletes its own file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");

        public UsiImportTests()
        {
            // The last row leaves Load's cell empty, and an empty cell counts as no sample. Speed
            // ends up with 4 values and Load with 3.
            File.WriteAllLines(this.file, new[] { "Speed [m/s],Load", "1,10", "2,20", "3,30", "4," });
        }

        public void Dispose()
        {
            File.Delete(this.file);
        }

        /// <summary>Reads the file into the tree as the dialog's view model does.</summary>
        private UsiImportFileDialogViewModelBase ReadTree()
        {
            UsiImportFileDialogRoot root;
            // The file is disposed as soon as the tree is built. Later tests still call GetData on
            // its channels.
            using (UsiFile usiFile = new UsiFile(this.file, tUsiOpenMode.eUsiOpenModeRead))
            {
                root = new UsiImportFileDialogRoot(usiFile);
            }

            return new UsiImportFileDialogViewModelBase(root);
        }

        [Fact]
        public void DataFileFillsTheChannelTreeAndItsCheckedItems()
        {
            UsiImportFileDialogViewModelBase root = ReadTree();
            string group = Path.GetFileNameWithoutExtension(this.file);
            Assert.Equal(Path.GetFileName(this.file), root.DisplayName);
            UsiImportFileDialogViewModelBase groupNode = Assert.Single(root.Children);
            Assert.Equal(group, groupNode.DisplayName);
            Assert.Equal(new[] { group + "/Speed", group + "/Load" }, groupNode.Children.Select(c => c.PathName));
            Assert.Equal(new ulong[] { 4, 3 }, groupNode.Children.Select(c => c.Element.DataCount));

            groupNode.Children[1].IsChecked = true;
            // With one of the two channels checked, the root reports null rather than true or
            // false.
            Assert.Null(root.IsChecked);
            var checkedItems = new Collection<UsiImportFileDialogViewModelBase>();
            root.GetCheckedItems(ref checkedItems);
            Assert.Equal(new[] { "Load" }, checkedItems.Select(c => c.DisplayName));

            groupNode.Children[0].IsChecked = true;
            Assert.True(root.IsChecked);
            // Setting the root to false clears every channel below it, so no checked items are
            // collected.
            root.IsChecked = false;
            Assert.All(groupNode.Children, c => Assert.False(c.IsChecked));
            checkedItems.Clear();
            root.GetCheckedItems(ref checkedItems);
            Assert.Empty(checkedItems);
        }

        [Fact]
        public void CheckedChannelsGoIntoTheResultWithTheirSubset()
        {
            UsiImportFileDialogViewModelBase speed = ReadTree().Children[0].Children[0];
            var channel = (UsiImportFileDialogChannel)speed.Element;
            Assert.Equal("m/s", channel.UnitString);

            // Starting at index 1 and taking 2 values gives the second and third Speed values, 2
            // and 3.
            double[] data = channel.GetData(1, 2);
            Assert.Equal(new[] { 2.0, 3.0 }, data);
            // With SubsetLength the result keeps the Length (2) and Offset (1) given here. With
            // MaxLength, as below, the Length reads as 0.
            var result = new ChannelDataReplayObject(1, 2, 0.5, 2.0, "run", UsiImportFileDialogViewModel.LengthEnumOption.SubsetLength, this.file);
            result.Channels.Add(new ChannelObject(speed, data.Length, data, channel.UnitString));
            ChannelObject chosen = Assert.Single(result.Channels);
            Assert.Equal(Path.GetFileNameWithoutExtension(this.file) + "/Speed", chosen.PathName);
            Assert.Equal(2UL, result.Length);
            Assert.Equal(1UL, result.Offset);

            var full = new ChannelDataReplayObject(1, 2, 0, 1, "run", UsiImportFileDialogViewModel.LengthEnumOption.MaxLength, this.file);
            Assert.Equal(0UL, full.Length);
        }

        [Fact]
        public void FileFilterComesFromTheDataPluginsAndABadFileIsRefused()
        {
            // The filter is built from the one plugin extension, csv, as *.csv followed by a
            // semicolon.
            Assert.Equal("*.csv;", new RegisteredDataPlugins().FileFilter);

            // The cell fast is not a number, so reading the file throws ArgumentException.
            File.WriteAllText(this.file, "Speed\nfast\n");
            Assert.Throws<ArgumentException>(() => ReadTree());
        }
    }
}
