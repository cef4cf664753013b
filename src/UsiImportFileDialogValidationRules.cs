using System.Globalization;
using System.Windows.Controls;
using NationalInstruments.VeriStand.CommonUI.Properties;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Defines the channel input rule for validation.
    /// </summary>
    public class ChannelInputValidationRule : ValidationRule
    {
        /// <inheritdoc/>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            ulong data;
            // The value must be a string, or the cast throws. Negative, fractional, empty and
            // above-18446744073709551615 input fails. Parsing uses the current culture, not
            // cultureInfo.
            if (!ulong.TryParse((string)value, out data))
            {
                return new ValidationResult(false, Resources.NotValidNumber);
            }

            return new ValidationResult(true, null);
        }
    }

    /// <summary>
    /// Defines the scaling factor input rule for validation.
    /// </summary>
    public class ScalingFactorValidationRule : ValidationRule
    {
        /// <summary>
        /// Gets or sets a value indicating whether 0 is a valid value.
        /// </summary>
        public bool ZeroAllowed { get; set; }

        /// <inheritdoc/>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            double data;
            if (!double.TryParse((string)value, out data))
            {
                return new ValidationResult(false, Resources.NotValidNumber);
            }

            // Zero is checked first. NaN never equals zero, so it falls through to the next check.
            if (!ZeroAllowed && data == 0.0)
            {
                return new ValidationResult(false, Resources.NoZeroScaleValue);
            }

            // TryParse accepts the NaN and infinity symbols, so they are rejected here.
            if (double.IsNaN(data) || double.IsInfinity(data))
            {
                return new ValidationResult(false, Resources.NoNaNScaleValue);
            }

            return new ValidationResult(true, null);
        }
    }
}
