/*
 * Loads shipped resource files through UIUtilities.CreateResXResourceManager, using the same file
 * names and flags the controls use. It then checks that known keys resolve to text.
 */
using System.Collections.Generic;
using NationalInstruments.VeriStand.Internal;
using NationalInstruments.VeriStand.ResXResourceManager;
using Xunit;

namespace NationalInstruments.VeriStand.CommonUI.Tests
{
    public class ResourceTests
    {
        private static ResXResourceManager.ResXResourceManager Load(List<ResXFileInfo> files)
        {
            // Every call made through this helper passes true. The visual brush check below calls
            // CreateResXResourceManager directly so it can pass false.
            return UIUtilities.CreateResXResourceManager(files, true);
        }

        [Fact]
        public void ShippedTextsLoadFromTheDefaultRootAsTheControlsLoadThem()
        {
            Assert.Equal("Search", Load(new List<ResXFileInfo> { new ResXFileInfo("Static_Common", false) })[ResXKeys.Search]);
            Assert.False(string.IsNullOrEmpty(Load(new List<ResXFileInfo> { new ResXFileInfo("Static_PathBrowser", false) })[ResXKeys.InvalidFileName]));
            Assert.False(string.IsNullOrEmpty(Load(new List<ResXFileInfo> { new ResXFileInfo("Static_SplashAbout", false) })[ResXKeys.LoadingApplication]));

            var brushes = UIUtilities.CreateResXResourceManager(new List<ResXFileInfo> { new ResXFileInfo("Static_VisualBrush", true) }, false);
            Assert.True(brushes.DoesKeyExist(ResXKeys.VisualBrush_NoItemSelected));
            Assert.True(brushes.DoesKeyExist(ResXKeys.VisualBrush_ErrorWaning_NotCompiledYet));

            // The help files are gathered by name pattern from UIUtilities.ResX_Directory, and
            // then one more file is added by name. The text looked up must keep its {0} format
            // item.
            List<ResXFileInfo> help = ResXResourceManagerUtility.GetAllAssociatedFilesFromFileNamePattern(UIUtilities.ResX_Directory, "Static_ContextHelp*", true, false);
            help.Add(new ResXFileInfo("ContextHelp_Stimulus Profile Editor UI", true));
            Assert.Contains("{0}", Load(help)[ResXKeys.ContextHelpNotFound]);
        }
    }
}
