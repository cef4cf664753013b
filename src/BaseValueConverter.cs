using System;
using System.Windows.Markup;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Base class for value converters, whether for xaml or otherwise.
    /// </summary>
    public abstract class BaseValueConverter : MarkupExtension
    {
        /// <summary>
        /// See MarkupExtension documentation.
        /// </summary>
        /// <param name="serviceProvider">See MarkupExtension documentation.</param>
        /// <returns>This pointer.</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the converter itself lets XAML use it directly as a markup extension, with
            // no resource declaration.
            return this;
        }
    }
}
