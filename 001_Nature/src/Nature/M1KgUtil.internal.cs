/*
 * Computes the mixture-averaged molar mass from mole fractions, and the element moles per unit
 * mass, from the ModelObject's species molar masses, species and element counts, and
 * species-element matrix. m_concentrations is a scratch buffer of length Nsp, sized once in the
 * constructor and overwritten by each ComputeElementMolesPerMass call.
 */
namespace Nature
{
	/// <summary>
	/// helper functions to get quantities of mass.
	/// </summary>
	internal class M1KgUtil
	{
		#region Fields

		ModelObject m_context;
		double[] m_concentrations;

		#endregion //Fields

		#region CONSTRUCTORS

		// caching unmutable fields and auxilliary parameters
		// assuming they are the same for all utilistic
		// calculator instances:
		public M1KgUtil(ModelObject context)
		{
			m_context = context;
			m_concentrations = new double[context.Nsp];
		}

		#endregion //CONSTRUCTORS

		#region CALCULATORS

		/// <summary>
		/// With normalized false the raw sum of x times molar mass is returned; with true it is
		/// divided by the sum of x. For example, x = {1, 1} with masses {2, 32} gives 34 raw and 17
		/// normalized.
		/// </summary>
		public double MixtureAveragedMolarMass(ReadOnlyArray<double> x, bool normalized = false)
		{
			ReadOnlyArray<double> molarMasses = m_context.SpeciesMolarMasses;
			double molarMass = 0.0;
			double normalizer = 0.0;

			double spx;
			for (int sp = 0; sp < m_context.Nsp; sp++)
			{
				spx = x[sp];
				normalizer += spx;
				molarMass += spx * molarMasses[sp];
			}

			if (!normalized)
				return molarMass;

			return molarMass / normalizer;
		} // MixtureAveragedMolarMass()

		public void ComputeElementMolesPerMass(double[] n, ReadOnlyArray<double> x)
		{
			var spel = m_context.SpelMatrix;
			double totelmol = 0.0;			
			// Each mole fraction divided by the mean molar mass gives that species' moles per unit
			// mass; each element then sums these weighted by its species-element matrix entries.
			double invspmolmass = 1.0 / MixtureAveragedMolarMass(x);
			for (int isp = 0; isp < m_context.Nsp; isp++)
				m_concentrations[isp] = x[isp] * invspmolmass;				
			
			for (int iel = 0; iel < m_context.Nel; iel++)
			{
				n[iel] = 0.0;
				for (int isp = 0; isp < m_context.Nsp; isp++)
				{
					n[iel] += m_concentrations[isp] * spel[isp][iel];
				}

				totelmol += n[iel];
			}
		} // ComputeElementMolesPerMass()

		#endregion
	} // M1KgUtil
} // Nature
