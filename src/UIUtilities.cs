namespace NationalInstruments.VeriStand.CommonUI
{
    #region usings
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Forms;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Point = System.Windows.Point;
    using Control = System.Windows.Controls.Control;

    using NationalInstruments.VeriStand.ResXResourceManager;
    using NationalInstruments.VeriStand.Internal;
    #endregion

    /// <summary>
    /// Utility methods and constants related to the UI.
    /// </summary>
    public static class UIUtilities
    {
        #region Fields
        /// <summary>
        /// "*.nivsproj;*.nivssdf"
        /// </summary>
        public const string K_ProjectOrSdfFileFilter = "*.nivsproj;*.nivssdf";

        /// <summary>
        /// ".nivsproj"
        /// </summary>
        public const string K_DotProjectFileExtension = ".nivsproj";
        /// <summary>
        /// "nivsproj"
        /// </summary>
        public const string K_ProjectFileExtension = "nivsproj";

        /// <summary>
        /// ".nivssdf"
        /// </summary>
        public const string K_DotSDFFileExtension = ".nivssdf";
        /// <summary>
        /// "nivssdf"
        /// </summary>
        public const string K_SDFFileExtension = "nivssdf";

        /// <summary>
        /// ".nivsseq"
        /// </summary>
        public const string K_DotSequenceFileExtension = ".nivsseq";
        /// <summary>
        /// "nivsseq"
        /// </summary>
        public const string K_SequenceFileExtension = "nivsseq";

        /// <summary>
        /// ".nivsseqt"
        /// </summary>
        public const string K_DotSequenceTemplateFileExtension = ".nivsseqt";
        /// <summary>
        /// "nivsseqt"
        /// </summary>
        public const string K_SequenceTemplateFileExtension = "nivsseqt";

        /// <summary>
        /// ".nivsstimprof"
        /// </summary>
        public const string K_DotStimulusProfileFileExtension = ".nivsstimprof";
        /// <summary>
        /// "nivsstimprof"
        /// </summary>
        public const string K_StimulusProfileFileExtension = "nivsstimprof";

        /// <summary>
        /// ".nivsstimproft"
        /// </summary>
        public const string K_DotStimulusProfileTemplateFileExtension = ".nivsstimproft";
        /// <summary>
        /// "nivsstimproft"
        /// </summary>
        public const string K_StimulusProfileTemplateFileExtension = "nivsstimproft";

        /// <summary>
        /// ".nivsws"
        /// </summary>
        public const string K_WSDotFileExtension = ".nivsws";
        /// <summary>
        /// "nivsws"
        /// </summary>
        public const string K_WSFileExtension = "nivsws";

        /// <summary>
        /// ".csv"
        /// </summary>
        public const string K_DotCSVFileExtension = ".csv";

        /// <summary>
        /// Defines how many pixel a window (dialog) should stay away from screen boundaries.
        /// </summary>
        private const int K_Gap = 75;
        #endregion

        #region directory info

        private static string root;
        static UIUtilities()
        {
            // The root comes only from a "root" command-line key. Every folder, glyph, ResX and
            // INI path below is built from it, so it is fixed for the life of the process once the
            // class is first touched.
            string rootDir = EnvironmentUtilities.GetCommandLineArgumentValueFromKey("root");

            // if no command line argument found
            if (string.IsNullOrEmpty(rootDir))
            {
                // assume standard location for the user interface root

                root = DirectoryUtilities.CommonApplicationData + @"\User Interface";
            }
            else
            {
                // A supplied root is used as given. Paths below append a leading backslash, so a
                // trailing backslash here yields a doubled separator.
                root = rootDir;
            }
        }

        /// <summary>
        /// Gets the common directory (%programdata%\[VeriStand Root]\User Interface).
        /// </summary>
        public static string CommonDirectory
        {
            get
            {
                // This holds the root chosen in the static constructor, either the command-line
                // value or the common application data default.
                return root;
            }
        }

        /// <summary>
        /// Gets the common resource dictionary directory (%programdata%\[VeriStand Root]\User Interface\Common\Resource Dictionaries).
        /// </summary>
        public static string CommonResourceDictionary_Directory
        {
            get
            {
                return root + @"\Common\Resource Dictionaries";
            }
        }

        /// <summary>
        /// Gets the common glyph directory (%programdata%\[VeriStand Root]\User Interface\Common\Glyphs).
        /// </summary>
        public static string CommonGlyphs_Directory
        {
            get
            {
                return root + @"\Common\Glyphs";
            }
        }

        /// <summary>
        /// Gets the directory that holds UI styles (%programdata%\[VeriStand Root]\User Interface\UI Styles).
        /// </summary>
        public static string getUIStylesDir()
        {
            return root + @"\UI Styles";
        }

        /// <summary>
        /// Gets the stimulus profile editor ui directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor).
        /// </summary>
        public static string StimulusProfileEditorUI_Directory()
        {
            return root + @"\Stimulus Profile Editor";
        }

        /// <summary>
        /// Gets the common documents examples directory for stimulus profile examples.
        /// </summary>
        public static string StimulusProfileEditorExamples_Directory
        {
            get
            {
                return DirectoryUtilities.CommmonDocuments + @"\Examples\Stimulus Profile";
            }
        }

        /// <summary>
        /// Gets the stimulus profile editor ui palettes directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Palettes).
        /// </summary>
        public static string StimulusProfileEditorUI_PalettesDirectory
        {
            get
            {
                // This and the other directories built with a trailing backslash differ from those
                // without it. Appending "\name" to them gives a double separator.
                return StimulusProfileEditorUI_Directory() + @"\Palettes\";
            }
        }

        /// <summary>
        /// Gets the stimulus profile editor ui glyphs docuemnt tree directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Glyphs\DocumentTree).
        /// </summary>
        public static string StimulusProfileEditorUI_Glyphs_DocumentTreeDirectory
        {
            get
            {
                // The glyphs path has no trailing backslash, so this one joins correctly but ends
                // with a backslash itself.
                return StimulusProfileEditorUI_GlyphsDirectory + @"\DocumentTree\";
            }
        }

        /// <summary>
        /// Gets the stimulus profile editor ui glyphs directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Glyphs).
        /// </summary>
        public static string StimulusProfileEditorUI_GlyphsDirectory
        {
            get
            {
                return StimulusProfileEditorUI_Directory() + @"\Glyphs";
            }
        }

        /// <summary>
        /// Gets the stimulus profile editor ui resource dictionaries directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Resource Dictionaries).
        /// </summary>
        public static string StimulusProfileEditorUI_ResourceDictionariesDirectory()
        {
            return StimulusProfileEditorUI_Directory() + @"\Resource Dictionaries";
        }

        /// <summary>
        /// Gets the stimulus profile editor ui ribbon directory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Ribbon).
        /// </summary>
        public static string StimulusProfileEditorUI_RibbonDirectory()
        {
            return StimulusProfileEditorUI_Directory() + @"\Ribbon";
        }

        /// <summary>
        /// Gets the stimulus profile editor ui layouts diretory (%programdata%\[VeriStand Root]\User Interface\Stimulus Profile Editor\Layouts).
        /// </summary>
        public static string StimulusProfileEditorUI_LayoutsDirectory
        {
            get
            {
                return StimulusProfileEditorUI_Directory() + @"\Layouts\";
            }
        }

        /// <summary>
        /// Gets the localize UI directory (%programdata%\[VeriStand Root]\User Interface\ResX).
        /// </summary>
        public static string ResX_Directory
        {
            get
            {
                return root + @"\ResX";
            }
        }

        /// <summary>
        /// Gets the stimulus profiles common documents directory (%commondoc%\Stimulus Profiles).
        /// </summary>
        public static string StimulusProfileDocuments_BaseDirectory
        {
            get
            {
                return DirectoryUtilities.CommmonDocuments + @"\Stimulus Profiles";
            }
        }

        /// <summary>
        /// Gets the stimulus profile common documents directory (%commondoc%\Stimulus Profiles).
        /// </summary>
        public static string StimulusProfileDocuments_CommonDocLibraryDirectory
        {
            get
            {
                // This is the same folder as the base directory. The two names can diverge later
                // without breaking callers of either.
                return StimulusProfileDocuments_BaseDirectory;
            }
        }

        /// <summary>
        /// Gets the stimulus profile program files directory ([Program Files]\nivs.lib\Sequence Library).
        /// </summary>
        public static string StimulusProfileDocuments_ProgramFilesLibraryDirectory
        {
            get
            {
                // The installation directory comes from DirectoryUtilities, independent of the
                // root argument, so a custom root does not move this library.
                return DirectoryUtilities.InstallationDirectory + @"\nivs.lib\Sequence Library";
            }
        }
        #endregion

        #region UriContainers

        #region UriContainers_Ribbon
        /// <summary>
        /// Gets the URI to the ribbon new sequence (...\Glyphs\new sequence.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewSequence
        {
            // Each get builds a new absolute Uri from the current root. A root that is not an
            // absolute path makes the constructor throw UriFormatException.
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new sequence.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new sequence 32 (...\Glyphs\new sequence_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewSequence32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new sequence_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new stimulus profile (...\Glyphs\new project.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewStimulusProfile
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new project.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new stimulus profile 32 (...\Glyphs\new project_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewStimulusProfile32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new project_32.png", UriKind.Absolute); }
        }
        /// <summary>
        /// Gets the URI to the ribbon new sequence template (...\Glyphs\new sequence from template.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewSequenceTemplate
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new sequence from template.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new sequence template 32 (...\Glyphs\new sequence from template_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewSequenceTemplate32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new sequence from template_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new stimulus profile template (...\Glyphs\new project from template.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewStimulusProfileTemplate
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new project from template.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new stimulus profile template 32 (...\Glyphs\new project from template_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_NewStimulusProfileTemplate32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new project from template_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon options (...\Glyphs\launch options dialog.png).
        /// </summary>
        public static Uri Uri_Ribbon_Options
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\launch options dialog.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon help (...\Glyphs\launch help.png).
        /// </summary>
        public static Uri Uri_Ribbon_Help
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\launch help.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon help 32 (...\Glyphs\launch help_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Help32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\launch help_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon cut (...\Glyphs\cut.png).
        /// </summary>
        public static Uri Uri_Ribbon_Cut
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\cut.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon cut 32 (...\Glyphs\cut_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Cut32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\cut_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon copy (...\Glyphs\copy.png).
        /// </summary>
        public static Uri Uri_Ribbon_Copy
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\copy.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon copy 32 (...\Glyphs\copy_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Copy32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\copy_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon paste (...\Glyphs\paste.png).
        /// </summary>
        public static Uri Uri_Ribbon_Paste
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\paste.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon paste 32 (...\Glyphs\paste_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Paste32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\paste_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon delete (...\Glyphs\delete.png).
        /// </summary>
        public static Uri Uri_Ribbon_Delete
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\delete.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon delete 32 (...\Glyphs\delete_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Delete32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\delete_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon run step by step (...\Glyphs\run step by step.png).
        /// </summary>
        public static Uri Uri_Ribbon_RunStepByStep
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\run step by step.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon pause (...\Glyphs\pause.png).
        /// </summary>
        public static Uri Uri_Ribbon_Pause
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\pause.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon stop (...\Glyphs\stop.png).
        /// </summary>
        public static Uri Uri_Ribbon_Stop
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\stop.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon abort (...\Glyphs\abort.png).
        /// </summary>
        public static Uri Uri_Ribbon_Abort
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\abort.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon run (...\Glyphs\run.png).
        /// </summary>
        public static Uri Uri_Ribbon_Run
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\run.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon new document (...\Glyphs\new_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_New32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\new_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon open document (...\Glyphs\open.png).
        /// </summary>
        public static Uri Uri_Ribbon_Open
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\open.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon open document 32 (...\Glyphs\open_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Open32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\open_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save document (...\Glyphs\file_save.png).
        /// </summary>
        public static Uri Uri_Ribbon_Save
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save document 32 (...\Glyphs\file_save_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Save32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save as (...\Glyphs\file_save as.png).
        /// </summary>
        public static Uri Uri_Ribbon_SaveAs
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save as.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save as 32 (...\Glyphs\file_save as_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_SaveAs32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save as_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save all documents (...\Glyphs\file_save all.png).
        /// </summary>
        public static Uri Uri_Ribbon_SaveAll
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save all.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save all 32 (...\Glyphs\file_save all_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_SaveAll32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save all_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon close active (...\Glyphs\close active document.png).
        /// </summary>
        public static Uri Uri_Ribbon_CloseActiveDocument
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\close active document.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon close active 32 (...\Glyphs\close active document_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_CloseActiveDocument32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\close active document_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon close all (...\Glyphs\close all documents.png).
        /// </summary>
        public static Uri Uri_Ribbon_CloseAllDocuments
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\close all documents.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon close all 32 (...\Glyphs\close all documents_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_CloseAllDocuments32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\close all documents_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon save layout (...\Glyphs\file_save_layout.png).
        /// </summary>
        public static Uri Uri_Ribbon_SaveLayout
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\file_save_layout.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon layout (...\Glyphs\layout.png).
        /// </summary>
        public static Uri Uri_Ribbon_Layout
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\layout.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon exit (...\Glyphs\exit.png).
        /// </summary>
        public static Uri Uri_Ribbon_Exit
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\exit.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon exit 32 (...\Glyphs\exit_32.png).
        /// </summary>
        public static Uri Uri_Ribbon_Exit32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\exit_32.png", UriKind.Absolute); }
        }
        #endregion

        #region UriContainers_Glyphs
        /// <summary>
        /// Gets the URI to the NIVS logo (...\Glyphs\NIVS.png).
        /// </summary>
        public static Uri Uri_Glyph_NIVSLogo
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\NIVS.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the get started web [open document] (...\Glyphs\GSW_OpenDocument.png).
        /// </summary>
        public static Uri Uri_Glyph_GSWOpenDocument
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\GSW_OpenDocument.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the get started web [new sequence] (...\Glyphs\GSW_NewSequence.png).
        /// </summary>
        public static Uri Uri_Glyph_GSWNewSequence
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\GSW_NewSequence.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the get started web [new stimulus profile] (...\Glyphs\GSW_NewStimulusProfile.png).
        /// </summary>
        public static Uri Uri_Glyph_GSWNewStimulusProfile
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\GSW_NewStimulusProfile.png", UriKind.Absolute); }
        }

        #region UriContainers_Glyphs_RibbonButton_PropertiesDialog
        /// <summary>
        /// Gets the URI to the ribbon category button (...\Glyphs\Category.png).
        /// </summary>
        public static Uri Uri_Glyph_RibbonButton_PropertiesDialog_Category
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Category.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon sort ascending button (...\Glyphs\SortAscending.png).
        /// </summary>
        public static Uri Uri_Glyph_RibbonButton_PropertiesDialog_SortAscending
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\SortAscending.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon sort descending button (...\Glyphs\SortDescending.png).
        /// </summary>
        public static Uri Uri_Glyph_RibbonButton_PropertiesDialog_SortDescending
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\SortDescending.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon sort unsorted button (...\Glyphs\SortUnsorted.png).
        /// </summary>
        public static Uri Uri_Glyph_RibbonButton_PropertiesDialog_SortUnsorted
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\SortUnsorted.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ribbon flat list button (...\Glyphs\FlatList.png).
        /// </summary>
        public static Uri Uri_Glyph_RibbonButton_PropertiesDialog_FlatList
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\FlatList.png", UriKind.Absolute); }
        }
        #endregion

        /// <summary>
        /// Gets the URI to the fx icon (...\Glyphs\Fx.png).
        /// </summary>
        public static Uri Uri_Glyph_fx
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Fx.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the arrow up icon (...\Glyphs\ArrowUp.png).
        /// </summary>
        public static Uri Uri_Glyph_ArrowUp
        {
            get { return new Uri(CommonGlyphs_Directory + @"\ArrowUp.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the arrow down icon (...\Glyphs\ArrowDown.png).
        /// </summary>
        public static Uri Uri_Glyph_ArrowDown
        {
            get { return new Uri(CommonGlyphs_Directory + @"\ArrowDown.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the local variable icon (...\Glyphs\LocalVariable.png).
        /// </summary>
        public static Uri Uri_Glyph_LocalVariable
        {
            get { return new Uri(CommonGlyphs_Directory + @"\LocalVariable.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the input variable icon (...\Glyphs\InputVariable.png).
        /// </summary>
        public static Uri Uri_Glyph_InputVariable
        {
            get { return new Uri(CommonGlyphs_Directory + @"\InputVariable.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the return variable icon (...\Glyphs\ReturnVariable.png).
        /// </summary>
        public static Uri Uri_Glyph_ReturnVariable
        {
            get { return new Uri(CommonGlyphs_Directory + @"\ReturnVariable.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the channel reference icon (...\Glyphs\channel2.png).
        /// </summary>
        public static Uri Uri_Glyph_ChannelReference
        {
            get { return new Uri(CommonGlyphs_Directory + @"\channel2.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the method icon (...\Glyphs\Method.png).
        /// </summary>
        public static Uri Uri_Glyph_Method
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Method.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the methods enabled icon (...\Glyphs\MethodsEnabled.png).
        /// </summary>
        public static Uri Uri_Glyph_MethodsEnabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\MethodsEnabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the methods disabled icon (...\Glyphs\MethodsDisabled.png).
        /// </summary>
        public static Uri Uri_Glyph_MethodsDisabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\MethodsDisabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the variables enabled icon (...\Glyphs\VariablesEnabled.png).
        /// </summary>
        public static Uri Uri_Glyph_VariablesEnabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\VariablesEnabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the variables disabled icon (...\Glyphs\VariablesDisabled.png).
        /// </summary>
        public static Uri Uri_Glyph_VariablesDisabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\VariablesDisabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the document tree item type glyph (...\Glyphs\DocumentTree\[ItemType].png).
        /// </summary>
        /// <param name="typeName">The type of the item.</param>
        public static Uri Uri_Glyph_DocumentTreeItem(string typeName)
        {
            // display item type
            string documentTreeItemPath = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}\\DocumentTree\\{1}.png", StimulusProfileEditorUI_GlyphsDirectory, typeName);
            // A glyph missing for a type name falls back to default.png, so a new item type needs
            // no code change to show an icon.
            bool documentTreeItemExists = File.Exists(documentTreeItemPath);
            if (documentTreeItemExists)
            {
                // typeName is inserted into the path unchecked. Separators in it would point into
                // other folders.
                return new Uri(documentTreeItemPath, UriKind.Absolute);
            }
            else
            {
                // display default item type
                return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\DocumentTree\default.png", UriKind.Absolute);
            }
        }

        /// <summary>
        /// Gets the URI to the palette folder glyph (...\Glyphs\palette folder.png).
        /// </summary>
        public static Uri Uri_Glyph_Palette_Folder()
        {
            return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\palette folder.png", UriKind.Absolute);
        }

        /// <summary>
        /// Gets the URI to the palette library glyph (...\Glyphs\palette library.png).
        /// </summary>
        public static Uri Uri_Glyph_Palette_Library
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\palette library.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the palette item glyph (...\Glyphs\palette item.png).
        /// </summary>
        public static Uri Uri_Glyph_Palette_Item()
        {
            return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\palette item.png", UriKind.Absolute);
        }

        /// <summary>
        /// Gets the URI to the Busy animation glyph (". . .") for splash screen (...\Glyphs\Compile.png).
        /// </summary>
        public static Uri Uri_Glyph_BusyAnimationGlyph
        {
            // This points to the same file as Uri_Ribbon_Compile.
            get { return new Uri(CommonGlyphs_Directory + @"\Compile.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the help icon (...\Glyphs\help.png).
        /// </summary>
        public static Uri Uri_Glyph_Help
        {
            get { return new Uri(CommonGlyphs_Directory + @"\help.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the about icon 32 (...\Glyphs\about SPE_32.png).
        /// </summary>
        public static Uri Uri_Glyph_About32
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\about SPE_32.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the stimulus profile document tree glyph (...\Glyphs\DocumentTree\StimulusProfile.png).
        /// </summary>
        public static Uri Uri_Glyph_SPEStimulusProfile
        {
            // The document-tree directory ends with a backslash, so this path contains a double
            // separator. Windows accepts it, but string comparisons against other paths will
            // differ.
            get { return new Uri(StimulusProfileEditorUI_Glyphs_DocumentTreeDirectory + @"\StimulusProfile.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the sequence document tree glyph (...\Glyphs\DocumentTree\RealTimeSequence.png).
        /// </summary>
        public static Uri Uri_Glyph_SPESequence
        {
            get { return new Uri(StimulusProfileEditorUI_Glyphs_DocumentTreeDirectory + @"\RealTimeSequence.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the CSV File icon (...\Glyphs\CSV.png).
        /// </summary>
        public static Uri Uri_Glyph_CVSFile
        {
            get { return new Uri(CommonGlyphs_Directory + @"\CSV.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the invalid file icon (...\Glyphs\Warning.png).
        /// </summary>
        public static Uri Uri_Glyph_InvalidFile
        {
            // This is the same image as Uri_Glyph_Warning.
            get { return new Uri(CommonGlyphs_Directory + @"\Warning.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the refresh icon (...\Glyphs\Refresh.png).
        /// </summary>
        public static Uri Uri_Glyph_Refresh
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Refresh.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the compile icon (...\Glyphs\Compile.png).
        /// </summary>
        public static Uri Uri_Ribbon_Compile
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Compile.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the add reference icon (...\Glyphs\AddReference.png).
        /// </summary>
        public static Uri Uri_Ribbon_AddReference
        {
            get { return new Uri(CommonGlyphs_Directory + @"\AddReference.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the error icon (...\Glyphs\Error.png).
        /// </summary>
        public static Uri Uri_Glyph_Error
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Error.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the warning icon (...\Glyphs\Warning.png).
        /// </summary>
        public static Uri Uri_Glyph_Warning
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Warning.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the message icon (...\Glyphs\Message.png).
        /// </summary>
        public static Uri Uri_Glyph_Message
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Message.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the splash screen (...\Glyphs\splash.png).
        /// </summary>
        public static Uri Uri_Glyph_Splash
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\splash.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the about image icon (...\Glyphs\about.png).
        /// </summary>
        public static Uri Uri_Glyph_About
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\about.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the ResetSearch icon (...\Glyphs\ResetSearch.png).
        /// </summary>
        public static Uri Uri_Glyph_ResetSearch()
        {
            return new Uri(CommonGlyphs_Directory + @"\ResetSearch.png", UriKind.Absolute);
        }

        /// <summary>
        /// Gets the URI to the Search icon (...\Glyphs\Search.png).
        /// </summary>
        public static Uri Uri_Glyph_Search()
        {
            return new Uri(CommonGlyphs_Directory + @"\Search.png", UriKind.Absolute);
        }

        /// <summary>
        /// Gets the URI to the GroupEnabled icon (...\Glyphs\GroupEnabled.png).
        /// </summary>
        public static Uri Uri_Glyph_GroupEnabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\GroupEnabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the GroupDisabled icon (...\Glyphs\GroupDisabled.png).
        /// </summary>
        public static Uri Uri_Glyph_GroupDisabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\GroupDisabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the FilterEnabled icon (...\Glyphs\FilterEnabled.png).
        /// </summary>
        public static Uri Uri_Glyph_FilterEnabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\FilterEnabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the FilterDisabled icon (...\Glyphs\FilterDisabled.png).
        /// </summary>
        public static Uri Uri_Glyph_FilterDisabled
        {
            get { return new Uri(CommonGlyphs_Directory + @"\FilterDisabled.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the Browsing icon (...\Glyphs\Browsing.png).
        /// </summary>
        public static Uri Uri_Glyph_Browsing
        {
            get { return new Uri(CommonGlyphs_Directory + @"\Browsing.png", UriKind.Absolute); }
        }
        #endregion

        #region UriContainers_ContextMenu
        /// <summary>
        /// Gets the URI to the add reference glyph (...\Glyphs\AddReferenceContextMenu.png).
        /// </summary>
        public static Uri Uri_ContextMenu_AddReference
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\AddReferenceContextMenu.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the import from tdm file glyph (...\Glyphs\TDM.png).
        /// </summary>
        public static Uri Uri_ContextMenu_ImportFromFile
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\TDM.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the expand all context menu item glyph (...\Glyphs\Expand.ico).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_ExpandAll
        {
            // These glyphs are .ico files. BitmapImage decodes them, picking one of the frames
            // inside.
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Expand.ico", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the collapse all context menu item glyph (...\Glyphs\Collapse.ico).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_CollapseAll
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Collapse.ico", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the cut context menu item glyph (...\Glyphs\Cut.png).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_Cut
        {
            // These file names differ from the ribbon ones only by case. That makes no difference
            // on a case-insensitive Windows file system.
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Cut.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the copy context menu item glyph (...\Glyphs\Copy.png).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_Copy
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Copy.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the paste context menu item glyph (...\Glyphs\Paste.png).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_Paste
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Paste.png", UriKind.Absolute); }
        }

        /// <summary>
        /// Gets the URI to the delete context menu item glyph (...\Glyphs\Delete.png).
        /// </summary>
        public static Uri Uri_Glyph_ContextMenu_Delete
        {
            get { return new Uri(StimulusProfileEditorUI_GlyphsDirectory + @"\Delete.png", UriKind.Absolute); }
        }
        #endregion

        #endregion

        #region messagebox button definitions
        /// <summary>
        /// Wrapper of {"OK", "Cancel"}.
        /// </summary>
        public static string[] K_OKCancel
        {
            // A new array is made on each get, so callers may change the result without affecting
            // other callers.
            get { return new string[] { "OK", "Cancel" }; }
        }

        /// <summary>
        /// Wrapper of {"Yes", "No"}.
        /// </summary>
        public static string[] K_YesNo
        {
            get { return new string[] { "Yes", "No" }; }
        }

        /// <summary>
        /// Wrapper of {"Yes", "No", "Cancel"}.
        /// </summary>
        public static string[] K_YesNoCancel
        {
            get { return new string[] { "Yes", "No", "Cancel" }; }
        }

        /// <summary>
        /// Wrapper of {"Save", "Don't Save", "Cancel"}.
        /// </summary>
        public static string[] K_SaveDoNotSaveCancel
        {
            get { return new string[] { "Save", "Don't Save", "Cancel" }; }
        }

        /// <summary>
        /// Wrapper of {"Abort", "Cancel"}.
        /// </summary>
        public static string[] K_AbortCancel
        {
            get { return new string[] { "Abort", "Cancel" }; }
        }

        /// <summary>
        /// Wrapper of {"Save", "Don't Save"}.
        /// </summary>
        public static string[] K_SaveDoNotSave
        {
            get { return new string[] { "Save", "Don't Save" }; }
        }

        /// <summary>
        /// Wrapper of {"Save", "Cancel"}.
        /// </summary>
        public static string[] K_SaveCancel
        {
            get { return new string[] { "Save", "Cancel" }; }
        }

        /// <summary>
        /// Wrapper of {"Save All", "Do Not Save", "Cancel"}.
        /// </summary>
        public static string[] K_SaveAllDoNotSaveCancel
        {
            get { return new string[] { "Save All", "Do Not Save", "Cancel" }; }
        }
        #endregion

        #region static_common
        /// <summary>
        /// Retrieves the path to the static common resource file. Considers
        /// active culture installed on the current system. If no UICulture
        /// is found on the system, the staticCommon file is opened with the default
        /// language, which is english.
        /// </summary>
        /// <param name="availableCultures">All available cultures on this system.</param>
        /// <param name="activeCulture">The culture that was used to retrieve this path. Should be the <see cref="INI_GetUICulture"/>.</param>
        public static string GetStaticCommonResXFile(System.Globalization.CultureInfo[] availableCultures, System.Globalization.CultureInfo activeCulture)
        {
            // 1) retrieve the culture that should be used in the current system
            activeCulture = ResXResourceManagerUtility.GetClosestInstalledCultureInfo(availableCultures, activeCulture);

            // default ResXFile is in en-Culture
            string resXFile = "Static_Common.en.resx";

            // remove the .en. part and add the active culture
            resXFile = ResXResourceManagerUtility.UpdateResXFileNameCulture(resXFile, activeCulture);

            // construct the path to the resXFile
            string fullFileName = ResX_Directory + @"\" + activeCulture.Name + @"\" + resXFile;

            // ensure that the file exists, otherwise throw exception
            if (File.Exists(fullFileName) && !String.IsNullOrEmpty(resXFile))
            {
                // The IsNullOrEmpty check comes after File.Exists, so an empty name is not what
                // stops an existing path here.
                return fullFileName;
            }
            else
            {
                // This throws instead of falling back to English, so a culture folder without the
                // file stops startup.
                throw new Exception("Static Common Resource File can't be found");
            }
        }
        #endregion

        #region ini helpers
        /// <summary>
        /// Retrieves the Path to the position INI file.
        /// </summary>
        public static string INIFilePath
        {
            get
            {
                // The INI file sits directly under the root, so a custom root argument moves it
                // too.
                return root + @"\VeriStand.ini";
            }
        }

        /// <summary>
        /// Retrieves the UI culture to use from the given available cultures.
        /// </summary>
        /// <returns>
        /// the closest installed culture to english, otherwise an "en" or "en-US" culture, otherwise the first available culture
        /// </returns>
        public static System.Globalization.CultureInfo INI_GetUICulture(System.Collections.Generic.List<System.Globalization.CultureInfo> availableCultures)
        {
            // start with the english culture
            System.Globalization.CultureInfo ui = new System.Globalization.CultureInfo("en");
            // A null result means no installed culture matched "en", which leads to the manual
            // search below.
            ui = ResXResourceManagerUtility.GetClosestInstalledCultureInfo(availableCultures, ui);

            // there's a file that supports this culture -> return it
            if (ui != null)
            {
                return ui;
            }

            // The check runs after the closest-match call, so that call must cope with an empty
            // list itself.
            if (availableCultures.Count != 0)
            {
                // try to find en-US or en
                foreach (System.Globalization.CultureInfo info in availableCultures)
                {
                    // ToLower makes "en-US" and "EN-us" both match. The first match in list order
                    // wins, so list order decides between "en" and "en-US".
                    if (info.Name.ToLower() == "en" || info.Name.ToLower() == "en-us")
                    {
                        return info;
                    }
                }

                // return first culture that could be found
                return availableCultures[0];
            }
            else
            {
                // With no cultures on disk, no resource files can load at all, so this fails hard
                // instead of guessing a default.
                throw new Exception("No Cultures found. Please repair NI VeriStand.");
            }
        }

        /// <summary>
        /// Retrieved the height of a string based on the given font type.
        /// </summary>
        /// <param name="font">Font used to calculate the text height.</param>
        /// <returns>Height of the given font style.</returns>
        public static double IdentifyTextHeight(Font font)
        {
            double textHeight;

            // A throwaway 10x10 bitmap gives a GDI+ Graphics to measure with. Only its height
            // matters, so the text and bitmap size do not change the result.
            using (Bitmap bitmap = new Bitmap(10, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                SizeF size = graphics.MeasureString("This is just a dummy string", font);
                textHeight = size.Height;
            }

            return textHeight;
        }

        #region screen and boundaries
        /// <summary>
        /// Gets the virtual screen size and position.
        /// </summary>
        public static Rect GetVirtualScreenSize
        {
            get
            {
                // The virtual screen covers all monitors, so Left and Top can be negative when a
                // monitor sits left of or above the primary one.
                return new Rect(SystemInformation.VirtualScreen.Left, SystemInformation.VirtualScreen.Top, SystemInformation.VirtualScreen.Width, SystemInformation.VirtualScreen.Height);
            }
        }

        /// <summary>
        /// Gets the boundaries of the primary monitor.
        /// </summary>
        public static Rect PrimaryMonitorBoundaries
        {
            get
            {
                // WorkingArea leaves out the taskbar, so this is smaller than the monitor's full
                // bounds.
                return new Rect(System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Left, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Top, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width, System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height);
            }
        }

        /// <summary>
        /// Gets the boundaries of the VST ui.
        /// </summary>
        public static Rect WindowBoundaries
        {
            get
            {
                // Width and Height are the requested sizes. They can be NaN when sized to content,
                // and Left and Top are not updated while maximised.
                return new Rect(System.Windows.Application.Current.MainWindow.Left, System.Windows.Application.Current.MainWindow.Top, System.Windows.Application.Current.MainWindow.Width, System.Windows.Application.Current.MainWindow.Height);
            }
        }

        /// <summary>
        /// The window is moved only when both restore-bound sizes are positive and its rect is not
        /// strictly inside the monitor that owns its top-left corner. It is then centred on that
        /// monitor's working area, and only Left and Top change, never the size.
        /// </summary>
        public static void WindowHelper_IsVisibleChanged_EnsurePopUpWindowIsWithinVisibleBoundaries(Window win)
        {
            if (win != null)
            {
                // RestoreBounds is empty before the window has been laid out. A zero size would
                // make the containment test meaningless, so nothing is moved until a real size is
                // known.
                if (win.RestoreBounds.Width > 0)
                {
                    if (win.RestoreBounds.Height > 0)
                    {
                        // The monitor is picked by the top-left corner only. A window that spans
                        // two monitors is checked against the one holding that corner.
                        Rect monitorBoundaries = GetOwningMonitorBoundaries(new Point(win.Left, win.Top));

                        if (!IsWindowWithinBoundaries(new Rect(win.Left, win.Top, win.RestoreBounds.Width, win.RestoreBounds.Height), monitorBoundaries))
                        {
                            // correct bounds
                            var boundaries = CenterWindowWithinBoundaries(new Rect(win.Left, win.Top, win.RestoreBounds.Width, win.RestoreBounds.Height), monitorBoundaries);

                            win.Left = boundaries.Left;
                            win.Top = boundaries.Top;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the owning monitor's position that owns the specified pixel position.
        /// </summary>
        /// <param name="point">Pixel position.</param>
        /// <returns>Boundaries of monitor that owns pixel position.</returns>
        public static Rect GetOwningMonitorBoundaries(Point point)
        {
            // get monitor that owns left/top corner
            Screen owningMonitor = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point((int)point.X, (int)point.Y));

            // The working area is returned, so the containment check treats the taskbar as off
            // screen. A point outside every monitor maps to the nearest monitor.
            return new Rect(owningMonitor.WorkingArea.Left, owningMonitor.WorkingArea.Top, owningMonitor.WorkingArea.Width, owningMonitor.WorkingArea.Height);
        }

        /// <summary>
        /// Retrieves the absolut coordinates of a UIElement within the ui main window.
        /// </summary>
        /// <param name="uiElement">User interface element.</param>
        /// <param name="rect">Size of user interface element.</param>
        /// <returns>Absolut coordinates.</returns>
        public static Point GetAbsoluteCoordinatesWindow(UIElement uiElement, Rect rect)
        {
            // The main window must be an ancestor of the element, or TransformToAncestor throws.
            // No exception is caught here, unlike the visual-screen version.
            return uiElement.TransformToAncestor(System.Windows.Application.Current.MainWindow).Transform(new Point(rect.X, rect.Y));
        }

        /// <summary>
        /// Helper to gets the absolut coordinates of a UIElement within the visual area of all screens.
        /// </summary>
        /// <param name="uiElement">User interface element.</param>
        /// <param name="rect">Size of user interface element.</param>
        /// <returns>Absolut coordinates.</returns>
        public static Point GetAbsoluteCoordinatesVisualScreen(UIElement uiElement, Rect rect)
        {
            try
            {
                // This takes the bottom-left corner of the rect, not the top-left, so a popup
                // placed here opens below the element.
                Point absolutCoordinates = uiElement.TransformToAncestor(System.Windows.Application.Current.MainWindow).Transform(new Point(rect.Left, rect.Bottom));
                // Adding the window's Left and Top turns window-relative values into screen
                // values. It assumes no DPI scaling or chrome offset beyond what the transform
                // covers.
                absolutCoordinates.X += System.Windows.Application.Current.MainWindow.Left;
                absolutCoordinates.Y += System.Windows.Application.Current.MainWindow.Top;

                return absolutCoordinates;
            }
            catch (System.Exception ex)
            {
                Debugging.Print2Screen("GetAbsoluteCoordinatesVisualScreen threw an exception: " + ex.Message);
                // On any failure the screen origin is returned, so callers cannot tell an error
                // from a real 0,0 position.
                return new System.Windows.Point(0, 0);
            }
        }

        /// <summary>
        /// Helper to evaluate if a given window will be outside of the application window. If the window is hardly visible anymore, its boundaries
        /// get corrected so it is visible to the user (in this case a custom element is used that has to restore its position -> see code behind).
        /// </summary>
        /// <param name="windowBoundaries">Boundaries of element to check.</param>
        /// <param name="area">The principal working area. I.e. the main window create screens from/by this window.</param>
        /// <returns>Corrected window boundaries.</returns>
        public static Rect EvaluateAndCorrectWindowBoundaries(Rect windowBoundaries, Rect area)
        {
            //// <-- check if boundaries are hardly visible

            // check if window is outside/above the visible area
            if (windowBoundaries.Bottom < (area.Top + K_Gap))
            {
                // correct window boundaries to 0x0:
                // 0x0 is the indicator that the window needs to restore
                // its standard boundaries (i.e. re-position and resize it)
                windowBoundaries.Width = 0;
                // A zero width and height is the signal RestoreWindowSizeAndPosition reads to
                // maximise instead of applying a size, so it must stay exactly zero.
                windowBoundaries.Height = 0;
            }
            else if (windowBoundaries.Top > (area.Bottom - K_Gap))
            {
                // correct window boundaries, 
                // replace the window at the last K_Gap pixels within the bottom
                windowBoundaries.Y = area.Bottom - K_Gap;
            }

            // check if window is outside/left of the visible area
            if (windowBoundaries.Right < (area.Left + K_Gap))
            {
                // correct window boundaries 
                // y coordinate is correct, replace window horizontal, 
                // close to the border
                windowBoundaries.X = area.Left + K_Gap - windowBoundaries.Width;
            }
            else if (windowBoundaries.Left > (area.Right - K_Gap))
            {
                // correct window boundaries 
                // y coordinate is correct, replace window horizontal, 
                // close to the border
                windowBoundaries.X = area.Right - K_Gap;
            }

            return windowBoundaries;
        }

        /// <summary>
        /// Helper to get rect of a window so the middle is at the left/top corner of a dedicated window.
        /// </summary>
        /// <param name="windowBoundaries">Boundaries of the window.</param>
        /// <param name="boundaries">Boundaries of the window whereas the middle of the two elements should be aligned.</param>
        /// <returns>Corrected boundaries of PopUpWindow.</returns>
        public static Rect CenterWindowWithinBoundaries(Rect windowBoundaries, Rect boundaries)
        {
            // Both rects are centred on the same point. With a 1920x1080 monitor at 0,0 and an
            // 800x600 window, the middle is 960,540 and the window lands at 560,240.
            Point middle = new Point(boundaries.Left + (boundaries.Width / 2), boundaries.Top + (boundaries.Height / 2));

            // A window larger than the boundaries gets a negative offset here, so its left or top
            // edge can fall outside the area.
            double x = middle.X - (windowBoundaries.Width / 2);
            double y = middle.Y - (windowBoundaries.Height / 2);

            return new Rect(x, y, windowBoundaries.Width, windowBoundaries.Height);
        }

        /// <summary>
        /// Analyzes if a window is within the boundaries defined by another window.
        /// </summary>
        /// <param name="windowBoundaries">Boundaries of window.</param>
        /// <param name="boundaries">Boundaries of another window containing the supposed smaller window.</param>
        /// <returns>True if window is within boundaries.</returns>
        public static bool IsWindowWithinBoundaries(Rect windowBoundaries, Rect boundaries)
        {
            // Containment is strict on all four sides, so a window whose edge lies exactly on the
            // monitor edge counts as outside and gets re-centred.
            return boundaries.Left < windowBoundaries.Left && boundaries.Top < windowBoundaries.Top && boundaries.Right > windowBoundaries.Right && boundaries.Bottom > windowBoundaries.Bottom;
        }

        public static void RestoreWindowSizeAndPosition(Rect windowBoundaries, System.Windows.Window window)
        {
            // Boundaries are checked against the whole virtual screen, not a single monitor, so a
            // window may stay on any connected display.
            Rect correctedBorders = EvaluateAndCorrectWindowBoundaries(windowBoundaries, GetVirtualScreenSize);
            // Left and Top are set before the maximise branch, so a maximised window still
            // restores to this position.
            window.Left = correctedBorders.Left;
            window.Top = correctedBorders.Top;

            // Zero in either size comes from EvaluateAndCorrectWindowBoundaries, or from a caller
            // passing an empty rect. Either way the saved size is dropped and the window is
            // maximised.
            if (correctedBorders.Width == 0 || correctedBorders.Height == 0)
            {
                window.WindowState = WindowState.Maximized;
                return;
            }

            window.Width = correctedBorders.Width;
            window.Height = correctedBorders.Height;
            // Normal is set after Width and Height, so the restored state uses the corrected size.
            window.WindowState = WindowState.Normal;
        }
        #endregion
        #endregion

        #region ResXManager
        /// <summary>
        /// The active resXResourceManagers.
        /// </summary>
        private static List<ResXResourceManager> resXResourceManagers = new List<ResXResourceManager>();

        /// <summary>
        /// Creates and retains a new ResXResourceManager (should only be used once from the main class).
        /// </summary>
        public static ResXResourceManager CreateResXResourceManager(List<ResXFileInfo> defaultResXFiles, bool allowCultureMix)
        {
            // prepare resx file paths
            List<System.Globalization.CultureInfo> availableCultures = ResXResourceManagerUtility.AvailableCulturesOnDisk(ResX_Directory);
            // The culture is read from disk again on each call, so resource files added at runtime
            // are seen by later managers.
            System.Globalization.CultureInfo activeCulture = INI_GetUICulture(availableCultures);

            ResXResourceManager resXResourceManager = new ResXResourceManager(ResXResourceManagerUtility.PolishResXFileInfo(defaultResXFiles, activeCulture, availableCultures, ResX_Directory), allowCultureMix);
            // The manager is kept in the static list. Unlike the List<String> overload, this one
            // subscribes to no dispose event, so the entry is never removed by the handler.
            UIUtilities.resXResourceManagers.Add(resXResourceManager);

            return resXResourceManager;
        }

        /// <summary>
        /// Creates a ResXFileInfo object that holds all information about a specified ResXFile.
        /// </summary>
        /// <param name="defaultResXFile">Absolute path to inner ResXFile.</param>
        /// <param name="weakLoad">True if references should be loaded from file. False if string resources <see cref="System.String" /> should be loaded from file.</param>
        public static ResXFileInfo ResolveResXPath(String defaultResXFile, bool weakLoad)
        {
            ResXFileInfo resXFileInformation = new ResXFileInfo(defaultResXFile, weakLoad);

            List<System.Globalization.CultureInfo> availableCultures = ResXResourceManagerUtility.AvailableCulturesOnDisk(ResX_Directory);
            // This repeats the disk scan on every call, so resolving many files costs one
            // directory scan each.
            System.Globalization.CultureInfo activeCulture = INI_GetUICulture(availableCultures);

            // The ResXFileInfo is changed in place, and the same instance is returned.
            ResXResourceManagerUtility.PolishResXFileInfo(resXFileInformation, activeCulture, availableCultures, ResX_Directory);

            return resXFileInformation;
        }

        /// <summary>
        /// Prepares a ResXResourceManager. Takes the list of inner resXFile paths and adds the culture based
        /// resX information to them.
        /// </summary>
        public static ResXResourceManager CreateResXResourceManager(List<String> defaultResXFiles, bool allowCultureMix)
        {
            // initialize active culture
            INI_GetUICulture(ResXResourceManagerUtility.AvailableCulturesOnDisk(ResX_Directory));

            ResXResourceManager result = null;
            ResXResourceManager localResXResourceManager = null;

            try
            {
                // get ResXResourceManager for static_common
                localResXResourceManager = new ResXResourceManager(defaultResXFiles.ToArray(), allowCultureMix);
                // Subscribing before the Add means disposal at any later point removes the manager
                // from the list.
                localResXResourceManager.ObjectDisposed += resXResourceManager_ObjectDisposed;

                // add local reference resX manager
                resXResourceManagers.Add(localResXResourceManager);
                result = localResXResourceManager;
                // Setting the local to null hands ownership to result, so finally disposes the
                // manager only when construction or registration threw part-way.
                localResXResourceManager = null;
            }
            finally
            {
                if (localResXResourceManager != null)
                {
                    localResXResourceManager.Dispose();
                }
            }

            // On failure the exception propagates, so null is never actually returned.
            return result;
        }

        /// <summary>
        /// Removes me from the resXResourceManagers.
        /// </summary>
        private static void resXResourceManager_ObjectDisposed(object sender, DisposeEventArgs e)
        {
            // remove me from the list
            if (resXResourceManagers.Contains(e.Item as ResXResourceManager))
            {
                // The as-cast gives null for an item of another type. Contains(null) is then
                // false, so such events are ignored.
                resXResourceManagers.Remove(e.Item as ResXResourceManager);
            }
        }
        #endregion

        /// <summary>
        /// Retrieves the file version of a given file.
        /// </summary>
        public static string GetFileVersionInfo(string filePath)
        {
            // FileVersion is null when the file carries no version resource. A missing file throws
            // FileNotFoundException.
            return System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath).FileVersion;
        }

        #region ListBox helper
        /// <summary>
        /// Moves the current selection down the list by one item. If the item was already the last, the new selection
        /// is the fist item of the list.
        /// If no selection was given before, selection will be set to the first item.
        /// </summary>
        public static void MoveDownByOne(this System.Windows.Controls.ListBox listbox)
        {
            // An empty list has Count - 1 = -1, which matches the unselected -1 case, so
            // SelectedIndex is set to 0 even though there are no items.
            if (listbox.SelectedIndex == -1 || listbox.SelectedIndex == listbox.Items.Count - 1)
            {
                listbox.SelectedIndex = 0;
                return;
            }

            // Here the index lies between 0 and Count - 2, so the increment stays in range.
            listbox.SelectedIndex++;
        }

        /// <summary>
        /// Moves the current selection up the list by one item. If the item was already the first, the new selection
        /// is the last item of the list.
        /// If no item selection was given before, the selection will be set to the first item.
        /// </summary>
        public static void MoveUpByOne(this System.Windows.Controls.ListBox listbox)
        {
            // initialize the selection
            if (listbox.SelectedIndex == -1)
            {
                listbox.SelectedIndex = 0;
                return;
            }

            // loop around if selection is zero
            if (listbox.SelectedIndex == 0)
            {
                // An empty list cannot reach here, since its SelectedIndex stays -1. So Count - 1
                // is a valid index.
                listbox.SelectedIndex = listbox.Items.Count - 1;
                return;
            }
            
            // The index is at least 1 here, so the decrement never goes below 0.
            listbox.SelectedIndex--;
        }
        #endregion

        /// <summary>
        /// Uses the element references to scroll to the element position.
        /// </summary>
        public static void AutoScrollScrollViewer(ScrollViewer viewer, Control element, double verticalPos, double horizontalPos)
        {
            if (viewer != null && element != null)
            {
                // Both axes use the same 10-pixel band near each edge as the trigger zone. Each
                // call scrolls a fixed 5 units, so holding a drag near the edge scrolls one step
                // per call.
                double borderHeight = 10;
                double scrollStep = 5;
                
                // This variable is reused for both axes. On the vertical axis it holds the
                // horizontal bar height, and on the horizontal axis the vertical bar width, and it
                // stays 0 when only one bar is shown.
                double scrollbarHeight = 0;

                // use vertical scrollbar
                if (viewer.ScrollableHeight > 0)
                {
                    // check if we have to add the height of the horizontal scrollbar
                    if (viewer.ScrollableWidth > 0)
                    {
                        scrollbarHeight = System.Windows.SystemParameters.HorizontalScrollBarHeight;
                    }

                    // scroll up
                    if (verticalPos < borderHeight)
                    {
                        // ScrollViewer clamps offsets to its scrollable range, so stepping past 0
                        // or past the end has no effect.
                        viewer.ScrollToVerticalOffset(viewer.VerticalOffset - scrollStep);
                    }
                    // scroll down
                    else if (verticalPos > (element.ActualHeight - borderHeight - scrollbarHeight))
                    {
                        viewer.ScrollToVerticalOffset(viewer.VerticalOffset + scrollStep);
                    }
                }

                // use horizontal scrollbar
                if (viewer.ScrollableWidth > 0)
                {
                    // check if we have to add the width of the vertical scrollbar
                    if (viewer.ScrollableHeight > 0)
                    {
                        scrollbarHeight = System.Windows.SystemParameters.VerticalScrollBarWidth;
                    }

                    // scroll left
                    if (horizontalPos < borderHeight)
                    {
                        viewer.ScrollToHorizontalOffset(viewer.HorizontalOffset - scrollStep);
                    }

                    // scroll right
                    if (horizontalPos > (element.ActualWidth - borderHeight - scrollbarHeight))
                    {
                        viewer.ScrollToHorizontalOffset(viewer.HorizontalOffset + scrollStep);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the image from the given URI.
        /// </summary>
        /// <param name="uri">URI from the image.</param>
        /// <returns>Returns the <see cref="System.Windows.Controls.Image"/> that has been created from the URI. </returns>
        public static System.Windows.Controls.Image GetImageFromUri(System.Uri uri)
        {
            // An Image is always returned, even for a null URI. Callers get an empty image rather
            // than null.
            System.Windows.Controls.Image image = new System.Windows.Controls.Image();

            if (uri != null)
            {
                // The bitmap is loaded from an absolute file path. A missing file surfaces from
                // BitmapImage, not here.
                image.Source = new BitmapImage(uri);
            }

            return image;
        }

        #region resolve color by string
        /// <summary>
        /// Resolves a color by its respective name.
        /// </summary>
        /// <param name="colorValue">Name of the color.</param>
        /// <param name="defaultColor">Color to be returned if no given color was matching.</param>
        /// <returns>Color as used within the system.</returns>
        public static System.Windows.Media.SolidColorBrush ResolveColorFromString(string colorValue, System.Windows.Media.Color defaultColor)
        {
            // A new converter is created on every call, so this method keeps no shared state.
            System.Windows.Media.BrushConverter bc = new System.Windows.Media.BrushConverter();

            System.Windows.Media.SolidColorBrush resolvedColor = null;

            try
            {
                // A string that parses to a non-solid brush yields null from the as-cast and falls
                // back to the default. Only FormatException is caught, so other converter
                // exceptions propagate.
                resolvedColor = bc.ConvertFromString(colorValue) as System.Windows.Media.SolidColorBrush;
            }
            catch (FormatException)
            {
                resolvedColor = null;
            }
            finally
            {
                // The fallback sits in finally so that both a parse failure and a non-solid result
                // end with a brush, and null is never returned unless another exception is
                // escaping.
                if (resolvedColor == null)
                {
                    resolvedColor = new System.Windows.Media.SolidColorBrush(defaultColor);
                }
            }

            return resolvedColor;
        }
        #endregion
    }
}
