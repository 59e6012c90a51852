using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using Nature.Numerics;
using Nature.Numerics.Basic;

namespace Nature.Toolkit.GMix
{
	/// <summary>
	/// Represents single composed component.
	/// </summary>
	[DebuggerDisplay("{ComponentName} Nsp: {Nsp}, Nfr: {Nfr}")]
	public class CompositionObject : IMixtureDefinition
	{
		#region Fields & Constructors

		#region Composition internal data

		/// <summary>
		/// Species fractions in molar basis - mixture weights.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] m_spX;

		/// <summary>
		/// Species fractions in mass basis - mixture mass fractions.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] m_spY;

		/// <summary>
		/// Composition molar mass.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double m_molarMass;

		#endregion

		#region Fractions internal data

		/// <summary>
		/// Fraction contribution fractions in molar basis.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] m_frX;

		/// <summary>
		/// Fraction contribution fractions in mass basis.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private double[] m_frY;

		/// <summary>
		/// Array of contained fractions.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CompositionObject[] m_fractions;

		#endregion

		#region Pure substance data

		/// <summary>
		/// C-H-O formula of a pure substance.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private CHOFormula m_choFormula;

		#endregion

		#region Speciality

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private string m_speciesID;

		#endregion

		#region Thermodynamic state

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Temperature? m_temperature;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Pressure? m_pressure;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="CompositionObject"/> class.
		/// </summary>
		/// <param name="expression">The expression.</param>
		/// <param name="speciesID">The pure species identifier.</param>
		internal CompositionObject(ExpressionInfo expression, string speciesID)
		{
			Expression = expression;
			m_speciesID = speciesID;
			// With an empty array, SetFractionsX reads no fraction, so it may run before
			// m_fractions is assigned. It leaves both fraction arrays empty.
			this.SetFractionsX(new double[0]);
			m_fractions = new CompositionObject[0];
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CompositionObject"/> class.
		/// </summary>
		/// <param name="composition">The mixture component.</param>
		internal CompositionObject(ComponentInfo composition)
		{
			// m_fractions, m_frX and m_frY stay null here until SetFractions and SetFractionsX or
			// SetFractionsY are called.
			Component = composition;
			Expression = composition.Expression;
		}

		internal MixProjection Projection
		{
			get;
			set;
		}

		/// <summary>
		/// Sets the contributing fractions.
		/// </summary>
		/// <param name="fractions">The fractions.</param>
		internal void SetFractions(CompositionObject[] fractions)
		{
			// Stores the array as given. It must be set before SetFractionsX or SetFractionsY,
			// which read each fraction's MolarMass.
			m_fractions = fractions;
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Gets the display name of the component.
		/// </summary>
		/// <value>The component name.</value>
		public string ComponentName
		{
			get
			{
				// Pure-species objects have no Component, so the display name comes from the
				// species ID.
				return Component == null ?
					string.Format("{0} - pure chemical species", m_speciesID) :
					Component.DisplayName;
			}
		}

		/// <summary>
		/// Gets the number of contributing fractions.
		/// </summary>
		/// <value>The nfr.</value>
		public int Nfr
		{
			get 
			{ 
				return m_fractions.Length;
			}
		}

		/// <summary>
		/// Gets the underlying mixture component forming this composition.
		/// </summary>
		/// <value>The composition.</value>
		internal ComponentInfo Component
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the underlying mixture expression.
		/// </summary>
		/// <value>The expression.</value>
		internal ExpressionInfo Expression
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the value of the parameter defined in the underlying expression.
		/// </summary>
		/// <param name="parameterName">Which parameter value should be fetched.</param>
		/// <returns>The value of the specified parameter.</returns>
		/// <exception cref="System.InvalidOperationException"></exception>
		public double GetParameterValue(string parameterName)
		{
			// Only root components carry a Projection holding parameter values.
			if (Projection == null)
			{
				throw new InvalidOperationException(string.Format(
					"Parameter values can be queried only on root components"));
			}

			int parameterIndex;

			try
			{
				// The name is lowercased with the current culture before lookup. An unknown name
				// is rethrown below as InvalidOperationException listing the known names.
				parameterIndex = Expression.ParameterIndex(parameterName?.ToLower());
			}
			catch (KeyNotFoundException)
			{
				var errorMessage = new System.Text.StringBuilder();
				errorMessage.AppendFormat(
					"\"{0}\" is not recognized as a valid parameter name",
					parameterName ?? "null");

				if (Expression.ParameterNames.Any())
				{
					errorMessage.AppendFormat(
						" The following parameters are found in the mixture expression:");

					for (int i = 0; i < Expression.ParameterNames.Length; i++)
					{
						// No comma before the first name, e.g. " a, b".
						errorMessage.AppendFormat("{0} {1}", 
							i > 0 ? "," : string.Empty,
							Expression.ParameterNames[i]);
					}
				}

				throw new InvalidOperationException(errorMessage.ToString());
			}

			return Projection.ParameterValues[parameterIndex];
		}
		
		/// <summary>
		/// Gets composition fractions in molar basis.
		/// </summary>
		/// <value>The x.</value>
		public ReadOnlyArray<double> X
		{
			get { return m_spX; }
			internal set	
			{
				// Mass fractions come from y_i = x_i M_i / Σ x_j M_j. For x = {0.5, 0.5} and
				// masses {2, 32}: mass = 17 and Y = {1/17, 16/17}. value must hold at least as
				// many entries as the data set has species.
				var data = Expression.DataSet;
				var spmasses = data.SpeciesMasses;
				m_spY = new double[spmasses.Length];
				double mass = 0;

				for (int i = 0; i < spmasses.Length; ++i)
				{
					double spmass = value[i] * spmasses[i];
					mass += spmass;

					m_spY[i] = spmass;
				}
				for (int i = 0; i < spmasses.Length; ++i)
				{
					m_spY[i] /= mass;
				}

				// X is stored as given. The molar mass Σ x_i M_i equals the mixture molar mass
				// only when X sums to 1.
				m_spX = value.ToArray();
				m_molarMass = mass;

				// The C-H-O formula reads m_spX, so it is rebuilt only after m_spX is assigned.
				OnCompositionReady();
			}
		}

		/// <summary>
		/// Gets composition fractions in mass basis.
		/// </summary>
		/// <value>The y.</value>
		public ReadOnlyArray<double> Y
		{
			get { return m_spY; }
			internal set 
			{ 
				// Mole fractions come from x_i = (y_i/M_i) / Σ y_j/M_j. For y = {0.5, 0.5} and
				// masses {2, 32}: mols = 0.265625, X ≈ {0.941, 0.059}, and molar mass ≈ 3.765.
				var data = Expression.DataSet;
				var spmasses = data.SpeciesMasses;
				m_spX = new double[spmasses.Length];
				double mols = 0;

				for (int i = 0; i < spmasses.Length; ++i)
				{
					double spmoles = value[i] / spmasses[i];
					mols += spmoles;

					m_spX[i] = spmoles;
				}
				for (int i = 0; i < spmasses.Length; ++i)
				{
					m_spX[i] /= mols;
				}

				m_spY = value.ToArray();
				m_molarMass = 1 / mols;

				OnCompositionReady();
			}
		}

		public ReadOnlyArray<string> SpeciesIDs
		{
			get { return Expression.SpeciesIDs; }
		}

		public Temperature Temperature
		{
			// Throws InvalidOperationException until a temperature has been assigned. Pressure
			// behaves the same way.
			get { return m_temperature.Value; }
			internal set { m_temperature = value; }
		}

		public Pressure Pressure
		{
			get { return m_pressure.Value; }
			internal set { m_pressure = value; }
		}

		/// <summary>
		/// Reference state for the compression and shock calculations, which require it to be set.
		/// </summary>
		public Temperature? BaseTemperature
		{
			get;
			internal set;
		}

		public Pressure? BasePressure
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets fractions in molar basis.
		/// </summary>
		/// <value>The x.</value>
		public ReadOnlyArray<double> XComp
		{
			get { return m_frX; }
		}

		/// <summary>
		/// Gets fractions in mass basis.
		/// </summary>
		/// <value>The y.</value>
		public ReadOnlyArray<double> YComp
		{
			get { return m_frY; }
		}

		public ReadOnlyArray<CompositionObject> Fractions
		{
			get { return m_fractions; }
		}

		public double MolarMass
		{
			get { return m_molarMass; }
		}

		#region Composition description

		public CHOFormula CHOFormula
		{
			get { return m_choFormula; }
		}

		/// <summary>
		/// In case composition represents burning mixture, this represents its 
		/// overall equivalance ratio (global equivalance ratio).
		/// </summary>
		/// <value>
		/// The equivalence ratio.
		/// </value>
		public EquivalenceRatio? EquivalenceRatio
		{
			get;
			internal set;
		}

		/// <summary>
		/// Gets the mixture fraction.
		/// </summary>
		/// <value>
		/// The mixture fraction.
		/// </value>
		public MixtureFraction? MixtureFraction
		{
			get;
			internal set;
		}

		#endregion

		#region Thermal fluid

		/// <summary>
		/// Gets the compression ratio for a component which has suffered an isentropic compression.
		/// </summary>
		/// <value>The compression ratio.</value>
		public CompressionRatio? CompressionRatio
		{
			get;
			internal set;
		}

		public MachNumber? MachNumber
		{
			get;
			internal set;
		}

		#endregion

		#endregion

		#region Species functions

		public int Nsp
		{
			get 
			{ 
				// Counts the entries last assigned through X or Y.
				return X.Length; 
			}
		}

		#endregion

		#region Wrappers around member data access/properties

		/// <summary>
		/// Adds calculated properties (in this class) to the <paramref name="y"/> with a factor <paramref name="fraction"/>.
		/// </summary>
		/// <param name="y">The array to which contribution is added.</param>
		/// <param name="fraction">The factor by which properties are multiplied.</param>
		internal void AddToY(double[] y, double fraction)
		{
			// Accumulates without clearing, so the caller must zero y first. y needs at least
			// DataSet.Nsp entries.
			for (int i = 0; i < Expression.DataSet.Nsp; ++i)
			{
				y[i] += fraction * m_spY[i];
			}
		}

		/// <summary>
		/// Adds calculated properties (in this class) to the <paramref name="x"/> with a factor <paramref name="fraction"/>.
		/// </summary>
		/// <param name="x">The array to which contribution is added.</param>
		/// <param name="fraction">The factor by which properties are multiplied.</param>
		internal void AddToX(double[] x, double fraction)
		{
			for (int i = 0; i < Expression.DataSet.Nsp; ++i)
			{
				x[i] += fraction * m_spX[i];
			}
		}

		internal void SetFractionsX(double[] x)
		{
			// Requires m_fractions of the same length, each with a known MolarMass. For x = {0.5,
			// 0.5} and molar masses {2, 32}, frY = {1/17, 16/17}.
			m_frX = new double[x.Length];
			m_frY = new double[x.Length];
			double tot = 0;

			for (int i = 0; i < x.Length; ++i)
			{
				double yfr = x[i] * m_fractions[i].MolarMass;
				
				m_frX[i] = x[i];
				m_frY[i] = yfr;
				tot += yfr;
			}
			for (int i = 0; i < x.Length; ++i)
			{
				m_frY[i] /= tot;
			}
		}

		internal void SetFractionsY(double[] y)
		{
			m_frX = new double[y.Length];
			m_frY = new double[y.Length];
			double tot = 0;
            
			for (int i = 0; i < y.Length; ++i)
			{
				// y/M gives moles per unit mass, which are normalized to mole fractions below.
				double xfr = y[i] / m_fractions[i].MolarMass;
                
				m_frY[i] = y[i];
				m_frX[i] = xfr;
				tot += xfr;
			}
			for (int i = 0; i < y.Length; ++i)
			{
				m_frX[i] /= tot;
			}
		}

		/// <summary>
		/// Mole-weighted average of the species atom counts. For 0.5 CH4 + 0.5 O2 this gives C 0.5,
		/// H 2, O 1.
		/// </summary>
		private void OnCompositionReady()
		{
			// update other parameters (C-H-O formula)
			double c = 0, h = 0, o = 0;

			for (int i = 0; i < Expression.DataSet.Nsp; ++i)
			{
				var formula = Expression.SpeciesCHOFormulas[i];
				double x = m_spX[i];

				c += x * formula.Carbon;
				h += x * formula.Hydrogen;
				o += x * formula.Oxygen;
			}

			m_choFormula = new CHOFormula(c, h, o);
		}

		#endregion

		#region Species calculations

		/// <summary>
		/// Calculates the entropy of the composition at the specified <paramref name="temperature">temperature</paramref>.
		/// </summary>
		/// <param name="temperature">The temperature.</param>
		/// <returns>The entropy of the object, expressed in J/(mol K).</returns>
		internal double CalcEntropy(double temperature)
		{
			using (var entropies = Expression.SpeciesArrayObjectPool.Acquire())
			{
				var S = entropies.Unwrap();
				Expression.CalcEntropies(S, temperature);

				double entropy = 0;
		
				for (int i = 0; i < Expression.Nsp; ++i)
				{
					double y = m_spX[i];
					// Species entropies are in units of R, as the final product with R shows. The
					// 1e-16 keeps the -x ln x mixing term finite when a fraction is zero. No
					// pressure term is included here.
					entropy += y * (S[i] - Math.Log(y + 1e-16));
				}

				return entropy * ThermodynamicsConstants.UniversalGasConstant;
			}
		}

		internal double CalcEntropy(double temperature, double pressure)
		{
			double S = CalcEntropy(temperature);
			// Adds the pressure dependence -R ln(P/Pn).
			S -= ThermodynamicsConstants.UniversalGasConstant * Math.Log(pressure / ThermodynamicsConstants.Pn);
			return S;
		}

		/// <summary>
		/// Calculates the enthalpy of the composition at the specified <paramref name="temperature">temperature</paramref>, 
		/// expressed in Joules per mole.
		/// </summary>
		/// <param name="temperature">The temperature.</param>
		/// <returns>The enthalpy of the object, expressed in J/mol.</returns>
		internal double CalcEnthalpy(double temperature)
		{
			using (var enthalpies = Expression.SpeciesArrayObjectPool.Acquire())
			{
				var H0 = enthalpies.Unwrap();
				Expression.CalcEnthalpies(H0, temperature);

				double molarEnthalpy = 0;

				for (int i = 0; i < Expression.Nsp; ++i)
				{
					molarEnthalpy += m_spX[i] * H0[i];
				}

				// Species enthalpies are in units of RT, as the final product with R and T shows.
				return molarEnthalpy * ThermodynamicsConstants.UniversalGasConstant * temperature;
			}
		}

		internal Temperature CalcIsentropicCompressionTemperature(Pressure pressure)
		{
			// No compression is needed, so the current temperature is returned without solving.
			if (Pressure == pressure)
			{
				return Temperature;
			}

			using (var objectPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionSoneSolver>())
			using (var vectorPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionVector>())
			{
				var solver = objectPool.Unwrap();
				var vector = vectorPool.Unwrap();

				var btemp = BaseTemperature;
				var bpres = BasePressure;

				try
				{
					// The current state becomes the base so that Configure, which reads the base,
					// measures compression from here. The finally block restores the original base
					// even if the solver throws.
					BaseTemperature = Temperature;
					BasePressure = Pressure;

					var ratios = solver.Function.Configure(this, pressure);
					// Initial guess from the ideal-gas isentropic ratios.
					vector.CompressionRatio = (double)ratios.DensityRatio;
					vector.Pressure = (double)pressure;
					vector.Temperature = Temperature.ToDouble() * ratios.TemperatureRatio;

					object unused = null;
					solver.Solve(vector, ref unused);

					return new Temperature(vector.Temperature).Convert(Component.TemperatureUnits);
				}
				finally
				{
					BaseTemperature = btemp;
					BasePressure = bpres;
				}
			}
		}

		/// <summary>
		/// Calculates the enthalpy of this instance of the <see cref="CompositionObject"/> 
		/// at the isentropic compression temperature.
		/// </summary>
		/// <param name="pressure">Final compression pressure.</param>
		/// <returns>Enthalpy at final point in J/mol</returns>
		internal double CalcEnthalpy(Pressure pressure)
		{
			var T = CalcIsentropicCompressionTemperature(pressure);
			return CalcEnthalpy((double)T);
		}

		/// <summary>
		/// Each fraction is compressed isentropically to the given pressure. The mole-weighted
		/// enthalpy is then held fixed while the mixture temperature is solved. The mole-weighted
		/// temperature is the starting guess, e.g. 0.5 × 300 + 0.5 × 500 = 400.
		/// </summary>
		internal void ApplyAdiabaticMixing(Pressure pressure)
		{
			using (var objectPool = Expression.ObjectPoolContainer.Acquire<EnthalpyConservationLawSolver>())
			{
				var solver = objectPool.Unwrap();
				double fixedEnthalpy = 0, fixedTemperature = 0;

				for (int i = 0; i < Nfr; ++i)
				{
					var fraction = m_fractions[i];
					var temperature = fraction.CalcIsentropicCompressionTemperature(pressure);

					fixedEnthalpy += m_frX[i] * fraction.CalcEnthalpy((double)temperature);
					fixedTemperature += m_frX[i] * (double)temperature;
				}

				solver.Function.Configure(this, fixedEnthalpy);
				double T = solver.Solve(fixedTemperature);

				this.Temperature = new Temperature(T)
					.Convert(Component.TemperatureUnits);

				this.Pressure = pressure
					.Convert(Component.PressureUnits);
			}
		}

		internal void ApplyIsentropicCompression(Pressure finalPressure)
		{
			using (var objectPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionSoneSolver>())
			using (var vectorPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionVector>())
			{
				var solver = objectPool.Unwrap();
				var vector = vectorPool.Unwrap();

				// Unlike CalcIsentropicCompressionTemperature, this measures compression from
				// BaseTemperature and BasePressure, so both must be set.
				var ratios = solver.Function.Configure(this, finalPressure);
				vector.CompressionRatio = (double)ratios.DensityRatio;
				vector.Pressure = finalPressure.ToDouble();
				vector.Temperature = BaseTemperature.Value.ToDouble() * ratios.TemperatureRatio;

				object unused = null;
				solver.Solve(vector, ref unused);

				Temperature = new Temperature(vector.Temperature)
					.Convert(Component.TemperatureUnits);

				Pressure = finalPressure
					.Convert(Component.PressureUnits);

				CompressionRatio = new CompressionRatio(vector.CompressionRatio);
			}
		}

		internal void ApplyIsentropicCompression(Temperature temperature)
		{
			using (var objectPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionSoneSolver>())
			using (var vectorPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionVector>())
			{
				var solver = objectPool.Unwrap();
				var vector = vectorPool.Unwrap();

				var ratios = solver.Function.Configure(this, temperature);
				vector.CompressionRatio = (double)ratios.DensityRatio;
				vector.Pressure = BasePressure.Value.ToDouble() * ratios.PressureRatio;
				vector.Temperature = temperature.ToDouble();

				object unused = null;
				solver.Solve(vector, ref unused);

				Temperature = new Temperature(vector.Temperature)
					.Convert(Component.TemperatureUnits);

				Pressure = new Pressure(vector.Pressure)
					.Convert(Component.PressureUnits);

				CompressionRatio = new CompressionRatio(vector.CompressionRatio);
			}
		}

		internal void ApplyIsentropicCompression(CompressionRatio compressionRatio)
		{
			using (var objectPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionSoneSolver>())
			using (var vectorPool = Expression.ObjectPoolContainer.Acquire<IsentropicCompressionVector>())
			{
				var solver = objectPool.Unwrap();
				var vector = vectorPool.Unwrap();

				var ratios = solver.Function.Configure(this, compressionRatio);
				// The target ratio is exact, so it is used directly as the starting value.
				vector.CompressionRatio = (double)compressionRatio;
				vector.Pressure = BasePressure.Value.ToDouble() * ratios.PressureRatio;
				vector.Temperature = BaseTemperature.Value.ToDouble() * ratios.TemperatureRatio;

				object unused = null;
				solver.Solve(vector, ref unused);

				Temperature = new Temperature(vector.Temperature)
					.Convert(Component.TemperatureUnits);

				Pressure = new Pressure(vector.Pressure)
					.Convert(Component.PressureUnits);

				CompressionRatio = new CompressionRatio(vector.CompressionRatio);
			}
		}

		internal double CalcDensity(double temperature, double pressure)
		{
			// Ideal-gas molar density P/(RT). For example, 101325 / (8.314 × 300) ≈ 40.6.
			double molarDensity = pressure / (ThermodynamicsConstants.UniversalGasConstant * temperature);
			return molarDensity * MolarMass; 
		}

		internal double CalcCp(double temperature)
		{
			using (var heatcapacities = Expression.SpeciesArrayObjectPool.Acquire())
			{
				var Cp = heatcapacities.Unwrap();
				Expression.CalcCpHeatCapacities(Cp, temperature);

				double heatCapacity = 0;

				for (int i = 0; i < Expression.Nsp; ++i)
				{
					heatCapacity += m_spX[i] * Cp[i];
				}

				return heatCapacity * ThermodynamicsConstants.UniversalGasConstant;
			}
		}

		internal double CalcGamma(double temperature)
		{
			double Cp = CalcCp(temperature);
			// gamma = Cp/Cv, with Cv = Cp - R for an ideal gas. For example, Cp = 29.1 gives gamma
			// ≈ 1.40.
			double gamma = Cp / (Cp - ThermodynamicsConstants.UniversalGasConstant);
			return gamma;
		}

		internal double CalcSoundVelocity(double temperature)
		{
			double gamma = CalcGamma(temperature);
			return Math.Sqrt(gamma * ThermodynamicsConstants.UniversalGasConstant * temperature / MolarMass);
		}

		/// <summary>
		/// The first target present sets the shock: Mach number, then compression ratio, then
		/// temperature, then pressure. Targets within 1e-5 of the no-shock state return the base
		/// state unchanged.
		/// </summary>
		internal void ApplyShockWaveCompression(Temperature? temperature, Pressure? pressure)
		{
			using (var objectPool = Expression.ObjectPoolContainer.Acquire<ShockWaveSoneSolver>())
			using (var vectorPool = Expression.ObjectPoolContainer.Acquire<ShockCompressionVector>())
			{
				var solver = objectPool.Unwrap();
				var vector = vectorPool.Unwrap();
				// Gamma is taken at the target temperature when given, otherwise at the base
				// temperature.
				var refGamma = CalcGamma((double)(temperature ?? BaseTemperature).Value);

				PolytropicGasRatios ratios;

				// These defaults stand only when no target is given, since every branch below
				// overwrites all four values.
				vector.MachNumber = MachNumber.HasValue ? (double)MachNumber.Value : 2;
				vector.CompressionRatio = CompressionRatio.HasValue ? (double)CompressionRatio.Value : 50;
				vector.Pressure = pressure.HasValue
					? pressure.Value.ToDouble() : 10 * BasePressure.Value.ToDouble();
				vector.Temperature = temperature.HasValue 
					? temperature.Value.ToDouble() : 5000 + BaseTemperature.Value.ToDouble();

				if (MachNumber != null) // specified Mach number
				{
					// A shock needs Mach ≥ 1, so smaller values are rejected.
					if ((double)MachNumber.Value < 1)
						throw new InvalidOperationException();

					if ((double)MachNumber.Value < 1.00001)
					{
						CompressionRatio = new CompressionRatio(1);
						Temperature = BaseTemperature.Value;
						Pressure = BasePressure.Value;
						return;
					}

					ratios = PolytropicGasRatios.CalcShockWaveRatios(MachNumber.Value, refGamma);
					vector.MachNumber = (double)MachNumber.Value;
					vector.Pressure = (double)BasePressure.Value * ratios.PressureRatio;
					vector.Temperature = (double)BaseTemperature.Value * ratios.TemperatureRatio;
					vector.CompressionRatio = ratios.DensityRatio;
				}
				else if (CompressionRatio != null) // specified compression ratio
				{
					if ((double)CompressionRatio.Value < 1.00001)
					{
						MachNumber = new MachNumber(1);
						Temperature = BaseTemperature.Value;
						Pressure = BasePressure.Value;
						return;
					}

					var mach = PolytropicGasRatios.CalcMachNumber(CompressionRatio.Value, refGamma);

					// When no Mach number can be derived from the ratio, Mach 10 is used as the
					// starting guess.
					if (double.IsNaN((double)mach))
						mach = new MachNumber(10);

					ratios = PolytropicGasRatios.CalcShockWaveRatios(mach, refGamma);
					vector.MachNumber = (double)mach;
					vector.Pressure = (double)BasePressure.Value * ratios.PressureRatio;
					vector.Temperature = (double)BaseTemperature.Value * ratios.TemperatureRatio;
					vector.CompressionRatio = (double)CompressionRatio.Value;
				}
				else if (temperature != null) // max temperature
				{
					if (new DoubleRelativeTolerance(1e-5).AreSame(
						(double)temperature.Value, (double)BaseTemperature.Value))
					{
						MachNumber = new MachNumber(1);
						CompressionRatio = new CompressionRatio(1);
						Temperature = temperature.Value;
						Pressure = BasePressure.Value;
						return;
					}

					var mach = PolytropicGasRatios.CalcMachNumber(BaseTemperature.Value, temperature.Value, refGamma);
					ratios = PolytropicGasRatios.CalcShockWaveRatios(mach, refGamma);
					vector.Temperature = (double)temperature.Value;
					vector.MachNumber = (double)mach;
					vector.CompressionRatio = ratios.DensityRatio;
					vector.Pressure = (double)BasePressure.Value * ratios.PressureRatio;
				}
				else if (pressure != null) // max pressure
				{
					if (new DoubleRelativeTolerance(1e-5).AreSame(
						(double)pressure.Value, (double)BasePressure.Value))
					{
						MachNumber = new MachNumber(1);
						CompressionRatio = new CompressionRatio(1);
						Temperature = BaseTemperature.Value;
						Pressure = pressure.Value;
						return;
					}

					var mach = PolytropicGasRatios.CalcMachNumber(BasePressure.Value, pressure.Value, refGamma);
					ratios = PolytropicGasRatios.CalcShockWaveRatios(mach, refGamma);
					vector.Pressure = (double)pressure.Value;
					vector.MachNumber = (double)mach;
					vector.CompressionRatio = ratios.DensityRatio;
					vector.Temperature = (double)BaseTemperature.Value * ratios.TemperatureRatio;
				}

				// Configured after the guesses are set. The solved values then replace the Mach
				// number, compression ratio, temperature and pressure.
				solver.Function.Configure(this, temperature, pressure);

				object unused = null;
				solver.Solve(vector, ref unused);

				MachNumber = new MachNumber(vector.MachNumber);
				CompressionRatio = new CompressionRatio(vector.CompressionRatio);
				Temperature = new Temperature(vector.Temperature)
					.Convert(Component.TemperatureUnits);
				Pressure = new Pressure(vector.Pressure)
					.Convert(Component.PressureUnits);
			}
		}

		#endregion
	}
}
