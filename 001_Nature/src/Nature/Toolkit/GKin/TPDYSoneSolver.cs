/*
 * Advances an ideal-gas mixture's species mass fractions in time by implicit Euler steps, each
 * solved by a Newton iteration over temperature, pressure and one mass-fraction increment per
 * species. Reset copies a mixture and its mass fractions and must come before MoveNext. Each
 * MoveNext picks a step size from the fastest production rate, solves for the increments and adds
 * them to the stored fractions. A derived class supplies the temperature and pressure residuals.
 */
using System;
using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature.Toolkit.GKin
{
    public abstract class TPDYSoneSolver : ISoneFunction, ISoneVariableCorrection,
        IIdealGasMixtureTimeController, ICloneable
    {
        private IdealGasMixture m_mixture;
        private TPDYVector m_vector;
        private SoneNewton<TPDYSoneSolver> m_solver;
        private object m_anchor;
        /// <summary>
        /// Base mass fractions for the current step, held as decimal, which carries more digits
        /// than double, because increments from every step are summed into them.
        /// </summary>
        private decimal[] m_ybase;
        private double[] m_y;
        private double[] m_wbase;
        private double m_timeStep;

        protected TPDYSoneSolver(ModelObject model)
        {
            this.Model = model;

            m_mixture = model.CreateIdealGasMixture();

            m_solver = new SoneNewton<TPDYSoneSolver>(this);

            m_ybase = new decimal[model.Nsp];
            m_y = new double[model.Nsp];
            m_wbase = new double[model.Nsp];

            m_vector = new TPDYVector(model.Nsp);

            m_solver.SetRelativeConvergenceRadius(0.05);
            m_solver.SetRelativeTolerance(1.0e-5);
        }

        protected ModelObject Model { get; private set; }

        public void Reset(IdealGasMixture mixture)
        {
            if (mixture == null)
            {
                throw new ArgumentNullException("mixture");
            }

            if (Model != mixture.Model)
            {
                throw new ArgumentOutOfRangeException("Model != mixture.Model");
            }

            // Reuses the existing mixture object and overwrites its temperature, pressure and
            // composition from the argument, so the base fractions start from that composition.
            m_mixture = m_mixture ?? mixture.Clone();
            m_mixture.UpdateTPY(mixture);
            m_mixture.SpeciesMassFractions.CopyTo(m_ybase);

            m_timeStep = 1.0e-12;
        }

        public double MoveNext()
        {
            int nsp = Model.Nsp;

            var w = m_mixture.SpeciesMassFractionChemicalNetProductionRates;
            var wMax = w.AbsMax();
            // The floor keeps the division finite when all rates are zero; for example, a largest
            // rate magnitude of 1e3 gives a step of 1e-12, so faster chemistry gives shorter
            // steps.
            wMax = Math.Max(wMax, 1.0e-300);
            m_timeStep = 1.0e-9/wMax;

            m_vector.T = m_mixture.Temperature;
            m_vector.P = m_mixture.Pressure;

            // Solves for the step's temperature, pressure and increments, which are then read back
            // from m_vector.
            m_solver.Solve((double[])m_vector, ref m_anchor);

            var dy = m_vector.DY;

            for (int i = 0; i < nsp; i++)
            {
                // Accumulates the step into the base fractions, so the next step's residuals are
                // measured from here.
                m_ybase[i] += (decimal)dy[i];
            }

            m_mixture.SpeciesMassFractionChemicalNetProductionRates.CopyTo(m_wbase);

            return m_timeStep;
        }

        #region Nature.Numerics.ISoneFunction Members

        int ISoneFunction.Nva
        {
            // The unknowns are temperature, pressure and one mass-fraction increment per species,
            // hence Nsp + 2.
            get { return m_mixture.Nsp + 2; }
        }

        /// <summary>
        /// Computes <paramref name="yArray"/> from the specified <paramref name="xArray"/>.
        /// <param name="xArray">list of independent variables (x = x1, x2, ..., xn).</param>
        /// <param name="yArray">list of dependent variables (y = f(x) = y1, y2, ..., yn).</param>
        /// </summary>
        void ISoneFunction.Compute(double[] xArray, double[] yArray)
        {
            int nsp = Model.Nsp;

            var vector = (TPDYVector)xArray;
            var function = new TPDYVector(yArray);
            double[] dy = vector.DY;

            for (int i = 0; i < nsp; i++)
            {
                // Trial mass fractions are the step's base values plus the current increments.
                m_y[i] = (double)m_ybase[i] + dy[i];
            }

            m_mixture.UpdateTPY(vector.T, vector.P, m_y);
            var w = m_mixture.SpeciesMassFractionChemicalNetProductionRates;

            for (int i = 0; i < nsp; i++)
            {
                // Implicit Euler residual: the increment must equal the step size times the net
                // production rate at the trial state, so a root gives y_new = y_old + dt*w(y_new).
                yArray[i] = dy[i] - m_timeStep * w[i];
            }

            // The derived class fills the temperature and pressure residuals from the trial
            // mixture, completing the Nsp + 2 equations.
            this.Compute(new ReadOnlyIdealGasMixture(m_mixture), function);
        }

        #endregion

        #region Nature.Numerics.ISoneVariableCorrection Members

        void ISoneVariableCorrection.ApplyCorrection(double[] array)
        {
            var vector = new TPDYVector(array);
            double[] dy = vector.DY;

            for (int i = 0, n = Model.Nsp; i < n; i++)
            {
                var yOld = (double)m_ybase[i];
                var yNew = yOld + dy[i];

                // Clamps each increment so the corrected fraction stays within 0 to 1; for
                // example, yOld 0.1 with dy -0.3 becomes dy -0.1, giving exactly 0.
                if (yNew < 0.0)
                {
                    dy[i] = -yOld;
                }
                if (yNew > 1.0)
                {
                    dy[i] = 1.0 - yOld;
                }
            }
        }

        #endregion

        /// <summary>
        /// Implementations set function.T and function.P to constraint residuals that are zero at
        /// the solution.
        /// </summary>
        protected abstract void Compute(ReadOnlyIdealGasMixture variable, TPDYVector function);

        #region IIdealGasMixtureTimeController Members

        double IIdealGasMixtureTimeController.MoveNext()
        {
            return this.MoveNext();
        }

        void IIdealGasMixtureTimeController.Reset(IdealGasMixture mixture)
        {
            this.Reset(mixture);
        }

        #endregion

        #region ICloneable Members

        object ICloneable.Clone()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
