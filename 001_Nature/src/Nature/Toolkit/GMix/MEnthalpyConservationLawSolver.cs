/*
 * Newton solver built over a fresh enthalpy residual; its Function must be configured before
 * Solve.
 */
using Nature.Numerics.Basic;

namespace Nature.Toolkit.GMix
{
	internal class EnthalpyConservationLawSolver : Newton<EnthalpyConservationLawFunction>
	{
		internal EnthalpyConservationLawSolver()
			: base(new EnthalpyConservationLawFunction())
		{
		}
	}
}
