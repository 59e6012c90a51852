namespace Nature.Numerics
{
    /// <summary>
    /// Conservation law base, that when computed returns zero, solving for a specific
    /// variable, so that conservation law is satisfied.
    /// </summary>
    /// <remarks>
    /// Default conservation law should only depend on one variable.
    /// </remarks>
    public abstract class ConservationLawBase : IFunction
    {
        #region PROPERTIES

        /// <summary>
        /// Gets or sets the fixed value of the conservation law.
        /// </summary>
        public double FixedValue { get; protected set; }

        #endregion // PROPERTIES

        #region CALCULATORS

        /// <summary>
        /// Returns zero exactly when CalcValue equals FixedValue, so a root finder over IFunction,
        /// such as Newton, yields the variable that satisfies the law. A positive result means the
        /// law value exceeds the fixed value.
        /// </summary>
        public double Compute(double variable)
        {
            return this.CalcValue(variable) - this.FixedValue;
        } // Compute()

        /// <summary>
        /// Calculate conservation law value based ONLY on the variable.
        /// </summary>
        /// <param name="variable">Conservation law variable.</param>
        /// <returns>Valie of the conservation law based.</returns>
        protected abstract double CalcValue(double variable);
        #endregion //CALCULATORS

    } // class ConservationLawBase
}
