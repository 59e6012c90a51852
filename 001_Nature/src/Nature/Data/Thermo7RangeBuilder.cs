/*
 * Fits sampled values of a temperature function to a subclass-supplied basis over fixed
 * temperature bands, then records the fitted ranges and the worst deviations. Build samples the
 * lookup at distinct temperatures. Resolve clips the bands 0–200, 200–1000, 1000–3500, 3500–6000
 * and 6000–10000 to the sampled span. ToRange supplies the fitting points, the resolver decomposes
 * them, and CreateNewItem turns the coefficients into a range. The list, lookup and deviations are
 * instance state reset by each Build, so overlapping Build calls on one instance would share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nature.Numerics;

namespace Nature.Data
{
	public abstract class Thermo7RangeBuilder
	{
		/// <summary>
		/// Point count used when only one or two temperatures were sampled; five points give four
		/// equal intervals.
		/// </summary>
		private const int m_uniformIntervalsPerRange = 5;
		
		private readonly System.Func<double, double>[] m_basis;
		private readonly IFuncBasisResolver m_resolver;

		private List<Thermo7Range> m_list = new List<Thermo7Range>(10);
		private Dictionary<double, double> m_valuesLookup = new Dictionary<double, double>();

		protected internal Thermo7RangeBuilder(Func<double, double>[] basis, IFuncBasisResolver resolver)
		{
			m_basis = basis;
			// Falls back to a default resolver when none is given.
			m_resolver = resolver ?? new AHMms2004FuncBasisResolver();
		}

		protected internal ReadOnlyArray<Func<double, double>> Basis { get { return m_basis; } }

		public Thermo7Range[] Ranges
		{
			get
			{
				return m_list.ToArray();
			}
		}

		public double AbsoluteDeviation { get; private set; }
		public double RelativeDeviation { get; private set; }

		public Thermo7Range[] Build(IEnumerable<double> temperatureValues, Func<double, double> valuesLookup)
		{
			m_list.Clear();
			AbsoluteDeviation = RelativeDeviation = 0.0;
			// Distinct removes repeated temperatures so ToDictionary sees no duplicate keys, and
			// the lookup function is called once per temperature.
			m_valuesLookup = (from t in temperatureValues.Distinct()
							  select new { T = t, Value = valuesLookup(t) }).ToDictionary(i => i.T, i => i.Value);
			
			Resolve(0, 200);
			Resolve(200, 1000);
			Resolve(1000, 3500);
			Resolve(3500, 6000);
			Resolve(6000, 10000);

			return Ranges;
		}

		private void Resolve(double tmin, double tmax)
		{
			// Clips the band to the sampled span. For example, samples from 300 to 2500 turn band
			// 0–200 into 300–200, which is skipped, and band 1000–3500 into 1000–2500.
			tmin = Math.Max(tmin, (from key in m_valuesLookup.Keys select key).Min());
			tmax = Math.Min(tmax, (from key in m_valuesLookup.Keys select key).Max());

			if (tmin >= tmax)
				return;

			var range = ToRange(tmin, tmax);

			if (range == null)
				return;

			// Fitting points go to the resolver in ascending temperature order, together with the
			// basis.
			var decomposition = m_resolver.Decompose(t => range[t], (from key in range.Keys orderby key select key).ToArray(), Basis);

			// Deviations are measured only at real samples inside the band, never at points that
			// ToRange inserted.
			foreach (var t in from t in m_valuesLookup.Keys where tmin <= t && t <= tmax select t)
			{
				var actualValue = m_valuesLookup[t];
				var calculatedValue = decomposition.Calculate(t);
				
				var error = Math.Abs(actualValue - calculatedValue);
				var relativeError = error / Math.Abs(actualValue);

				AbsoluteDeviation = Math.Max(AbsoluteDeviation, error);
				// Zero-valued samples are left out of the relative deviation, because dividing by
				// them gives infinity or NaN.
				if (actualValue != 0.0)
					RelativeDeviation = Math.Max(RelativeDeviation, relativeError);
			}

			var thermo7 = CreateNewItem(decomposition);
			// Bounds are floored, so a band clipped at 298.15 is stored as 298.
			thermo7.Tmin = Math.Floor(tmin);
			thermo7.Tmax = Math.Floor(tmax);

			m_list.Add(thermo7);
		}

		/// <summary>
		/// Returns fitting points for a clipped band, or null when no sample falls inside it.
		/// </summary>
		private Dictionary<double, double> ToRange(double tmin, double tmax)
		{
			double[] temperatures;
			Dictionary<double, double> range;

			// A single sample gives five evenly spaced points that all carry its value, so the fit
			// is a constant.
			if (m_valuesLookup.Count == 1)
			{
				var value = m_valuesLookup.Single().Value;

				return (from i in Enumerable.Range(0, m_uniformIntervalsPerRange)
						select new { t = (tmin + i * (tmax - tmin) / (m_uniformIntervalsPerRange - 1)) }).Select(a => new { t = a.t, value = value }).ToDictionary(i => i.t, i => i.value);
			}

			if (m_valuesLookup.Count == 2)
			{
				// With two samples, points are taken on the straight line through both, extended
				// across the whole band; sorting by value only picks which sample is the base
				// point.
				var p = m_valuesLookup.OrderBy(i => i.Value).ToArray();
				return (from i in Enumerable.Range(0, m_uniformIntervalsPerRange)
						select new { t = (tmin + i * (tmax - tmin) / (m_uniformIntervalsPerRange - 1)) }).Select(a => new { ape = a, v = p[0].Value + (p[1].Value - p[0].Value) / (p[1].Key - p[0].Key) * (a.t - p[0].Key) }).Select(a => new { t = a.ape.t, value = a.v }).ToDictionary(i => i.t, i => i.value);
			}

			temperatures = (from t in m_valuesLookup.Keys where tmin <= t && t <= tmax orderby t select t).ToArray();

			if (temperatures.Length < 1)
				return null;

			range = (from t in temperatures select new { T = t, Value = m_valuesLookup[t] }).ToDictionary(i => i.T, i => i.Value);
			// A lone sample is copied to both band ends, so the fit has at least two distinct
			// points.
			if (temperatures.Length == 1)
				range[tmin] = range[tmax] = range[temperatures[0]];

			// While there are fewer points than basis functions, a midpoint with the averaged
			// value is inserted between each neighbouring pair. For example, with six functions, 2
			// points become 3, then 5, then 9.
			while (temperatures.Length < m_basis.Length)
			{
				for (int i = 1; i < temperatures.Length; i++)
				{
					double newT = 0.5 * (temperatures[i] + temperatures[i - 1]);
					double newValue = 0.5 * (range[temperatures[i]] + range[temperatures[i - 1]]);

					range.Add(newT, newValue);
				}
				temperatures = (from t in range.Keys orderby t select t).ToArray();
			}

			return range;
		}

		protected internal abstract Thermo7Range CreateNewItem(FuncBasisDecomposition decomposition);
	}
}
