/*
 * Implements the composition update of the post-update controller as one implicit Euler step.
 * Newton iteration runs over all species mass fractions, with temperature and pressure frozen at
 * the save point. Reset builds the solver; AdvanceChemicalComposition seeds it with the save-point
 * fractions and writes the solution into Mixture. The residual updates Mixture on every
 * evaluation, and the correction hook keeps the fractions positive and summing to one.
 */
namespace Nature.Toolkit.GKin
{
    using Nature.Numerics;
    using Nature.Numerics.Basic;

    public abstract class SoneStatePostUpdateChemReactorController : StatePostUpdateChemReactorController, ISoneFunction, ISoneVariableCorrection
    {
        private const double Ymin = 1e-30;

        private SoneNewton<SoneStatePostUpdateChemReactorController> m_newton;

        private double[] m_yk;

        private object m_anchor;

        protected override void Reset()
        {
            // The solver and buffer are rebuilt only on first use or when the species count
            // changes; otherwise they carry over across resets.
            if (this.m_newton == null || this.m_newton.Nva != this.Nsp)
            {
                this.m_newton = new SoneNewton<SoneStatePostUpdateChemReactorController>(this);
                this.m_yk = Realloc(this.m_yk, this.Nsp);
                
                this.m_newton.SetAbsoluteConvergenceRadius(1e-4);
                this.m_newton.SetRelativeConvergenceRadius(0.1);
                this.m_newton.SetAbsoluteTolerance(1e-8);
                this.m_newton.SetRelativeTolerance(1e-5);
            }
        }

        protected override double AdvanceChemicalComposition()
        {
            var wkS = this.MixtureSavePoint.SpeciesMassFractions;
            for (int k = 0; k < this.Nsp; k++)
            {
                this.m_yk[k] = wkS[k];
            }

            this.m_newton.Solve(this.m_yk, ref this.m_anchor);
            // Mixture gets the solved fractions at the save-point T and P; any temperature change
            // is left to the post-update transform applied by the caller.
            this.Mixture.UpdateTPY(this.MixtureSavePoint.Temperature, this.MixtureSavePoint.Pressure, this.m_yk);

            return this.NextTimeIncrement;
        }

        protected override void Rollback()
        {
            base.Rollback();
            // A rejected step halves the proposed increment, while Commit grows it by 10 %.
            this.ProposeNextTimeIncrement(0.5 * this.NextTimeIncrement);
        }

        protected override void Commit()
        {
            base.Commit();
            this.ProposeNextTimeIncrement(1.1 * this.NextTimeIncrement);
        }

        int ISoneFunction.Nva
        {
            get { return this.Nsp; }
        }

        void ISoneFunction.Compute(double[] speciesMassFractions, double[] equation)
        {
            var mixtureSavePoint = this.MixtureSavePoint;
            var mixture = this.Mixture;
            mixture.UpdateTPY(mixtureSavePoint.Temperature, mixtureSavePoint.Pressure, speciesMassFractions);

            var ekS = mixtureSavePoint.SpeciesMassFractions;
            var ekN = mixture.SpeciesMassFractions;
            var wdotk = mixture.SpeciesMassFractionChemicalNetProductionRates;
            var dt = this.NextTimeIncrement;
            for (int k = 0; k < this.Nsp; k++)
            {
                // Implicit Euler residual y_k - y_k(save point) - dt · wdot_k, with wdot evaluated
                // at the trial fractions.
                equation[k] = ekN[k] - ekS[k] - dt * wdotk[k];
            }
        }

        /// <summary>
        /// Negative fractions become 1e-30 and all fractions are rescaled to sum to one; for
        /// example, [0.6, 0.5, -0.1] becomes about [0.545, 0.455, 9e-31].
        /// </summary>
        void ISoneVariableCorrection.ApplyCorrection(double[] x)
        {
            double x1;
            double sum = 0.0;
            for (int k = 0; k < this.Nsp; k++)
            {
                x1 = x[k];
                if (x1 < 0.0)
                {
                    x1 = Ymin;
                    x[k] = x1;
                }

                sum += x1;
            }

            for (int k = 0; k < this.Nsp; k++)
            {
                x[k] /= sum;
            }
        }        
    }
}
