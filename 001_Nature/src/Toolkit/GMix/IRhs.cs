using Nature.Data;
using Nature.Data.GMixMarkup;
using System.Collections;
using System.Collections.Generic;
using Nature.Toolkit.GMix.InputValuesProviders;

namespace Nature.Toolkit.GMix {
    public interface IRhsEnumerable : IRhsExplicitBase, IEnumerable<double> {
        string ParameterName { get; }
    }

    public interface IRhsValue : IRhsExplicitBase {
        double Value { get; }
    }
}
