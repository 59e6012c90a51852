/*
 * Base for implicit Euler integration of an ideal-gas mixture in T, P and mass fractions. Reset
 * stores the incoming mixture as the base point and solves one implicit step of initial size 1e-11
 * in place on that mixture through the inherited Newton solve. It then rescales the step from how
 * much the production rates changed. Compute supplies the species residuals and leaves the T and P
 * rows to the subclass's ComputeTP.
 */
namespace Nature.Toolkit.GKin
{
    using System;
    using Nature.Numerics;

    public abstract class EulerImplicitTPYSolver : TPYSoneSolver, IIdealGasMixtureTimeController, ICloneable
    {
        private IdealGasMixture m_basePoint;

        private double m_timeStep;

        private double m_time;

        private double[] m_wyk;

        protected abstract void ComputeTP(ReadOnlyIdealGasMixture variable, TPYVector function);

        protected EulerImplicitTPYSolver(ModelObject model)
            : base(model)
        {
            this.m_basePoint = model.CreateIdealGasMixture();
            this.m_wyk = new double[model.Nsp];
        }

        protected override void Compute(ReadOnlyIdealGasMixture variable, TPYVector function)
        {
            var wdotk = variable.SpeciesMassFractionChemicalNetProductionRates;
            var yk = variable.SpeciesMassFractions;
            var yk0 = this.m_basePoint.SpeciesMassFractions;

            var y = function.Y;
            var r = wdotk.Length;
            var dt = this.m_timeStep;

            for (int k = 0; k < r; k++)
            {
                // Implicit Euler residual evaluated at the trial state, so its root satisfies y =
                // y0 + dt · wdot(y).
                y[k] = yk[k] - yk0[k] - dt * wdotk[k];
            }

            this.ComputeTP(variable, function);

            this.m_time += dt;
        }

        public abstract double MoveNext();

        public virtual void Reset(IdealGasMixture mixture)
        {
            // Rejects a mixture from another model, because the base point and buffers are sized
            // for this one.
            if (mixture.Model != this.Model)
            {
                throw new ArgumentException();
            }

            this.m_basePoint.UpdateTPY(mixture);
            this.m_time = 0.0;
            this.m_timeStep = 1e-11;
            Nature.Extensions.CopyTo(this.m_basePoint.SpeciesMassFractionChemicalNetProductionRates, this.m_wyk);
            // Solve overwrites the caller's mixture with the result of the first implicit step.
            this.Solve(mixture);
            this.CalcTimeStep(this.m_basePoint.SpeciesMassFractionChemicalNetProductionRates.Data, mixture.SpeciesMassFractionChemicalNetProductionRates.Data);
        }

        /// <summary>
        /// For each species, the relative change |w0 - w1| / max(|w0|, |w1|) is found, with tiny
        /// terms added so zero rates do not divide by zero. The step is multiplied by 0.01 over the
        /// largest value; for example, w0 = 1 and w1 = 0.5 give 0.5, so a step of 1e-11 becomes
        /// 2e-13.
        /// </summary>
        private void CalcTimeStep(double[] wk0, double[] wk1)
        {
            int Nsp = wk0.Length;
            double maxRelDwyk = 0.0;
            for (int k = 0; k < Nsp; k++)
            {
                var wk0k = wk0[k];
                var wk1k = wk1[k];

                var dwk = Math.Abs(wk0k - wk1k) + double.Epsilon;
                var tol = 1e-10 * dwk + Math.Max(Math.Abs(wk0k), Math.Abs(wk1k)) + double.Epsilon;

                var relDwyk = dwk / tol;
                if (maxRelDwyk < relDwyk)
                {
                    maxRelDwyk = relDwyk;
                }
            }

            this.m_timeStep *= 1e-2 / maxRelDwyk;
        }

        /// <summary>
        /// The explicit interface members forward to the overridable public members, so subclass
        /// overrides also run through the interface.
        /// </summary>
        double IIdealGasMixtureTimeController.MoveNext()
        {
            return this.MoveNext();
        }

        void IIdealGasMixtureTimeController.Reset(IdealGasMixture mixture)
        {
            this.Reset(mixture);
        }

        public abstract object Clone();
    }
}
