/*
 * Holds one solution of an expression: a CompositionObject per component, indexed by component
 * index, and a value per parameter. Both arrays are sized from the ExpressionInfo at construction.
 * Fill hands the projection to the expression, which writes into it through Add, the int indexer
 * and SetParameterValue. Public callers read through the name indexer or the read-only views.
 */
using Nature.Data;
using Nature.Numerics.Basic;
using Nature.Toolkit.GMix.Generic;
using System;

namespace Nature.Toolkit.GMix
{
    public class MixProjection
    {
        private CompositionObject[] m_resolution;
        private double[] m_parameterValues;

        /// <summary>
        /// Array lengths are fixed here. Slots stay null or zero until they are filled.
        /// </summary>
        internal MixProjection(ExpressionInfo expression)
        {
            Expression = expression;
            m_resolution = new CompositionObject[expression.Components.Length];
            m_parameterValues = new double[expression.Parameters.Length];
        }

        internal void Fill()
        {
            Expression.Fill(this);
        }

        internal ExpressionInfo Expression { get; private set; }

        /// <summary>
        /// Gets the Composition object solution associated with the component at the specified index.
        /// </summary>
        internal CompositionObject this[int compositionIndex]
        {
            get { return this.m_resolution[compositionIndex]; }
            set { m_resolution[compositionIndex] = value; }
        }

        internal double GetParameterValue(int parameterIndex)
        {
            return m_parameterValues[parameterIndex];
        }

        internal void SetParameterValue(int parameterIndex, double parameterValue)
        {
            m_parameterValues[parameterIndex] = parameterValue;
        }

        public ReadOnlyArray<double> ParameterValues
        {
            get { return (ReadOnlyArray<double>)m_parameterValues; }
        }

        /// <summary>
        /// Gets the Composition object solution associated with the component of the specified name.
        /// </summary>
        public CompositionObject this[string componentName]
        {
            get
            {
                // ToLower is culture-sensitive, and a null name throws NullReferenceException
                // here.
                int index = Expression.ComponentIndex(componentName.ToLower());
                return m_resolution[index];
            }
        }

        public ReadOnlyArray<CompositionObject> CompositionObjects
        {
            get { return (ReadOnlyArray<CompositionObject>)m_resolution; }
        }

        /// <summary>
        /// Stores comp in the slot given by its component's index, replacing any earlier entry.
        /// Only a root component's composition gets a back-reference to this projection.
        /// </summary>
        internal void Add(CompositionObject comp)
        {
            m_resolution[comp.Component.ComponentIndex] = comp;
            if (comp.Component.IsRoot)
            {
                comp.Projection = this;
            }
        }
    }
}
