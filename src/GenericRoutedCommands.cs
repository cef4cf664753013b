/*
 * Shared WPF commands for common editor actions such as expanding, collapsing, saving and closing
 * documents. Each property creates its RoutedUICommand on first read and returns that same
 * instance afterwards. Both the display text and the name are set to the property's own name, with
 * GenericRoutedCommands as the owner. The commands carry no handlers; a CommandBinding elsewhere
 * in the element tree decides what each one does. Bindings match commands by instance, so callers
 * must use these properties rather than a new command with the same name.
 */
using System.Windows.Input;

namespace NationalInstruments.VeriStand.CommonUI
{
    public static class GenericRoutedCommands
    {
        /// <summary>
        /// Each field stays null until its property is first read.
        /// </summary>
        private static RoutedUICommand expandCommand;
        private static RoutedUICommand collapseCommand;
        private static RoutedUICommand saveAllCommand;
        private static RoutedUICommand aboutCommand;
        private static RoutedUICommand closeDocumentCommand;
        private static RoutedUICommand closeAllDocumentsCommand;
        private static RoutedUICommand closeAllButThisDocumentCommand;
        private static RoutedUICommand openContainingFolderCommand;
        private static RoutedUICommand copyFullPathCommand;
        private static RoutedUICommand launchOptionsCommand;

        /// <summary>
        /// A MenuItem bound to this command with no header of its own shows the command's text,
        /// here "ExpandAll".
        /// </summary>
        public static RoutedUICommand ExpandAll
        {
            get
            {
                if (expandCommand == null)
                {
                    expandCommand =
                        new RoutedUICommand(
                            "ExpandAll",
                            "ExpandAll",
                            typeof (GenericRoutedCommands));
                }

                return expandCommand;
            }
        }
        public static RoutedUICommand CollapseAll
        {
            get
            {
                if (collapseCommand == null)
                {
                    collapseCommand =
                        new RoutedUICommand(
                            "CollapseAll",
                            "CollapseAll",
                            typeof (GenericRoutedCommands));
                }

                return collapseCommand;
            }
        }
        public static RoutedUICommand About
        {
            get 
            {
                if (aboutCommand == null)
                {
                    aboutCommand = new RoutedUICommand(
                        "About",
                        "About",
                        typeof(GenericRoutedCommands));
                    }

                return aboutCommand;
                }
        }

        /// <summary>
        /// As with the others, the text is the bare identifier with no spaces, for example
        /// "CloseAllButThisDocument".
        /// </summary>
        public static RoutedUICommand CloseAllButThisDocument
        {
            get 
            {
                if (closeAllButThisDocumentCommand == null)
                {
                    closeAllButThisDocumentCommand = new RoutedUICommand(
                        "CloseAllButThisDocument",
                        "CloseAllButThisDocument",
                        typeof(GenericRoutedCommands));
                    }
                return closeAllButThisDocumentCommand;
                }
        }

        public static RoutedUICommand OpenContainingFolder
        {
            get 
            {
                if (openContainingFolderCommand == null)
                {
                    openContainingFolderCommand = new RoutedUICommand(
                        "OpenContainingFolder",
                        "OpenContainingFolder",
                        typeof(GenericRoutedCommands));
                    }

                return openContainingFolderCommand;
                    }
        }

        public static RoutedUICommand CopyFullPath
        {
            get
            {
                if (copyFullPathCommand == null)
                {
                    copyFullPathCommand = new RoutedUICommand(
                        "CopyFullPath",
                        "CopyFullPath",
                        typeof(GenericRoutedCommands));
                }
                return copyFullPathCommand;
            }
        }

        /// <summary>
        /// Created without input gestures, so no keyboard shortcut comes with it; one must be added
        /// through an InputBinding.
        /// </summary>
        public static RoutedUICommand SaveAll
        {
            get 
            {
                if (saveAllCommand == null)
                {
                    saveAllCommand = new RoutedUICommand(
                        "SaveAll",
                        "SaveAll",
                        typeof(GenericRoutedCommands));
                }
                return saveAllCommand;
            }
        }
        public static RoutedUICommand CloseDocument
        {
            get
            {
                if (closeDocumentCommand == null)
                {
                    closeDocumentCommand = new RoutedUICommand(
                        "CloseDocument",
                        "CloseDocument",
                        typeof(GenericRoutedCommands));
                    }
                return closeDocumentCommand;
                }
        }
        public static RoutedUICommand CloseAllDocuments
        {
            get
            {
                if (closeAllDocumentsCommand == null)
                {
                    closeAllDocumentsCommand = new RoutedUICommand(
                        "CloseAllDocuments",
                        "CloseAllDocuments",
                        typeof(GenericRoutedCommands));
                }

                return closeAllDocumentsCommand;
                    }
        }
        public static RoutedUICommand LaunchOptions
        {
            get
            {
                if (launchOptionsCommand == null)
                {
                    launchOptionsCommand = new RoutedUICommand(
                        "LaunchOptions",
                        "LaunchOptions",
                        typeof(GenericRoutedCommands));
                }
                return launchOptionsCommand;
            }
        }
    }
}
