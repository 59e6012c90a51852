/*
 * An expression is simply its sequence of components.
 */
using System.Collections.Generic;

namespace Nature.Toolkit.GMix {
    public interface IExpression {
        IEnumerable<IComponent> Components { get; }
    }
}
