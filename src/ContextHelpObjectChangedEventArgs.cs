using System;

namespace NationalInstruments.VeriStand.CommonUI
{
	/// <summary>
	/// The Event Args for modified objects
	/// </summary>
	public class ContextHelpObjectChangedEventArgs : EventArgs
    {
		private object item;

		/// <summary>
		/// A convienent way to call us
		/// </summary>
		/// <param name="item">The object which received focus</param>
		public ContextHelpObjectChangedEventArgs(object item) 
		{
			// Stored as given; null is not rejected.
			this.item = item;
		}

		/// <summary>
		/// The item that was changed
		/// </summary>
		public object Item {
			get { return item; }
		}
    }
}
