/*
 * Turns each double[] produced by a MixCrossJoin over the expression's parameters into a filled
 * MixProjection. MoveNext and Reset only move the inner enumerator and drop the cached projection.
 * The projection is built on the first read of Current after each move and reused for later reads
 * of that step.
 */
using System;
using System.Collections.Generic;

namespace Nature.Toolkit.GMix
{
    class MixProjectionEnumerator : IEnumerator<MixProjection>
    {
        MixCrossJoin m_allPossibleParameterCombinations;
        MixProjection m_current;
        IEnumerator<double[]> m_enumerator;

        internal MixProjectionEnumerator(ExpressionInfo expression)
        {
            this.Expression = expression;
            m_allPossibleParameterCombinations = new MixCrossJoin(expression.Parameters);
            m_enumerator = m_allPossibleParameterCombinations.GetEnumerator();
        }

        internal ExpressionInfo Expression { get; private set; }

        private MixProjection ResolveCurrent()
        {

            var current = new MixProjection(Expression);
            // Parameter i takes element i of the current array, and Fill is called only after
            // every parameter value has been set.
            for (int i = 0; i < Expression.Parameters.Length; i++)
                current.SetParameterValue(i, m_enumerator.Current[i]);
            current.Fill();
            return current;

        }

        MixProjection IEnumerator<MixProjection>.Current
        {
            get
            {
                // Caching means repeated reads of Current at one step build and fill the
                // projection only once.
                if (m_current == null)
                    m_current = ResolveCurrent();
                return m_current;
            }
        }

        void IDisposable.Dispose()
        {

        }


        object System.Collections.IEnumerator.Current
        {
            get
            {
                if (m_current == null)
                    m_current = ResolveCurrent();
                return m_current;
            }
        }

        bool System.Collections.IEnumerator.MoveNext()
        {
            m_current = null;
            return m_enumerator.MoveNext();

        }

        void System.Collections.IEnumerator.Reset()
        {
            m_current = null;
            m_enumerator.Reset();
        }
    }

}
