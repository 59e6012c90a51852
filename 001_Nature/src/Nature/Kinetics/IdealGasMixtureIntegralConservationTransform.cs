/*
 * Lets a subclass define a one-variable conservation residual and exposes a Newton solver bound to
 * this instance, so the solver's function calls reach IntegralConservationFunction through the
 * explicit IFunction.Compute below.
 */
using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature
{
    public abstract class IdealGasMixtureIntegralConservationTransform : IdealGasMixtureRelativeChangeTransform, IFunction
    {
        /// <summary>
        /// Residual for a trial value of the solved variable; the temperature subclasses return the
        /// conserved quantity minus its fixed target.
        /// </summary>
        protected abstract double IntegralConservationFunction(double value);

        private Newton<IdealGasMixtureIntegralConservationTransform> m_newton;

        /// <summary>
        /// Initiates a new instance of this object
        /// </summary>
        public IdealGasMixtureIntegralConservationTransform()
        {
            // The solver receives this instance as its function.
            m_newton = new Newton<IdealGasMixtureIntegralConservationTransform>(this);
        }

        public Newton Newton { get { return m_newton; } }

        double IFunction.Compute(double variable)
        {
            return IntegralConservationFunction(variable);
        }
    }
}
