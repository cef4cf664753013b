// Stands in for the outside namespace NationalInstruments.VeriStand.Data: the typed value whose
// type the method help popup shows.
namespace NationalInstruments.VeriStand.Data
{
    /// <summary>
    /// The kinds of data a value can hold.
    /// </summary>
    public enum DataType
    {
        /// <summary>No data.</summary>
        None,

        /// <summary>A string.</summary>
        String,

        /// <summary>A cluster of values.</summary>
        Clust
    }

    /// <summary>
    /// A value of a given data type.
    /// </summary>
    public class DataValue
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataValue"/> class.
        /// </summary>
        /// <param name="type">The value's data type.</param>
        public DataValue(DataType type)
        {
            this.Type = type;
        }

        /// <summary>
        /// Gets the value's data type.
        /// </summary>
        public DataType Type { get; }
    }
}
