using System;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Marks properties as being linked with certain attributes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class PropertyUsageAttribute : System.Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyUsageAttribute"/> class.
        /// </summary>
        /// <param name="propertyName">Name of property using the attribute.</param>
        public PropertyUsageAttribute(string propertyName)
        {
            // The attribute may be applied several times to one property, one instance per linked
            // name; the name is stored as given, including null.
            PropertyName = propertyName;
        }

        /// <summary>
        /// Gets or sets the name of the property the attribute applies to.
        /// </summary>
        public string PropertyName
        {
            get;
            set;
        }
    }
}
