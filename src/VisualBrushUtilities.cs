/*
 * Supplies shared brushes that paint a centered gray message on a transparent background, for
 * empty states such as no selection, no search match or nothing compiled yet. The static
 * constructor loads the strings from the Static_VisualBrush resources, then builds every brush
 * once. The properties only return those same instances. Each brush wraps a disabled Grid holding
 * a TextBlock and is built by CreateStringVisualBrush.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using NationalInstruments.VeriStand.ResXResourceManager;
using NationalInstruments.VeriStand.Internal;


namespace NationalInstruments.VeriStand.CommonUI
{
    public static class VisualBrushUtilities
    {
        /// <summary>
        /// Must be set before any Initialize method runs, since each one reads its text through
        /// GetString.
        /// </summary>
        private static ResXResourceManager.ResXResourceManager resXResourceManager;

        private static VisualBrush hasNoProperties;
        private static VisualBrush noItemSelected;
        private static VisualBrush noDocumentSelected;
        private static VisualBrush noItemMatchesSearch;

        private static VisualBrush multipleItemsSelected;

        private static VisualBrush noErrorOrWarningsNotCompiled;
        private static VisualBrush noErrorOrWarnings;

        /// <summary>
        /// Runs once, on first use of any member; if it throws, every later access to the class
        /// throws TypeInitializationException.
        /// </summary>
        static VisualBrushUtilities()
        {
            // The brushes are WPF objects created on the thread that first touches this class and
            // are not frozen here, so they belong to that thread's dispatcher.
            resXResourceManager = UIUtilities.CreateResXResourceManager(new List<ResXFileInfo>() { new ResXFileInfo("Static_VisualBrush", true) }, false);

            InitializeHasNoProperties();
            InitializeNoSelection();
            InitializeMultipleItemsSelected();
            InitializeNoDocumentSelected();
            InitializeNoItemMatchesSearch();
            InitializeNoErrorsOrWarnings();
            InitializeErrorsOrWarningsNotCompiledYet();
        }

        /// <summary>
        /// Each getter returns the same shared instance, so a change made to a brush is seen by
        /// every user of it.
        /// </summary>
        public static VisualBrush HasNoProperties
        {
            get
            {
                return hasNoProperties;
            }
        }

        public static VisualBrush NoItemSelected
        {
            get
            {
                return noItemSelected;
            }
        }

        public static VisualBrush MultipleItemsSelected
        {
            get
            {
                return multipleItemsSelected;
            }
        }

        public static VisualBrush NoDocumentSelected
        {
            get
            {
                return noDocumentSelected;
            }
        }

        public static VisualBrush NoItemMatchesSearch
        {
            get
            {
                return noItemMatchesSearch;
            }
        }

        public static VisualBrush NoErrorsOrWarnings
        {
            get
            {
                return noErrorOrWarnings;
            }
        }

        public static VisualBrush NoErrorsOrWarningsNotCompiledYet
        {
            get
            {
                return noErrorOrWarningsNotCompiled;
            }
        }

        /// <summary>
        /// All seven brushes share margin 50, gray text, a transparent background and angle 0; only
        /// the resource key differs.
        /// </summary>
        private static void InitializeHasNoProperties()
        {
            hasNoProperties = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_HasNoProperties), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeNoSelection()
        {
            noItemSelected = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_NoItemSelected), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeMultipleItemsSelected()
        {
            multipleItemsSelected = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_MultipleItemsSelected), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeNoDocumentSelected()
        {
            noDocumentSelected = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_NoDocumentSelected), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeNoItemMatchesSearch()
        {
            noItemMatchesSearch = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_NoItemMatchSearch), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeNoErrorsOrWarnings()
        {
            noErrorOrWarnings = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_ErrorWarning_NoErrorsOrWarnings), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static void InitializeErrorsOrWarningsNotCompiledYet()
        {
            noErrorOrWarningsNotCompiled = CreateStringVisualBrush(GetString(ResXKeys.VisualBrush_ErrorWaning_NotCompiledYet), 0, new Thickness(50), new SolidColorBrush(Colors.Gray), new SolidColorBrush(Colors.Transparent));
        }

        private static VisualBrush CreateStringVisualBrush(string uiString, double angle, Thickness margin, SolidColorBrush foregroundColor, SolidColorBrush backgroundColor )
        {
            Grid grid = new Grid() 
            {
                IsEnabled = false,
            };

            // The brush paints whatever the grid holds at render time, so adding the TextBlock
            // afterwards still shows it. Stretch.None keeps the text at its natural size instead
            // of scaling it to the painted area.
            VisualBrush visualBrush = new VisualBrush(grid)
            {
                Stretch = System.Windows.Media.Stretch.None,
            };

            TextBlock textBlock = new TextBlock()
            {
                Foreground = foregroundColor,
                Background = backgroundColor,
                IsEnabled = false,
                Margin = margin,
                Text = uiString,
                TextAlignment = TextAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };
            grid.Children.Add(textBlock);

            // Rotation is in degrees about the TextBlock's top-left corner; every caller passes 0,
            // so it has no visible effect.
            TransformGroup transformGroup = new TransformGroup();
            RotateTransform rotateTransform = new RotateTransform(angle);
            transformGroup.Children.Add(rotateTransform);

            textBlock.RenderTransform = transformGroup;

            return visualBrush;
        }

        private static string GetString(string resXKey)
        {
            // Looks up the text by key in the resource manager built in the static constructor.
            return resXResourceManager[resXKey];
        }
    }
}
