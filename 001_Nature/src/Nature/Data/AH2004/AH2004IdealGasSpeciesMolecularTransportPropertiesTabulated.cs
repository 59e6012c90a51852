/*
 * Wraps the base AH2004 transport calculations in temperature tables that are built on first use.
 * The first call for each property creates a Tabulated object over Tmin..Tmax with step Delta,
 * whose sampling delegate calls the matching base-class method. Every later call fills the
 * caller's array from that table. Species properties use tables sized by Nsp and pair properties
 * use tables sized by BinaryDistinctEpsCount. Self-diffusivities are tabulated at the reference
 * pressure and rescaled on each call.
 */
using System;
using Nature.Numerics;

namespace Nature.Data
{
    public class AH2004IdealGasSpeciesMolecularTransportPropertiesTabulated : AH2004IdealGasSpeciesMolecularTransportProperties
    {
        /// <summary>
        /// Tmin, Tmax and Delta are set once in the constructor and shared by all five tables.
        /// </summary>
        public readonly Double Tmin;
        public readonly Double Tmax;
        public readonly Double Delta;

        Tabulated m_viscosities;
        Tabulated m_conductivities;
        Tabulated m_selfDiffusivities;
        Tabulated m_thermDiffTau;
        Tabulated m_binaryLjp11;

        public AH2004IdealGasSpeciesMolecularTransportPropertiesTabulated(AH2004ModelObject model, Double tmin, Double tmax, Double delta)
            : base(model)
        {
            this.Tmin = tmin; this.Tmax = tmax; this.Delta = delta;
        }
        public override void CalcSpeciesIdealGasViscosities(double temperature, double[] viscosities)
        {
            // The lambda puts its arguments in the base method's order: the array comes first in
            // the lambda and the temperature comes first in the base call.
            if (m_viscosities == null)
                m_viscosities = new Tabulated((_visc, _temp) => base.CalcSpeciesIdealGasViscosities(_temp, _visc),
                    this.Nsp, this.Tmin, this.Tmax, this.Delta);

            m_viscosities.Approximate(viscosities, temperature);
        }
        public override void CalcSpeciesIdealGasThermalConductivities(double temperature, double[] conductivities)
        {
            if (m_conductivities == null)
                m_conductivities = new Tabulated((_cond, _temp) => base.CalcSpeciesIdealGasThermalConductivities(_temp, _cond),
                    this.Nsp, this.Tmin, this.Tmax, this.Delta);

            m_conductivities.Approximate(conductivities, temperature);
        }
        public override void CalcSpeciesIdealGasSelfDiffusivities(double temperature, double pressure, double[] selfDiffusivities)
        {
            if (m_selfDiffusivities == null)
                m_selfDiffusivities = new Tabulated((_diff, _temp) => base.CalcSpeciesIdealGasSelfDiffusivities(_temp, ThermodynamicsConstants.Pn, _diff),
                    this.Nsp, this.Tmin, this.Tmax, this.Delta);

            m_selfDiffusivities.Approximate(selfDiffusivities, temperature);
            // Values scale inversely with pressure: for pressure = 2·Pn, p1p2 = 2 and each value
            // is halved. The exact equality test skips the loop at Pn.
            if (pressure != ThermodynamicsConstants.Pn)
            {
                Double p1p2 = pressure / ThermodynamicsConstants.Pn;
                for (int k = 0; k < this.Nsp; k++) selfDiffusivities[k] /= p1p2;
            }
        }

        protected override void CalcThermDiffusionDistinctTauFactors(double temperature, double[] tauFactors)
        {
            // This table is sized by BinaryDistinctEpsCount rather than Nsp, because it holds one
            // value per distinct species pair.
            if (m_thermDiffTau == null)
                m_thermDiffTau = new Tabulated((_tau, _temp) => base.CalcThermDiffusionDistinctTauFactors(_temp, _tau),
                    this.BinaryDistinctEpsCount, this.Tmin, this.Tmax, this.Delta);

            m_thermDiffTau.Approximate(tauFactors, temperature);
        }
        protected override void CalcDiffusionDistinctLjp11(double temperature, double[] ljp11)
        {
            if (m_binaryLjp11 == null)
                m_binaryLjp11 = new Tabulated((_ljp11, _temp) => base.CalcDiffusionDistinctLjp11(_temp, _ljp11),
                    this.BinaryDistinctEpsCount, this.Tmin, this.Tmax, this.Delta);

            m_binaryLjp11.Approximate(ljp11, temperature);
        }
    }
}
