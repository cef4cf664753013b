/*
 * Runs the "canvasAnimation" storyboard on the canvas while the control is visible, and removes it
 * when the control is hidden.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NationalInstruments.VeriStand.CommonUI
{
    public partial class Spinner : UserControl
    {
        private Storyboard storyboard;
        public Spinner()
        {
            this.InitializeComponent();
            this.IsVisibleChanged += new DependencyPropertyChangedEventHandler(OnVisibleChanged);
        }

        private void OnVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (((bool)e.NewValue) == true)
            {
                StartAnimation();
            }
            else
            {
                StopAnimation();
            }
        }

        private void StartAnimation()
        {
            this.storyboard = (Storyboard)FindResource("canvasAnimation");
            // Begins the storyboard as controllable, which Remove in StopAnimation needs.
            // FindResource throws if the resource is missing.
            this.storyboard.Begin(canvas, true);
        }

        private void StopAnimation()
        {
            // Remove stops the storyboard and lets the canvas's animated properties return to
            // their base values.
            this.storyboard.Remove(canvas);
        }
    }
}
