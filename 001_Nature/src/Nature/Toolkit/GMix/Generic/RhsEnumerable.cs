/*
 * Wraps a named sequence of doubles as a right-hand side and exposes that sequence unchanged
 * through both enumerators.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Diagnostics;

namespace Nature.Toolkit.GMix.Generic
{
    [Serializable, System.Diagnostics.DebuggerDisplay("Enumerable")]
    public class RhsEnumerable: IRhsEnumerable, IRhsExplicitBase, IRhs, IEnumerable<double>
    {
        
        [System.Diagnostics.DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
        IEnumerable<double> m_data;
        public RhsEnumerable(string parameterName, IEnumerable<double> data)
        {
            ParameterName = parameterName;
            // The reference is kept rather than copied, so each enumeration reads the source
            // again, sees later changes to it, and reruns a lazy query.
            m_data = data;
            // Both arguments must be non-null; ArgumentNullException names the missing one and the
            // object is never returned.
            if (parameterName == null)
                throw new ArgumentNullException("parameterName");
            if (data == null)
                throw new ArgumentNullException("data");
        }     

        public string ParameterName { get; private set; }

        public IEnumerator<double> GetEnumerator()
        {
            return m_data.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return m_data.GetEnumerator();
        }
    }

}
