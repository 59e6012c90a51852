/*
 * Factory helpers that build right-hand-side objects: a fixed number (RhsValue), an unknown
 * placeholder (RhsQuestion) or a named sequence of values (RhsEnumerable).
 */
using System.Collections.Generic;
using System.Linq;

namespace Nature.Toolkit.GMix.Generic
{
    public static class Rhs
    {
        /// <summary>
        /// Each read creates a new instance.
        /// </summary>
        public static RhsQuestion Question
        {
            get
            {
                return new RhsQuestion();
            }
        }

        public static RhsValue Value(double value)
        {
            return new RhsValue(value);
        }

        public static RhsEnumerable Enumerable(string parameterName, IEnumerable<double>data)
        {
            return new RhsEnumerable(parameterName, data);
        }

        /// <summary>
        /// A null argument means the value is unknown: Value(null) gives an RhsQuestion, Value(2.5)
        /// an RhsValue holding 2.5.
        /// </summary>
        public static IRhs Value(double? rhs)
        {
            if (rhs.HasValue)
                return new RhsValue(rhs.Value);
            else
                return new RhsQuestion();
        }
    }

   
}
