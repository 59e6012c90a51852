/*
 * Finds the pressure at which an ideal-gas mixture, held at a fixed temperature and brought to
 * equilibrium, has the same mass density as the input state. T0, P0 and the input composition fix
 * the target density. A scalar Newton solve on pressure then sets each trial pressure on an inner
 * TP equilibrium state, reads its equilibrium composition and compares the resulting density with
 * the target. The temperature and composition setters forward to the inner state, and reading P or
 * X runs the solve.
 */
namespace Nature.Toolkit.GEqu
{
    using Nature.Numerics;
    using Nature.Numerics.Basic;

    public class TVIdealGasChemicalEquilibriumState : IChemicalEquilibriumState, IFunction
    {
        /// <summary>
        /// Inner fixed-T, fixed-P equilibrium state. It receives T and composition from this
        /// object's setters and a trial pressure from every residual evaluation.
        /// </summary>
        private IChemicalEquilibriumState m_gibbs;

        private bool m_equilibrated;

        private double[] m_x0;

        /// <summary>
        /// Target mass density of the input mixture, set at the start of each solve.
        /// </summary>
        private double m_ro;

        private double? m_t0;

        /// <summary>
        /// Solved pressure; it is the starting guess for the next solve until DropState clears it.
        /// </summary>
        private double? m_p;

        private double? m_p0;

        private bool m_compositionInitialized;

        private Newton<TVIdealGasChemicalEquilibriumState> m_newton;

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

            // Molar concentration P0 / (R T0), which multiplied by the molar mass of the input
            // composition gives the target density.
            var molP = this.m_p0.Value / this.m_t0.Value / ThermodynamicsConstants.UniversalGasConstant;
            var molM = this.Model.CalcMixtureMolarMassFromX(this.m_x0);

            this.m_ro = molP * molM;

            // Starts from the last solved pressure if there is one, otherwise from the input
            // pressure P0.
            this.m_p = this.m_newton.Solve(this.m_p ?? this.m_p0.Value);
            this.m_equilibrated = true;
        }

        public TVIdealGasChemicalEquilibriumState(ModelObject model)
        {
            this.Model = model;
            this.m_gibbs = new TPIdealGasChemicalEquilibriumState(model);
            this.m_newton = new Newton<TVIdealGasChemicalEquilibriumState>(this);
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
                if (this.m_t0 != null)
                {
                    return this.m_t0.Value;
                }
                else
                {
                    throw ChemicalEquilibriumStateNotInitializedException.CreateNullTemperatureException();
                }
            }

            set
            {
                if (this.m_t0 != value || this.m_t0 == null)
                {
                    this.m_equilibrated = false;
                    this.m_t0 = value; // we pick the same temperature for speeding up Newton iteration process
                    this.m_gibbs.T = value;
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
                // Counts as changed on first use even if the values equal the buffer's initial
                // zeros, so the inner state always receives a composition.
                bool changed = !this.m_compositionInitialized;
                this.m_compositionInitialized = true;
                for (int i = 0; i < this.Nsp; i++)
                {
                    changed |= this.m_x0[i] != value[i];
                    this.m_x0[i] = value[i];
                }

                if (changed)
                {
                    this.m_equilibrated = false;
                    // The inner state gets the input composition, which fixes the element amounts
                    // it conserves in every trial solve.
                    this.m_gibbs.X = value; // we pick the same composition for speeding up Newton iteration process
                }
            }
        }

        void IChemicalEquilibriumState.DropState()
        {
            this.m_p = null;
            this.m_t0 = null;
            this.m_p0 = null;
            this.m_compositionInitialized = false;
            this.m_equilibrated = false;

            // Forwarding the reset clears the inner state too, so its Newton start is zeroed and
            // all inputs must be set again.
            this.m_gibbs.DropState();
        }

        /// <summary>
        /// Residual ρ_target - P M / (R T) at the trial pressure, where M comes from the inner
        /// state's equilibrium composition at that pressure. If the composition does not shift, M =
        /// M0 and P = P0 is the root.
        /// </summary>
        double IFunction.Compute(double pressure)
        {
            this.m_gibbs.P = pressure;

            var mix = this.Model.CalcMixtureMolarMassFromX(this.m_gibbs.X);
            var pT = this.m_gibbs.P / this.m_gibbs.T / ThermodynamicsConstants.UniversalGasConstant;

            var hk = this.m_ro - pT * mix;

            return hk;
        }
    }
}
