/*
 * Base for conservation laws evaluated at a stored composition. Configure sets the target
 * FixedValue and copies the composition into a private Nsp-long buffer. The single-argument
 * CalcValue, whose result ConservationLawBase.Compute subtracts FixedValue from, passes the
 * variable and that buffer on to the subclass's two-argument CalcValue. Configure must run before
 * solving, or the buffer holds the zeros it was created with.
 */
using System;
using Nature.Numerics;

namespace Nature
{
    /// <summary>
    /// IdealGasPotentialConservationLaw specifies the base for conservation laws
    /// based on temperature and mixture composition defined by IdealGasMixtureState.
    /// </summary>
    public abstract class IdealGasPotentialConservationLaw : ModelBoundPotentialConservationLaw
    {
        #region Fields

        public readonly IIdealGasSpeciesThermoPotentials Thermo;
        double[] m_composition;

        #endregion // Fields

        #region PROPERTIES

        protected double[] SpeciesPotentials { get; private set; } 

        #endregion // PROPERTIES

        #region UTILITIES

        public virtual void Configure(double fixedValue, ReadOnlyArray<double> composition)
        {
            FixedValue = fixedValue;
            composition.CopyTo<double>(m_composition);
        } // Configure()

        /// <summary>
        /// Converts each of the first Nsp decimal entries to double. Because this overload is not
        /// virtual, subclass overrides of the double overload do not run for it.
        /// </summary>
        public void Configure(double fixedValue, ReadOnlyArray<decimal> composition)
        {
            FixedValue = fixedValue;
            for (int i = 0; i < Nsp; i++)
                m_composition[i] = (double)composition[i];
        } // Configure()

        #endregion // UTILITIES

        protected IdealGasPotentialConservationLaw(ModelObject model)
            : base(model)
        {
            this.Thermo = model.IdealGasSpeciesThermoPotentials;
            this.m_composition = new double[Nsp];
            this.SpeciesPotentials = new double[Nsp];
        } // IdealGasPotentialConservationLaw()

        protected override double CalcValue(double variable)
        {
            return CalcValue(variable, m_composition);
        } // CalcValue()

        protected abstract double CalcValue(double variable, double[] composition);
    } // IdealGasPotentialConservationLaw    
}
