/*
 * Extensions unwraps unit-carrying Temperature and Pressure values into doubles, calls the
 * calculator, and wraps the results back in the caller's original units.
 * HPIdealGasChemicalEquilibriumState finds the temperature at which an equilibrium mixture at
 * fixed pressure has the same enthalpy per unit mass as the initial mixture at its initial
 * temperature. Setters record the inputs and mark the cached result stale. Reading T or X runs
 * Equilibrate, which computes the target enthalpy and then lets Newton drive Compute to zero. Each
 * Compute call sets a trial temperature on an inner TP state.
 */
using System;
using System.Text;
using Nature;
using Nature.Numerics;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using Nature.Toolkit;



namespace Nature.Toolkit.GEqu
{
    /// <summary>
    /// Provides help methods on <see cref="IChemicalEquilibriumCalculator"/> object.
    /// </summary>
    public static class Extensions 
    {
        public static void HP(this IChemicalEquilibriumCalculator calculator, ref Temperature temperature, Pressure pressure, double[] x)
        {
            double t = temperature.ToDouble();
            double p = pressure.ToDouble();

            calculator.HP(ref t, p, x);

            // The solved value is converted back to the incoming temperature's units, so the
            // caller keeps its units.
            temperature = new Temperature(t).Convert(temperature.Units);
        }

        public static void UV(this IChemicalEquilibriumCalculator calculator, ref Temperature temperature, ref Pressure pressure, double[] x)
        {
            double t = temperature.ToDouble();
            double p = pressure.ToDouble();

            calculator.UV(ref t, ref p, x);

            temperature = new Temperature(t).Convert(temperature.Units);
            pressure = new Pressure(p).Convert(pressure.Units);
        }

        public static void TV(this IChemicalEquilibriumCalculator calculator, Temperature temperature, ref Pressure pressure, double[] x)
        {
            double t = temperature.ToDouble();
            double p = pressure.ToDouble();

            // Only pressure is written back, because temperature is passed by value here.
            calculator.TV(t, ref p, x);

            pressure = new Pressure(p).Convert(pressure.Units);
        }
    }

    public class HPIdealGasChemicalEquilibriumState : IChemicalEquilibriumState, IFunction
    {
        /// <summary>
        /// This is the target specific enthalpy. Equilibrate sets it before solving, and Compute
        /// measures each trial against it.
        /// </summary>
        private double m_h0;

        private double? m_p0;

        /// <summary>
        /// This is the last solved temperature, reused as the next Newton start; null means no
        /// solution is held.
        /// </summary>
        private double? m_t;

        private double? m_t0;

        /// <summary>
        /// This is the inner TP state. It receives P and X directly, and gets a trial T on every
        /// Compute call.
        /// </summary>
        private IChemicalEquilibriumState m_gibbs;

        private Numerics.Basic.Newton<HPIdealGasChemicalEquilibriumState> m_newton;

        private double[] m_x0;

        /// <summary>
        /// This is a scratch buffer of per-species molar enthalpies, overwritten by both
        /// Equilibrate and Compute.
        /// </summary>
        private double[] m_hk;

        private bool m_compositionInitialized;

        private bool m_equilibrated;

        private void Equilibrate()
        {
            if (m_equilibrated)
            {
                return;
            }

            // Check variables
            if (m_t0 == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullTemperatureException();
            }
            if (m_p0 == null)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullPressureException();
            }
            if (!m_compositionInitialized)
            {
                throw ChemicalEquilibriumStateNotInitializedException.CreateNullCompositionException();
            }

            // Calculate enthalpy at specified temperature & composition
            Model.IdealGasSpeciesThermoPotentials.MolarH(m_t0.Value, m_hk);
            // Molar enthalpy divided by molar mass gives enthalpy per unit mass. For example, x =
            // {0.5, 0.5}, h = {100, 300} and mw0 = 20 give sum = 200 and m_h0 = 10.
            double mw0 = Model.CalcMixtureMolarMassFromX(m_x0);
            double sum = 0.0;
            for (int k = 0; k < Nsp; k++)
            {
                sum += m_x0[k] * m_hk[k];
            }
            m_h0 = sum / mw0;

            // udpate state
            m_t = m_newton.Solve(m_t ?? m_t0.Value);

            m_equilibrated = true;
        }

        public HPIdealGasChemicalEquilibriumState(ModelObject model)
        {
            m_gibbs = new TPIdealGasChemicalEquilibriumState(model);
            Model = model;

            m_newton = new Numerics.Basic.Newton<HPIdealGasChemicalEquilibriumState>(this);
            m_newton.AbsRadius = 100.0;
            m_newton.RelRadius = 0.1;

            // Both buffers are sized to the species count, which every loop over Nsp relies on.
            m_x0 = new double[model.Nsp];
            m_hk = new double[model.Nsp];
        }



        public ModelObject Model
        {
            get;
            private set;
        }

        public int Nsp
        {
            get
            {
                return Model.Nsp;
            }
        }

        #region ITpState Members
        double IChemicalEquilibriumState.T
        {
            get
            {
                Equilibrate();

                return m_t.Value;
            }
            set
            {
                // Only a new value invalidates the result. m_t is kept, so the next solve starts
                // near the old answer.
                if (m_t0 != value || m_t0 == null)
                {
                    m_equilibrated = false;
                    m_t0 = value;
                }
            }
        }
        #endregion

        #region IPState Members
        double IChemicalEquilibriumState.P
        {
            get
            {
                // Pressure is held fixed, so reading it needs no equilibration.
                if (m_p0 != null) 
                {
                    return m_p0.Value;
                }

                throw ChemicalEquilibriumStateNotInitializedException.CreateNullPressureException();
            }
            set
            {
                if (m_p0 != value || m_p0 == null)
                {
                    m_equilibrated = false;
                    m_p0 = value;
                    m_gibbs.P = value;
                }
            }
        }
        #endregion

        #region IXState Members
        ReadOnlyArray<double> IChemicalEquilibriumState.X
        {
            get
            {
                Equilibrate();

                return m_gibbs.X;
            }
            set
            {
                m_compositionInitialized = true;

                // compare to see if changed value
                bool changed = false;
                // The incoming array must have at least Nsp entries. Any differing entry marks the
                // state stale, while identical values keep the cached solution.
                for (int k = 0; k < this.Nsp; k++)
                {
                    changed |= m_x0[k] != value[k];
                    m_x0[k] = value[k];
                }
                m_gibbs.X = value;

                if (changed)
                {
                    m_equilibrated = false;
                }
            }
        }
        #endregion

        void IChemicalEquilibriumState.DropState()
        {
            // Clearing m_t makes the next solve restart from the new initial temperature.
            m_t = null;
            m_equilibrated = false;
            m_t0 = null;
            m_p0 = null;
            m_compositionInitialized = false;
            m_gibbs.DropState();
        }



        /// <summary>
        /// Newton calls this with trial temperatures. It returns the target minus the equilibrium
        /// mixture's specific enthalpy at that temperature, so zero marks the answer. It relies on
        /// m_h0 having been set by Equilibrate first.
        /// </summary>
        double IFunction.Compute(double temperature)
        {
            m_gibbs.T = temperature;
            ReadOnlyArray<double> x = m_gibbs.X;

            // Molar mass
            double mw = Model.CalcMixtureMolarMassFromX(x);

            // Enthalpy
            Model.IdealGasSpeciesThermoPotentials.MolarH(temperature, m_hk);
            double sum = 0.0;
            for (int k = 0; k < Nsp; k++)
            {
                sum += x[k] * m_hk[k];
            }

            // solution error
            double f = m_h0 - sum / mw;
            return f;
        }
    }
}
