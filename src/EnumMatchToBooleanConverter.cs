using System;
using System.Globalization;
using System.Windows.Data;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Converts an enum to a boolean.
    /// </summary>
    public sealed class EnumMatchToBooleanConverter : IValueConverter
    {
        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return false;
            }

            // Compares the enum name with the parameter, ordinal and case-sensitive. For example,
            // MaxLength with parameter "MaxLength" gives true.
            string checkValue = value.ToString();
            string targetValue = parameter.ToString();
            return checkValue.Equals(targetValue, StringComparison.Ordinal);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || parameter == null)
            {
                return null;
            }

            bool useValue = (bool)value;
            string targetValue = parameter.ToString();
            // Only true selects the enum named by the parameter; false leaves the source as it
            // is. Enum.Parse throws if that name is not defined in targetType.
            if (useValue)
            {
                return Enum.Parse(targetType, targetValue);
            }

            return Binding.DoNothing;
        }
    }
}
