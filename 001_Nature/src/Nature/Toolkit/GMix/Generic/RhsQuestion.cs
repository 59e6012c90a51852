/*
 * Marker right-hand side with no data, standing for an unknown value.
 */
using System;
using System.Diagnostics;

namespace Nature.Toolkit.GMix.Generic
{
    [Serializable, System.Diagnostics.DebuggerDisplay("?")]
    public class RhsQuestion : IRhsQuestion, IRhs
    {

        public RhsQuestion()
        {

        }
     
    }
}
