/*
 * Base for solving a mixture state by Newton iteration over a packed vector of temperature,
 * pressure and Nsp mass fractions. Solve copies a mixture into that vector, runs the solver and
 * copies the result back. Each residual evaluation loads the trial vector into a private scratch
 * mixture and passes a read-only view of it to the subclass's Compute.
 */
namespace Nature.Toolkit.GKin
{
    using System;
    using Nature.Numerics;
    using Nature.Numerics.Basic;

    /// <summary>
    /// This is the base class for T-P-Y equation solver
    /// </summary>
    public abstract class TPYSoneSolver : ISoneFunction, ISoneVariableCorrection
    {
        private IdealGasMixture m_mixture;

        private TPYVector m_vector;

        private SoneNewton<TPYSoneSolver> m_solver;

        /// <summary>
        /// The anchor is passed by reference to every solve and kept between Solve calls.
        /// </summary>
        private object m_anchor;

        protected abstract void Compute(ReadOnlyIdealGasMixture variable, TPYVector function);

        protected TPYSoneSolver(ModelObject model)
        {
            this.Model = model;
            this.m_mixture = model.CreateIdealGasMixture();
            this.m_solver = new SoneNewton<TPYSoneSolver>(this);
            this.m_vector = new TPYVector(model.Nsp);

            this.m_solver.SetRelativeConvergenceRadius(0.05);
            this.m_solver.SetRelativeTolerance(1e-5);
        }

        protected ModelObject Model { get; private set; }

        protected void Solve(IdealGasMixture mixture)
        {
            this.m_vector.CopyFrom(mixture);
            // The solver works on the vector in place, so the final iterate is what CopyTo writes
            // back into the caller's mixture.
            this.m_solver.Solve((double[])this.m_vector, ref this.m_anchor);
            this.m_vector.CopyTo(mixture);
        }

        /// <summary> Gets the number of variable instances </summary>
        int ISoneFunction.Nva
        {
            // One unknown per species plus temperature and pressure.
            get { return this.m_mixture.Nsp + 2; }
        }

        void ISoneFunction.Compute(double[] x, double[] y)
        {
            var variable = (TPYVector)x;
            // The residual array is wrapped so the subclass's writes to function become the
            // solver's y.
            var function = new TPYVector(y);

            // Trial iterates only update the private scratch mixture; the caller's mixture changes
            // only when Solve copies the result back.
            this.m_mixture.UpdateTPY(variable.T, variable.P, variable.Y);

            this.Compute(new ReadOnlyIdealGasMixture(this.m_mixture), function);
        }

        public abstract void ApplyCorrection(double[] x);
    }
}
