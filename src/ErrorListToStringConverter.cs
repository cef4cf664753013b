/*
 * Joins the messages of a sequence of WPF validation errors into one newline-separated string for
 * display, and offers no reverse conversion. Each error contributes its exception's inner message
 * if it has one, else the exception's message, else its error content. Errors with neither an
 * exception nor content add nothing.
 */
using System.Collections.Generic;
using System;
using System.Globalization;
using System.Text;
using System.Windows.Controls;
using System.Windows.Data;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Converts a list of validation errors into a single string.
    /// </summary>
    [ValueConversion(typeof(IEnumerable<ValidationError>), typeof(String))]
    public class ErrorListToStringConverter : BaseValueConverter, IValueConverter
    {
        /// <summary>
        /// Converts an ErrorListSorted into a formatted string containing all errors.
        /// </summary>
        /// <param name="value"> An error list containing all the errors.</param>
        /// <returns>Returns all error messages in a formatted string.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value gives an empty string instead of an exception.
            if (value != null)
            {
                // The direct cast throws InvalidCastException if the bound value is not an
                // IEnumerable<ValidationError>.
                IEnumerable<ValidationError> errorList = (IEnumerable<ValidationError>)value;
                StringBuilder retValue = new StringBuilder();
                // Puts "\n" before every message except the first, so there is no leading or
                // trailing newline: errors A, B and C give "A\nB\nC".
                bool firstEntry = true;
                foreach (ValidationError error in errorList)
                {
                    if (error.Exception != null)
                    {
                        if (firstEntry)
                        {
                            // Only one level of exception nesting is unwrapped; a deeper inner
                            // exception's message is never reached.
                            if (error.Exception.InnerException != null)
                            {
                                retValue.AppendFormat(CultureInfo.CurrentCulture, "{0}", error.Exception.InnerException.Message);
                            }
                            else
                            {
                                retValue.AppendFormat(CultureInfo.CurrentCulture, "{0}", error.Exception.Message);
                            }
                            // The flag is cleared only after text is appended, so a skipped error
                            // does not use up the first slot.
                            firstEntry = false;
                        }
                        else
                        {
                            if (error.Exception.InnerException != null)
                            {
                                retValue.AppendFormat(CultureInfo.CurrentCulture, "\n{0}", error.Exception.InnerException.Message);
                            }
                            else
                            {
                                retValue.AppendFormat(CultureInfo.CurrentCulture, "\n{0}", error.Exception.Message);
                            }
                        }
                    }
                    else if (error.ErrorContent != null)
                    {
                        if (firstEntry)
                        {
                            // ErrorContent is an object and is written through its ToString,
                            // formatted with the current culture.
                            retValue.AppendFormat(CultureInfo.CurrentCulture, "{0}", error.ErrorContent);
                            firstEntry = false;
                        }
                        else
                        {
                            retValue.AppendFormat(CultureInfo.CurrentCulture, "\n{0}", error.ErrorContent); 
                        }
                    }
                }
                return retValue.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Not implemented.
        /// </summary>
        /// <param name="value"> Not implemented.</param>
        /// <returns>Not implemented.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that writes a value back through this converter throws here.
            throw new NotImplementedException();
        }
    }
}
