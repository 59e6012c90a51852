/*
 * Static helpers that load a model from resource locations and build mixtures or thermodynamic
 * fits from it. Every LoadModel overload ends in the one that constructs AH2004ModelObject. The
 * overloads without setup info pass a new ModelSetupInfo, and string paths are first turned into
 * absolute URIs.
 */
using System.Linq;

namespace Nature.Data
{
	public static class CkUtil
	{
		public static System.Collections.Generic.IEnumerable<IMixtureDefinition> GetMixtureDefinitions(string componentName, string expressionString, System.Collections.IEnumerable entitiesHeap)
		{
			// The expression is parsed against entitiesHeap, and the result for componentName is
			// then read through the adapter's indexer.
			var expression = new Nature.Data.GMixMarkup.GMixExpressionAdapter(expressionString, entitiesHeap);

			return expression[componentName];
		}

		public static IdealGasMixture CreateIdealGasMixture(string mixtureExpression, params System.Uri[] resourceUri)
		{
			// Loads the model from all given resources, then asks it to build the mixture
			// described by mixtureExpression.
			ModelObject export = LoadModel(resourceUri);
			return export.CreateIdealGasMixture(mixtureExpression);
		}

		public static IdealGasMixture CreateIdealGasMixture(string mixtureExpression, params string[] resourceUri)
		{
			ModelObject export = LoadModel(resourceUri);
			return export.CreateIdealGasMixture(mixtureExpression);
		}

		public static ModelObject LoadModel(ModelSetupInfo setupInfo, params System.Uri[] resourceUri)
		{
			var result = new AH2004ModelObject(setupInfo, resourceUri);

			return result;
		}

		public static ModelObject LoadModel(params System.Uri[] resourceUri)
		{
			var result = LoadModel(new ModelSetupInfo(), resourceUri);

			return result;
		}

		public static ModelObject LoadModel(params string[] path)
		{
			return LoadModel(new ModelSetupInfo(), path);
		}

		public static ModelObject LoadModel(ModelSetupInfo setupInfo, params string[] path)
		{
			// A string that is already a well-formed absolute URI is used as is. Anything else is
			// treated as a file path made absolute against the current directory, so
			// "data/therm.dat" becomes a file URI under it.
			var resourceUri = (from p in path
			select new { p, uri = System.Uri.IsWellFormedUriString(p, System.UriKind.Absolute) ? new System.Uri(p) : new System.Uri(new System.IO.FileInfo(p).FullName) })
				.Select(a => a.uri).ToArray();

			return LoadModel(setupInfo, resourceUri);
		}

		public static Thermo7 BuildThermo7FromCp(string speciesID, ThermoRef @ref, System.Collections.Generic.IEnumerable<double> temperatures, System.Func<double, double> cpPlot)
		{
			// Fits ranges to cpPlot sampled at the given temperatures relative to @ref. The fitted
			// ranges are copied into a new Thermo7 stored under speciesID.
			var th7Approx = Thermo7Approximation.FromCpValues(@ref, temperatures, cpPlot, null, null);
			var result = new Thermo7 {
				SpeciesID = speciesID,
				Ranges = th7Approx.ToArray()
			};

			return result;
		}
	}
}
