using System;
using System.Windows.Forms;

namespace NationalInstruments.VeriStand.CommonUI
{
    /// <summary>
    /// Attribute used to tag a property as an "internal" property, one that only internal clients should be able to use
    /// </summary>
    internal class IsInternalOnly : Attribute
    {
        /// <summary>
        /// True marks a property for the property grid and INI handling to treat as internal.
        /// </summary>
        internal readonly bool InternalOnly;
        internal IsInternalOnly(bool flag)
        {
            this.InternalOnly = flag;
        }
    }
}
