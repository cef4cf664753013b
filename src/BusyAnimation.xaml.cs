/*
 * A busy indicator that places eight copies of one glyph on a circle, fading in opacity, and turns
 * them by rotating a transform on each timer tick. GlyphSource picks the image. UpdateUI rebuilds
 * the images from the glyph array, and ResetPosition lays them out. The visibility handler runs
 * both and starts the timer when the control is shown, and stops the timer when it is hidden.
 */
using System;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace NationalInstruments.VeriStand.CommonUI
{
    public partial class BusyAnimation : UserControl
    {
        /// <summary>
        /// Read only in the constructor, so the timer interval is taken from it once, in
        /// milliseconds.
        /// </summary>
        public static readonly DependencyProperty DelayProperty =
          DependencyProperty.Register("Delay", typeof(int), typeof(BusyAnimation), new UIPropertyMetadata(100));

        public static readonly DependencyProperty GlyphSourceProperty =
            DependencyProperty.Register("GlyphSource", typeof(Uri), typeof(BusyAnimation),
                new FrameworkPropertyMetadata(null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    GlyphSourceChanged));
        private readonly DispatcherTimer animationTimer;
 
        //Create an array of images that will be used to display the animation
        private BitmapImage[] glyphs = new BitmapImage[8];

        public BusyAnimation()
        {
            this.InitializeComponent();
            // Send priority puts ticks ahead of other dispatcher work.
            animationTimer = new DispatcherTimer(DispatcherPriority.Send);
            animationTimer.Interval = new TimeSpan(0,0,0,0,Delay);
            animationTimer.Tick += HandleAnimationTick;  
        }

        public int Delay
        {
            get { return (int)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        public Uri GlyphSource
        {
            get { return (Uri)GetValue(GlyphSourceProperty); }
            set { SetValue(GlyphSourceProperty, value); }
        }
 
        /// <summary>
        /// Loads one bitmap from the new URI, or the built-in glyph when the value is null, and
        /// shares that instance across all eight slots. Images already on the canvas keep their old
        /// source until UpdateUI runs.
        /// </summary>
        private static void GlyphSourceChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var busyAnimation = sender as BusyAnimation;

            if (busyAnimation != null)
            {
                BitmapImage source;
                if (e.NewValue != null)
                {
                    source = new BitmapImage((Uri)e.NewValue);
                }
                else
                {
                    source = new BitmapImage(UIUtilities.Uri_Glyph_BusyAnimationGlyph);
                }

                for (int i = 0; i < busyAnimation.glyphs.Length; i++)
                {
                    busyAnimation.glyphs[i] = source;
                }
            }
        }

        public void Start()
        {
            animationTimer.Start();
        }
 
        public void Stop()
        {
            animationTimer.Stop();
        }
 
        /// <summary>
        /// Places child i at angle pi + i*36 degrees on a circle of radius 50 around (50,50),
        /// setting its top-left corner. Child 0 goes to (50, 0) and child 1 to about (20.6, 9.5).
        /// Eight children fill eight of the ten slots, leaving a gap behind the last.
        /// </summary>
        public void ResetPosition()
        {
            int i = 0;
            foreach (UIElement element in UI_Canvas.Children)
            {
                element.SetValue(Canvas.LeftProperty, 50 + (Math.Sin(Math.PI + (i * (2 * Math.PI) / 10)) * 50));
                element.SetValue(Canvas.TopProperty, 50 + (Math.Cos(Math.PI + (i * (2 * Math.PI) / 10)) * 50));
                ++i;
            }
        }
 
        /// <summary>
        /// Returns false if building the images throws, leaving the canvas in whatever state it had
        /// reached.
        /// </summary>
        public bool UpdateUI()
        {
                try
                {
                    UI_Canvas.Children.Clear();
                    double opacity = 1.0;
                    for (int i = 0; i < glyphs.Length; ++i)
                    {
                        var image = new Image();
                        if (glyphs[i] != null)
                        {
                            image.Source = glyphs[i];
                        }
                        else
                        {
                            image.Source = new BitmapImage(UIUtilities.Uri_Glyph_BusyAnimationGlyph);
                        }
                        image.Opacity = opacity;
                        image.Width = 20;
                        image.Height = 20;
                        UI_Canvas.Children.Add(image);

                        // Opacities run 1.0, 0.9 and so on down to about 0.3 across the eight
                        // images.
                        opacity -= 0.1;
                    }
                    ResetPosition();
                    return true;
                }
                catch
                {
                    return false;
                }
        }
 
        private void HandleAnimationTick(object sender, EventArgs e)
        {
            // Each step matches the 36-degree spacing, so every tick moves the ring by one slot;
            // 324 wraps to 0.
            SpinnerRotate.Angle = (SpinnerRotate.Angle + 36) % 360;
        }

        private void HandleVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue) == true)
            {
                // this needs to be done if this animation is re-visible
                UpdateUI();
                ResetPosition();
                Start();
            }
            else
            {
                Stop();
            }
        }
    }
}
