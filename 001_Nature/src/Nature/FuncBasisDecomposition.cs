using System;
using System.Diagnostics;

namespace Nature
{
    /// <summary>
    /// FuncBasisDecomposition calculates approximation of a function as decomposition in funcional space.
    /// <remarks>
    /// The decomposition is obtained by specifying known coefficients that multiplied by coresponding basis funcitons,
    /// linearly combined and added.
    /// </remarks>
    /// </summary>
    public class FuncBasisDecomposition
    {
        #region Fields

        /// <summary>
        /// m_coef is indexed in step with m_basis, so coefficient i scales basis function i.
        /// </summary>
        ReadOnlyArray<Func<double, double>> m_basis;
        [DebuggerBrowsableAttribute(DebuggerBrowsableState.RootHidden)]
        ReadOnlyArray<double> m_coef;

        #endregion //Fields

         /// <summary>
        /// Constructs FuncBasisDecomposition.
        /// </summary>
        /// <param name="basis">The specified basis functions.</param>
        /// <param name="coef">The specified coefficients.</param>
        public FuncBasisDecomposition(ReadOnlyArray<Func<double, double>> basis, ReadOnlyArray<double> coef)
        {
            // No length check is made here. The two arrays must be paired by position.
            m_basis = basis;
            m_coef = coef;
        } // FuncBasisDecomposition()

        #region PROPERTIES
        /// <summary>
        /// Gets the basis coefficients of the decomposition.
        /// </summary>
        /// <value>
        /// The coefficients.
        /// </value>
        public ReadOnlyArray<double> Coefficients { get { return m_coef; } }

        /// <summary>
        /// Gets the basis set the decomposition is based on.
        /// </summary>
        /// <value>
        /// The basis.
        /// </value>
        public ReadOnlyArray<Func<double, double>> Basis { get { return m_basis; } }
        #endregion //PROPERTIES

        #region CALCULATORS

        /// <summary>
        /// Calculates the function value for the specified independent variable value.
        /// </summary>
        /// <param name="value">The independent variable value in units of the function. </param>
        /// <returns>The approximated function value.</returns>
        public double Calculate(double value)
        {
            double sum = 0.0;
            // The basis length bounds the loop, so the coefficients must be at least as many.
            // Extra coefficients are ignored, and an empty basis returns 0. Example: basis {1, x},
            // coef {2, 3}, value 4 gives 2*1 + 3*4 = 14.
            for (int i = 0; i < m_basis.Length; i++)
            {
                sum += (m_coef[i] * m_basis[i](value));
            }
            return sum;
        } // Calculate();
        #endregion //CALCULATORS

    } // class FuncBasisDecomposition
}
