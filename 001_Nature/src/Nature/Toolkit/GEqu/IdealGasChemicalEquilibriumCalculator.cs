/*
 * Dispatches four kinds of equilibrium calculation (TP, TV, HP and UV) to one state object each,
 * all built on the same model and each created the first time its method is called. Every method
 * loads T, P and the composition into its state, then reads results back. In the shown state
 * classes, reading X, T or P is what runs the solve. The equilibrium composition is then copied
 * back into the caller's x, and solved T or P values are returned through the ref parameters.
 * Every method except TV clears its state afterwards.
 */
namespace Nature.Toolkit.GEqu
{
    using System;

    public class IdealGasChemicalEquilibriumCalculator : IChemicalEquilibriumCalculator
    {
        /// <summary>
        /// Each state field stays null until its method is first called and is then reused, so
        /// solver objects and buffers are allocated once per calculator.
        /// </summary>
        private TPIdealGasChemicalEquilibriumState m_tpState;

        private TVIdealGasChemicalEquilibriumState m_tvState;

        private HPIdealGasChemicalEquilibriumState m_hpState;

        private UVIdealGasChemicalEquilibriumState m_uvState;

        public IdealGasChemicalEquilibriumCalculator(ModelObject model)
        {
            this.Model = model;
        }

        public ModelObject Model { get; private set; }

        void IChemicalEquilibriumCalculator.TP(double temperature, double pressure, double[] x)
        {
            if (this.m_tpState == null)
            {
                this.m_tpState = new TPIdealGasChemicalEquilibriumState(this.Model);
            }

            var chemicalEquilibriumState = (IChemicalEquilibriumState)this.m_tpState;

            chemicalEquilibriumState.T = temperature;
            chemicalEquilibriumState.P = pressure;
            chemicalEquilibriumState.X = x;
            // Reading X runs the equilibrium solve, so this copy both computes the result and
            // writes it into the caller's x.
            Nature.Extensions.CopyTo(chemicalEquilibriumState.X, x);
            // Clearing T, P and the composition means the next call must supply all three again;
            // for the TP state this also resets the Newton starting point to zero.
            chemicalEquilibriumState.DropState();
        }

        void IChemicalEquilibriumCalculator.TV(double temperature, ref double pressure, double[] x)
        {
            if (this.m_tvState == null)
            {
                this.m_tvState = new TVIdealGasChemicalEquilibriumState(this.Model);
            }

            var chemicalEquilibriumState = (IChemicalEquilibriumState)this.m_tvState;

            chemicalEquilibriumState.T = temperature;
            chemicalEquilibriumState.P = pressure;
            chemicalEquilibriumState.X = x;

            // Reading P runs the TV solve, which finds the pressure at which the equilibrium
            // mixture keeps the density set by the inputs; that pressure replaces the caller's
            // value.
            pressure = chemicalEquilibriumState.P;
            Nature.Extensions.CopyTo(chemicalEquilibriumState.X, x);
        }

        void IChemicalEquilibriumCalculator.HP(ref double temperature, double pressure, double[] x)
        {
            if (this.m_hpState == null)
            {
                this.m_hpState = new HPIdealGasChemicalEquilibriumState(this.Model);
            }

            var chemicalEquilibriumState = (IChemicalEquilibriumState)this.m_hpState;
            chemicalEquilibriumState.T = temperature;
            chemicalEquilibriumState.P = pressure;
            chemicalEquilibriumState.X = x;

            // The value read back from T replaces the caller's temperature before the composition
            // is copied out.
            temperature = chemicalEquilibriumState.T;
            Nature.Extensions.CopyTo(chemicalEquilibriumState.X, x);
            chemicalEquilibriumState.DropState();
        }

        void IChemicalEquilibriumCalculator.UV(ref double temperature, ref double pressure, double[] x)
        {
            if (this.m_uvState == null)
            {
                this.m_uvState = new UVIdealGasChemicalEquilibriumState(this.Model);
            }

            var chemicalEquilibriumState = (IChemicalEquilibriumState)this.m_uvState;
            chemicalEquilibriumState.T = temperature;
            chemicalEquilibriumState.P = pressure;
            chemicalEquilibriumState.X = x;

            // Reading T runs the UV solve; T and P are both replaced by the values at which the
            // equilibrium mixture matches the input's specific internal energy and density.
            temperature = chemicalEquilibriumState.T;
            pressure = chemicalEquilibriumState.P;

            Nature.Extensions.CopyTo(chemicalEquilibriumState.X, x);
            chemicalEquilibriumState.DropState();
        }
    }
}
