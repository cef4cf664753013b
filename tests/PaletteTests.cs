/*
 * Builds small palette trees to check how items are added, found, cloned and removed. It also
 * checks how an item's path string is made from its parents. Last, it saves a tree to a temporary
 * file, loads it back into a fresh root, and checks that the tree comes back the same.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace NationalInstruments.VeriStand.CommonUI.Tests
{
    public class PaletteTests
    {
        /// <summary>
        /// InsertAt(0) puts Ramp ahead of the Sine added before it, so Signals lists Ramp then
        /// Sine. The folder named Empty is kept with no children so that saving and loading can be
        /// tested on it.
        /// </summary>
        private static PaletteRoot MakePalette()
        {
            var root = new PaletteRoot();
            PaletteFolder signals = root.AddFolder("Signals", "Signal steps");
            signals.AddItem("Sine", "sine-uid", "sine.seq");
            signals.InsertAt(0, new PaletteItem("Ramp", "ramp-uid"));
            root.AddFolder("Empty", "No steps yet");
            root.AddItem("Wait", "wait-uid", "wait.seq");
            return root;
        }

        [Fact]
        public void TreeModelAddsFindsClonesAndRemoves()
        {
            PaletteRoot root = MakePalette();
            var signals = (PaletteFolder)root.GetChildItem("Signals");

            Assert.Equal(new[] { "Ramp", "Sine" }, signals.Children.Select(c => c.DisplayName));
            Assert.Same(signals, signals.Children[0].Parent);
            Assert.Equal("sine-uid", root.GetChildItem(new[] { "Signals", "Sine" }).Uid);
            // An empty path stops at the start, so the root itself is returned.
            Assert.Same(root, root.GetChildItem(new string[0]));
            Assert.Throws<System.InvalidOperationException>(() => root.GetChildItem(new[] { "Signals", "Saw" }));
            // Wait is an item, not a folder, so a path that goes through it fails just as a
            // missing name does.
            Assert.Throws<System.InvalidOperationException>(() => root.GetChildItem(new[] { "Wait", "Sine" }));

            // The clone gets no parent, and its children are new objects rather than shared ones.
            var copy = (PaletteFolder)signals.Clone();
            Assert.Null(copy.Parent);
            Assert.Equal(new[] { "Ramp", "Sine" }, copy.Children.Select(c => c.DisplayName));
            Assert.NotSame(signals.Children[1], copy.Children[1]);

            AbstractPaletteBase ramp = signals.Children[0];
            ramp.Remove();
            Assert.Null(ramp.Parent);
            Assert.Equal(new[] { "Sine" }, signals.Children.Select(c => c.DisplayName));
            // After Remove the item has no parent, so removing it again throws. Appending a child
            // that still has a parent throws as well.
            Assert.Throws<System.InvalidOperationException>(() => ramp.Remove());
            Assert.Throws<System.InvalidOperationException>(() => root.Append(signals.Children[0]));
        }

        [Fact]
        public void AbsolutePathJoinsTheStringItemsUpTheParents()
        {
            // The path joins each Item string from the root down, using the platform's directory
            // separator, e.g. base/steps/sine.seq.
            var root = new PaletteRoot { Item = "base" };
            PaletteFolder folder = root.AddFolder("Steps", null, "steps");
            PaletteItem item = folder.AddItem("Sine", null, "sine.seq");

            string separator = Path.DirectorySeparatorChar.ToString();
            Assert.Equal(string.Join(separator, "base", "steps", "sine.seq"), item.GetAbsolutePathFromItem());
            Assert.Equal("base", root.GetAbsolutePathFromItem());
            // When the Item is not a string (here 5), no path is made and the result is null.
            Assert.Null(root.AddItem("Other", null, 5).GetAbsolutePathFromItem());
        }

        [Fact]
        public void SavedPaletteWithAnEmptyFolderLoadsBackTheSameTree()
        {
            string file = Path.GetTempFileName();
            try
            {
                MakePalette().Save(file);

                var loaded = new PaletteRoot();
                var items = loaded.Load(file);

                Assert.Equal(new[] { "Signals", "Empty", "Wait" }, items.Select(i => i.DisplayName));
                Assert.Same(loaded, items[0].Parent);
                var signals = (PaletteFolder)loaded.GetChildItem("Signals");
                Assert.Equal(new[] { "Ramp", "Sine" }, signals.Children.Select(c => c.DisplayName));
                Assert.Equal("sine.seq", signals.Children[1].Item);
                Assert.Empty(((PaletteFolder)loaded.GetChildItem("Empty")).Children);

                // Saving an empty root and loading that file into the same root leaves it with no
                // children, so Load replaces what was there before.
                new PaletteRoot().Save(file);
                Assert.Empty(loaded.Load(file));
                Assert.Empty(loaded.Children);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
