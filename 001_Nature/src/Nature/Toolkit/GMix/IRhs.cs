/*
 * Right-hand values: a question marker with no data, or an explicit form that is either a single
 * Value or a named sequence of doubles.
 */
using Nature.Data;
using Nature.Data.GMixMarkup;
using System.Collections;
using System.Collections.Generic;

namespace Nature.Toolkit.GMix {
    public interface IRhs { }
    public interface IRhsExplicitBase : IRhs { }
    public interface IRhsQuestion : IRhs { }

    public interface IRhsEnumerable : IRhsExplicitBase, IEnumerable<double> {
        string ParameterName { get; }
    }

    public interface IRhsValue : IRhsExplicitBase {
        double Value { get; }
    }
}
