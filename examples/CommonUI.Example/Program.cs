// A short caller of the CommonUI library. It relies on the default root, the "User Interface"
// folder copied next to the built library; another root is given on the command line:
//     CommonUI.Example.exe "root=C:\Data\User Interface"
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using NationalInstruments.VeriStand.CommonUI;

namespace CommonUI.Example
{
    /// <summary>
    /// Shows a palette, a search box and a file path browser, and opens the library's dialogs.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Starts the example.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            // The message box icons and the search box brushes come from this dictionary.
            MergeResourceDictionary.LoadAndMergeResourceDictionary(
                UIUtilities.CommonResourceDictionary_Directory + @"\CommonUI.xaml",
                application.Resources.MergedDictionaries);

            string folder = AppDomain.CurrentDomain.BaseDirectory;
            PaletteRoot palette = new PaletteRoot();
            palette.Load(Path.Combine(folder, "Example.palette.xml"));
            PaletteViewer viewer = new PaletteViewer { PaletteRoot = palette, Height = 150 };
            viewer.ItemDoubleClicked = item => Say("You double-clicked " + item + ".");

            SearchInput search = new SearchInput();
            FilePathBrowser browser = new FilePathBrowser
            {
                FileName = Path.Combine(folder, "Example.csv"),
                FileDotExtension = ".csv",
                FileTypeName = "Data file",
                VerifyExists = true,
                VerifyExtension = true
            };

            Button askName = new Button { Content = "Text input dialog..." };
            askName.Click += (sender, e) =>
            {
                TextInputDialog dialog = new TextInputDialog("Your name:", string.Empty, false, false, false);
                if (dialog.ShowDialog() == true)
                {
                    Say("Hello, " + dialog.Text + ".");
                }
            };

            Button import = new Button { Content = "Import channels from the data file..." };
            import.Click += (sender, e) =>
            {
                using (UsiImportFileDialogWindow dialog = new UsiImportFileDialogWindow())
                {
                    dialog.Title = "Import channels";
                    dialog.Width = 700;
                    dialog.Height = 500;
                    dialog.UsiFileName = browser.FileName;
                    if (dialog.ShowDialog() == true)
                    {
                        Say(dialog.Result.Channels.Count + " channel(s) chosen from " + dialog.Result.FilePath + ".");
                    }
                }
            };

            StackPanel panel = new StackPanel { Margin = new Thickness(8) };
            foreach (UIElement element in new UIElement[] { viewer, search, browser, askName, import })
            {
                panel.Children.Add(element);
            }

            Window window = new Window { Title = "CommonUI example", Width = 400, SizeToContent = SizeToContent.Height, Content = panel };
            search.SearchTextHasChanged += (sender, e) => window.Title = "CommonUI example: " + e.NewKeyword;
            application.Run(window);
        }

        /// <summary>
        /// Shows a message box with one button, owned by the active window.
        /// </summary>
        /// <param name="text">The text to show.</param>
        private static void Say(string text)
        {
            new MessageDialog { MainText = text, IconType = IconTypeEnum.Information }.Show(1);
        }
    }
}
