namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// The interface a splash screen provides while the application loads
    /// </summary>
    public interface ISplashScreen
    {
        /// <summary>
        /// Gets or sets the status text shown on the splash screen
        /// </summary>
        string Status { get; set; }

        /// <summary>
        /// Tells the splash screen that loading has finished
        /// </summary>
        void LoadComplete();
    }

    /// <summary>
    /// Used to define what kind of splash screen this is...
    /// yes this is simple, but needs to be compatible across c++, c#, and c++/cli
    /// </summary>
    public enum IconTypeEnum
    {
        /// <summary>
        /// An information icon
        /// </summary>
        Information = 2,

        /// <summary>
        /// a warning icon
        /// </summary>
        Warning = 1,

        /// <summary>
        /// an error icon
        /// </summary>
        Error = 0,

        /// <summary>
        /// a help icon
        /// </summary>
        Help = 3
    }
}
