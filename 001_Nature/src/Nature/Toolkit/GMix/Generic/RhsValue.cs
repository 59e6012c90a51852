/*
 * Holds a single fixed right-hand-side number that cannot change after construction.
 */
using System;
using System.Diagnostics;

namespace Nature.Toolkit.GMix.Generic
{
    [Serializable, System.Diagnostics.DebuggerDisplay("{Value}")]
    public class RhsValue : IRhsValue, IRhsExplicitBase, IRhs
    {
        public RhsValue(double value)
        {
            Value = value;
        }

        /// <summary>
        /// Lets a plain double be used wherever an RhsValue is expected, e.g. RhsValue v = 3.0.
        /// </summary>
        public static implicit operator RhsValue( double value)
        {
            return new RhsValue(value);
        }
             
        public double Value { get; private set; }
    }
                            
}
