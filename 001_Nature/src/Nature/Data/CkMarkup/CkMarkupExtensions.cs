/*
 * LINQ helpers that look up coefficients by ID in lists of parsed efficiency entries and reagents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Data.CkMarkup
{
	public static class Extensions
	{
		public static double GetEfficiency(this IEnumerable<CkEnhanced> enhanced, string speciesID)
		{
			// Single throws if the ID has no entry or has more than one.
			var eff = (from i in enhanced
				where i.ReagentID == speciesID
			         select i.Coefficient).Single();

			return eff;
		}

		public static double GetReagentStoichiometricCoefficient (this IEnumerable<CkReagent> reagents, string reagentID)
		{
			// An entry with a null coefficient counts as 1.0, so two such entries with the same ID
			// sum to 2.0. No match gives 0.
			var coeff = (from i in reagents
				where i.ReagentID == reagentID
				select i).Sum (i => i.Coefficient ?? 1.0);

			return coeff;
		}

		public static int DistinctReagentsCount (this IEnumerable<CkReagent> reagents)
		{
			var count = (from i in reagents select i.ReagentID).Distinct ().Count ();

			return count;
		}
	}
}
