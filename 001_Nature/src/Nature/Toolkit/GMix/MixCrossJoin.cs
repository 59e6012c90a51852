/*
 * Builds a cross join over the given rhs enumerables and appends one GenericParameter, which
 * yields a single NaN. The list passed to the base therefore always has at least one entry, even
 * for null or empty input.
 */
using Nature.Toolkit.GMix.Generic;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Toolkit.GMix
{
    internal class MixCrossJoin : CrossJoin<double, IRhsEnumerable>
    {
        #region Constructors
        /// <summary>
        /// The appended parameter reports this as its ParameterName.
        /// </summary>
        private const string GenericParameterName = "GenericParameter: 22e1c71a-c362-4d64-a03d-29f88ef0a8fd";

        private static List<IRhsEnumerable> EnlistGenericParameter(IEnumerable<IRhsEnumerable> rhsEnumerables)
        {
            var list = new List<IRhsEnumerable>();
            // A null input is treated as empty.
            list.AddRange(rhsEnumerables ?? Enumerable.Empty<IRhsEnumerable>());
            list.Add(new GenericParameter());
            return list;
        }

        internal MixCrossJoin() : this(Enumerable.Empty<IRhsEnumerable>())
        { }
        internal MixCrossJoin(IEnumerable<IRhsEnumerable> rhsEnumerables)
            : base(EnlistGenericParameter(rhsEnumerables))
        { }
        #endregion


        #region GenericParameter ( IRhsEnumerable )

        /// <summary>
        /// Both the generic and non-generic enumerators yield exactly one value, NaN.
        /// </summary>
        class GenericParameter : IRhsEnumerable
        {
            public string ParameterName
            {
                get { return GenericParameterName; }
            }

            public System.Collections.Generic.IEnumerator<double> GetEnumerator()
            {
                yield return double.NaN;
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                yield return double.NaN;
            }
        }
        #endregion
    }

}
