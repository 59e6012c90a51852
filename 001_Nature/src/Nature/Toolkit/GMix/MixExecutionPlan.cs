using System;
using System.Linq;
using System.Collections.Generic;
using Nature.Toolkit.GMix;

namespace Nature.Toolkit.GMix
{
    /// <summary>
    /// Specifies and order of resolution for each tree branch and the componens binded to it.
    /// </summary>
    /// <remarks>
    /// the ExpressinVM is not first level composite so it can have only one component (the Solution root component and it is his only compound)
    /// however the child components can have child components in an arbitraty numbre of levels.
    /// The recursive expandion can result in a cycle of references.
    /// e.g. {Fuel} = {Pipeline2} and then {Pipeline1} = {Fuel}
    /// this caues an infinite loop.
    /// This class stores a component resolution sequence.
    /// </remarks>
    internal class MixExecutionPlan
    {
        /// <summary>
        /// A component is pushed only after all its sub-components. Reversing the stack (which
        /// enumerates newest first) therefore yields dependencies before the components that use
        /// them.
        /// </summary>
        internal ComponentInfo[] GetComponentsResolutionSequence()
        {
            return m_resolved.Reverse().ToArray();
        }

        Stack<ComponentInfo> m_resolved = new Stack<ComponentInfo>();
        Stack<ComponentInfo> m_resolving = new Stack<ComponentInfo>();

        internal MixExecutionPlan(ExpressionInfo expression)
        {
            if (!expression.Components.Any(i => i.IsRoot))
            { throw new ArgumentException(string.Format("At least one component in the expression must be marked as the root component"), "expression"); }

            foreach (var component in expression.Components.Where(i => i.IsRoot))
            {
                Resolve(component);
            }
            // Resolution happens only in the constructor. After it, Resolve must not be called
            // again.
            m_resolving = null;
        }

        private void Resolve(ComponentInfo component)
        {
            // Shared sub-components are resolved once and are not repeated in the sequence.
            if (m_resolved.Contains(component))
                return;
            if (m_resolving.Contains(component))
            { m_resolving.Push(component); throw new MixCycleReferenceException(m_resolving); }
            m_resolving.Push(component);
            foreach (var subComponent in component.SubComponents)
            {
                Resolve(subComponent);
            }

            // The recursion must unwind in push order. Any other top means the stacks are out of
            // step.
            var removed = m_resolving.Pop();
            if (removed != component)
            { throw new InvalidOperationException(); }
            m_resolved.Push(removed);
        }
    }
}
