/*
 * Residual for finding a temperature from enthalpy: Configure stores the composition and target
 * enthalpy, then Compute gives target minus the composition's enthalpy.
 */
using Nature.Numerics;

namespace Nature.Toolkit.GMix
{
	internal class EnthalpyConservationLawFunction : IFunction
	{
		private CompositionObject m_composition;
		private double m_fixedEnthalpy;

		internal void Configure(CompositionObject composition, double fixedEnthalpy)
		{
			m_composition = composition;
			m_fixedEnthalpy = fixedEnthalpy;
		}

		public double Compute(double temperature)
		{
			var enthalpy = m_composition.CalcEnthalpy(temperature);
			// Zero when the trial temperature reproduces the target enthalpy.
			return m_fixedEnthalpy - enthalpy;
		}
	}
}
