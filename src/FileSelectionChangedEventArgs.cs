using System;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
	/// The Event Args for a changed file selection
	/// </summary>
	public class FileSelectionChangedEventArgs : EventArgs
    {
		private string filePath;

		/// <summary>
		/// A convenient way to call us
		/// </summary>
		/// <param name="filePath">The path to the selected file</param>
		public FileSelectionChangedEventArgs(string filePath) 
		{
			// Stored as given; the path is not checked to exist.
			this.filePath = filePath;
		}

		/// <summary>
		/// The path to the selected file
		/// </summary>
		public string FilePath {
			get { return filePath; }
		}
    }
}
