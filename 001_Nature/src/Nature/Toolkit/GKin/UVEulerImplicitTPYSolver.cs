/*
 * Holds specific internal energy and mass density fixed during each implicit Euler solve, at the
 * values captured from the mixture passed to Reset.
 */
namespace Nature.Toolkit.GKin
{
    public class UVEulerImplicitTPYSolver : EulerImplicitTPYSolver
    {
        private double m_u;
        private double m_ro;

        public UVEulerImplicitTPYSolver(ModelObject model)
            : base(model)
        {
        }

        protected override void ComputeTP(ReadOnlyIdealGasMixture variable, TPYVector function)
        {
            // Both residuals are zero when the trial state matches the captured energy and
            // density.
            function.T = variable.SpecificU - m_u;
            function.P = variable.MassDensity - m_ro;
        }

        public override void Reset(IdealGasMixture mixture)
        {
            base.Reset(mixture);

            m_ro = mixture.MassDensity;
            m_u = mixture.SpecificU;
        }
    }
}
