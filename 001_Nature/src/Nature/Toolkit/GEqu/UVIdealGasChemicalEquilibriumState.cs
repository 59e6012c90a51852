/*
 * Finds the temperature and pressure at which the equilibrium composition of an ideal-gas mixture
 * has the same specific internal energy and mass density as the input state. Equilibrate derives
 * both targets from T0, P0 and the input composition, then runs a two-unknown Newton solve on (T,
 * P). Each residual evaluation sets T and P on an inner TP equilibrium state, reads its
 * equilibrium composition and recomputes energy and density. The setters only record inputs;
 * reading T, P or X triggers the solve.
 */
namespace Nature.Toolkit.GEqu
{
    using Nature.Numerics;
    using Nature.Numerics.Basic;

    public class UVIdealGasChemicalEquilibriumState : IChemicalEquilibriumState, ISoneFunction
    {
        /// <summary>
        /// Inner fixed-T, fixed-P equilibrium state that is re-solved for every trial (T, P).
        /// </summary>
        private IChemicalEquilibriumState m_gibbs;

        private SoneNewton<UVIdealGasChemicalEquilibriumState> m_newton;

        /// <summary>
        /// Target mass density M0 P0 / (R T0) of the input mixture.
        /// </summary>
        private double m_ro;

        /// <summary>
        /// Target specific internal energy sum_k x0_k U_k(T0) / M0, that is, molar energy divided
        /// by molar mass.
        /// </summary>
        private double m_usum;

        private double[] m_x0;

        private double[] m_uk;

        /// <summary>
        /// Reusable Newton vector, with index 0 for temperature and index 1 for pressure.
        /// </summary>
        private double[] m_tpVector = new double[2];

        private double? m_t0;

        private double? m_p0;

        /// <summary>
        /// Solved T and P; they are the starting point for the next solve until DropState clears
        /// them.
        /// </summary>
        private double? m_t;

        private double? m_p;

        private bool m_equilibrated;

        private bool m_compositionInitialized;

        private void Equilibrate()
        {
            if (this.m_equilibrated)
            {
                return;
            }

            if (this.m_t0 == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullTemperatureException();
            }

            if (this.m_p0 == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullPressureException();
            }

            if (!this.m_compositionInitialized)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullCompositionException();
            }

            var mol = this.Model.CalcMixtureMolarMassFromX(this.m_x0);

            this.Model.IdealGasSpeciesThermoPotentials.MolarU(this.m_t0.Value, this.m_uk);

            this.m_usum = 0.0;
            for (int k = 0; k < this.Nsp; k++)
            {
                this.m_usum += this.m_x0[k] * this.m_uk[k];
            }

            this.m_usum /= mol;
            this.m_ro = mol * (this.m_p0.Value / this.m_t0.Value / ThermodynamicsConstants.UniversalGasConstant);

            // Starts from the previous solution when one exists, otherwise from the input T0 and
            // P0.
            this.m_tpVector[0] = this.m_t ?? this.m_t0.Value;
            this.m_tpVector[1] = this.m_p ?? this.m_p0.Value;

            object anchor = null;
            // Gives the inner state the input composition, which fixes the element amounts it
            // conserves in every iteration.
            this.m_gibbs.X = this.m_x0;
            this.m_newton.Solve(this.m_tpVector, ref anchor);
            this.m_t = this.m_tpVector[0];
            this.m_p = this.m_tpVector[1];

            this.m_equilibrated = true;
        }

        public UVIdealGasChemicalEquilibriumState(ModelObject model)
        {
            this.Model = model;
            this.m_gibbs = new TPIdealGasChemicalEquilibriumState(model);
            this.m_newton = new SoneNewton<UVIdealGasChemicalEquilibriumState>(this);
            this.m_newton.SetAbsoluteConvergenceRadius(100.0);
            this.m_newton.SetRelativeConvergenceRadius(0.8);
            this.m_uk = new double[model.Nsp];
            this.m_x0 = new double[model.Nsp];
        }

        public ModelObject Model { get; private set; }

        public int Nsp
        {
            get { return this.Model.Nsp; }
        }

        double IChemicalEquilibriumState.T
        {
            get
            {
                this.Equilibrate();

                return this.m_t.Value;
            }

            set
            {
                if (this.m_t0 != value || this.m_t0 == null)
                {
                    this.m_equilibrated = false;
                    this.m_t0 = value;
                }
            }
        }

        double IChemicalEquilibriumState.P
        {
            get
            {
                this.Equilibrate();

                return this.m_p.Value;
            }
            set
            {
                if (this.m_p0 != value || this.m_p0 == null)
                {
                    this.m_equilibrated = false;
                    this.m_p0 = value;
                }
            }
        }

        ReadOnlyArray<double> IChemicalEquilibriumState.X
        {
            get
            {
                this.Equilibrate();
                return this.m_gibbs.X;
            }

            set
            {
                // The composition is stored only here; it reaches the inner state at the next
                // Equilibrate.
                this.m_compositionInitialized = true;
                bool changed = false;
                for (int i = 0; i < this.Nsp; i++)
                {
                    changed |= this.m_x0[i] != value[i];
                    this.m_x0[i] = value[i];
                }

                if (changed)
                {
                    this.m_equilibrated = false;
                }
            }
        }

        void IChemicalEquilibriumState.DropState()
        {
            // All four nullable values end up null, so the next solve starts again from the new T0
            // and P0; the inner state is reset as well.
            this.m_t = this.m_p0 = null;
            this.m_p = this.m_t0 = this.m_p0 = null;
            this.m_compositionInitialized = false;
            this.m_equilibrated = false;
            this.m_gibbs.DropState();
        }

        int ISoneFunction.Nva
        {
            get { return 2; }
        }

        /// <summary>
        /// Residuals y0 = u(T, P) - u_target and y1 = ρ(T, P) - ρ_target, both from the inner
        /// state's equilibrium composition at the trial point. With no composition change at T0 and
        /// P0, both are zero.
        /// </summary>
        void ISoneFunction.Compute(double[] x, double[] y)
        {
            var temperature = x[0];
            var pressure = x[1];
            this.m_gibbs.T = temperature;
            this.m_gibbs.P = pressure;

            var xk = this.m_gibbs.X;
            var mol = this.Model.CalcMixtureMolarMassFromX(xk);

            this.Model.IdealGasSpeciesThermoPotentials.MolarU(temperature, this.m_uk);

            double usum = 0.0;
            for (int k = 0; k < this.Nsp; k++)
            {
                usum += xk[k] * this.m_uk[k];
            }

            usum /= mol;

            var ro = mol * (pressure / temperature / ThermodynamicsConstants.UniversalGasConstant);

            y[0] = usum - this.m_usum;
            y[1] = ro - this.m_ro;
        }
    }
}
