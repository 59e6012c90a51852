/*
 * Turns one mixture component's declared left-hand/right-hand entries into a ready-to-run recipe,
 * then fills a MixProjection with that component's composition, temperature and pressure. The
 * constructor reads every composition entry and scalar setting into descriptors, validates them,
 * and picks one composition handler and one temperature/pressure handler. Those two choices are
 * fixed for the object's lifetime. FixRelations must run before Fill, because only FixRelations
 * assigns ComponentIndex and the sub-component and species lists. Fill then runs the composition
 * handler and the T/P handler in that order against the same projection.
 */
using System;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Linq;

namespace Nature.Toolkit.GMix
{
	[DebuggerDisplay("{ComponentName}, Index: {ComponentIndex}, FractionsCount: {FractionsCount}")]
	internal class ComponentInfo
	{
		/// <summary>
		/// The component name is lowercased so it matches the lowercased keys used for every
		/// Expression lookup. The initialization order matters: RunIntegrityCheck reads the
		/// fraction, equivalence-ratio and mixture-fraction descriptors, and both handler setups
		/// read descriptors, so these calls must all come after the Initialize calls.
		/// </summary>
		internal ComponentInfo(IComponent component, ExpressionInfo expression)
		{
			SourceContract = component;
			Expression = expression;
			ComponentName = component.ComponentName.ToLower();
			IsRoot = component.IsRoot;
			DisplayName = component.DisplayName;
			CompositionScale = component.ActualUnits.CompositionScale;
			IsMassBased = component.ActualUnits.IsMassBased;
			TemperatureUnits = component.ActualUnits.TemperatureUnits;
			PressureUnits = component.ActualUnits.PressureUnits;

			InitializeFractionDescriptors();
			InitializeEquivalenceRatioDescription();
			InitializeMixtureFractionDescriptor();
			InitializeTemperatureDescriptor();
			InitializePressureDescriptor();
			InitializeBaseTemperatureDescriptor();
			InitializeBasePressureDescriptor();
			InitializeCompressionRatioDescriptor();
			InitializeMachNumberDescriptor();
			RunIntegrityCheck();
			SetupConcentrationDeterminationHandler();
			SetupThermoStateDeterminationHandler();
		}


		/// <summary>
		/// BasicTpCalculator is the fallback, kept whenever neither temperature nor pressure is
		/// asked for, even if base values are present. An unknown T or P with no complete base
		/// state selects adiabatic mixing. For example, T = ? and P = 1 with no base entries gives
		/// that case. A complete base state with no Mach entry selects isentropic compression. A
		/// complete base state with a Mach entry selects the shock-wave calculator.
		/// </summary>
		private void SetupThermoStateDeterminationHandler()
		{
			m_tpHandler = BasicTpCalculator;

			bool hasVariableT = (m_temperatureDescriptor != null && m_temperatureDescriptor.IsQuestion) ||
				(m_pressureDescriptor != null && m_pressureDescriptor.IsQuestion);

			// A base state counts only when both base temperature and base pressure entries exist.
			// With only one of them, the case falls into the adiabatic-mixing branch.
			bool hasBaseT = hasVariableT && (m_baseTemperatureDescriptor != null && m_basePressureDescriptor != null);

			bool isShockWaveCase = (m_machNumberDescriptor != null);

			bool basicCase = hasVariableT && hasBaseT == false;
			if (basicCase)
			{
				m_tpHandler = AdiabaticMixingTpCalculator;
				return;
			}

			bool isentropic = hasBaseT && !isShockWaveCase;
			if (isentropic)
			{
				m_tpHandler = IsentropicCompressionTpCalculator;
				return;
			}

			bool shock = hasBaseT && isShockWaveCase;
			if (shock)
			{
				m_tpHandler = ShockWaveTpCalculator;
				return;
			}
		}


		/// <summary>
		/// When both an equivalence ratio and a mixture fraction entry are present, the equivalence
		/// ratio wins. RunIntegrityCheck has already rejected the case where both are defined.
		/// </summary>
		void SetupConcentrationDeterminationHandler()
		{
			var isFuOxCase = (m_equivalenceRatioDescriptor != null || m_mixtureFractionDescriptor != null);
			if (isFuOxCase == false)
			{
				m_calcCompositionHandler = BasicCompositionCalculator;
				return;
			}

			if (m_equivalenceRatioDescriptor != null)
			{
				m_calcCompositionHandler = EquivalenceRatioCompositionCalculator;
				return;
			}

			if (m_mixtureFractionDescriptor != null)
			{
				m_calcCompositionHandler = MixtureFractionCompositionCalculator;
				return;
			}

			throw new ArgumentException();
		}


		/// <summary>
		/// A fuel/oxidizer mixture needs exactly two composition entries, and both must be
		/// implicit, meaning neither a value nor a parameter. The two-entry layout is what the
		/// equivalence-ratio and mixture-fraction calculators index into. Any other mixture may
		/// leave at most one entry implicit, because BasicCompositionCalculator can fill in only
		/// one remainder.
		/// </summary>
		void RunIntegrityCheck()
		{
			if (IsFuOxCase)
			{
				if (m_equivalenceRatioDescriptor != null &&
					m_mixtureFractionDescriptor != null &&
					m_equivalenceRatioDescriptor.IsDefined &&
					m_mixtureFractionDescriptor.IsDefined)
				{
					throw new MixBadConditionedCompositionException();
				}

				if (m_fractionDescriptors.Count() != 2 ||
					m_fractionDescriptors.Count(i => i.IsImplicit) != 2)
				{
					throw new MixBadConditionedCompositionException();
				}

				return;
			}

			if (m_fractionDescriptors.Count(i => i.IsImplicit) > 1)
			{
				throw new MixBadConditionedCompositionException();
			}
		}


		void InitializeBasePressureDescriptor()
		{
			m_basePressureDescriptor = CreateScalarDescriptor<ILhsPressureBase>();
		}


		void InitializeCompressionRatioDescriptor()
		{
			m_compressionRatioDescriptor = CreateScalarDescriptor<ILhsCompressionRatio>();
		}


		void InitializeMachNumberDescriptor()
		{
			m_machNumberDescriptor = CreateScalarDescriptor<ILhsMachNumber>();
		}


		void InitializeBaseTemperatureDescriptor()
		{
			m_baseTemperatureDescriptor = CreateScalarDescriptor<ILhsTemperatureBase>();
		}


		void InitializePressureDescriptor()
		{
			m_pressureDescriptor = CreateScalarDescriptor<ILhsPressure>();
		}


		void InitializeTemperatureDescriptor()
		{
			m_temperatureDescriptor = CreateScalarDescriptor<ILhsTemperature>();
		}


		/// <summary>
		/// A mixture fraction entry may be a value or a parameter but never a question, because the
		/// composition cannot be solved backwards from one.
		/// </summary>
		void InitializeMixtureFractionDescriptor()
		{
			m_mixtureFractionDescriptor = CreateScalarDescriptor<ILhsMixtureFraction>();
			if (m_mixtureFractionDescriptor != null && m_mixtureFractionDescriptor.IsQuestion)
			{
				throw new ArgumentException("mixture fraction must be defined");
			}
		}


		/// <summary>
		/// Same rule as for the mixture fraction: the equivalence ratio must be given, not asked
		/// for.
		/// </summary>
		void InitializeEquivalenceRatioDescription()
		{
			m_equivalenceRatioDescriptor = CreateScalarDescriptor<ILhsEquivalenceRatio>();
			if (m_equivalenceRatioDescriptor != null && m_equivalenceRatioDescriptor.IsQuestion)
			{
				throw new ArgumentException("eq ratio must be defined");
			}
		}


		/// <summary>
		/// Builds one descriptor per composition entry, in LhsSet order. Index points into the
		/// species table for species entries and into the component table otherwise. Any
		/// composition entry that is not a species is cast to ILhsComponent. A value entry becomes
		/// ExplicitValue, a parameter entry becomes ParameterIndex, and anything else leaves the
		/// descriptor implicit.
		/// </summary>
		void InitializeFractionDescriptors()
		{
			var lhsSet = SourceContract.LhsSet.OfType<ILhsCompositionBase>().ToList();

			m_fractionDescriptors = new FractionDescriptor[lhsSet.Count];
			for (int i = 0; i < m_fractionDescriptors.Length; i++)
			{
				var lhs = lhsSet[i];
				var rhs = SourceContract[lhs];
				var dtr = new FractionDescriptor();

				if (lhs is ILhsSpecies)
				{
					var species = (ILhsSpecies)lhs;
					dtr.IsSpecies = true;
					dtr.Index = Expression.SpeciesIndex(species.SpeciesId.ToLower());
				}
				else
				{
					var component = (ILhsComponent)lhs;
					dtr.IsSpecies = false;
					dtr.Index = Expression.ComponentIndex(component.ComponentName.ToLower());
				}

				if (rhs is IRhsValue)
				{
					var value = ((IRhsValue)rhs).Value;
					dtr.ExplicitValue = value;
					// Each explicit fraction must lie in [0, CompositionScale] when a scale is
					// set, and must be non-negative in every case.
					if (value < 0)
					{
						throw new MixCompositionScaleViolationException();
					}
					if (CompositionScale != null)
					{
						if (value > CompositionScale.Value)
						{
							throw new MixCompositionScaleViolationException();
						}
					}
				}
				else if(rhs is IRhsEnumerable 	)
				{
					var rhsParam = (IRhsEnumerable)rhs;
					dtr.ParameterIndex = Expression.ParameterIndex(rhsParam.ParameterName.ToLower());
				}
				m_fractionDescriptors[i] = dtr;
			}

			// With a scale of 100, the explicit values 60 and 40 pass because they sum to 100
			// within 1e-8. The values 60 and 39 fail.
			if (CompositionScale != null)
			{
				if (m_fractionDescriptors.All(i => i.ExplicitValue != null))
				{
					var sum = m_fractionDescriptors.Select(i => i.ExplicitValue.Value).Sum();
					var tol = new DoubleAbsoluteTolerance(1e-8);
					if (!tol.AreSame(sum, CompositionScale.Value))
					{
						throw new MixBadConditionedCompositionException();
					}
				}
				// With one implicit entry and no parameterized ones, the remainder is known now.
				// For example, scale 100 with explicit values 70 and 40 would leave -10, so the
				// mixture is rejected here instead of during Fill.
				int implicitsCount = m_fractionDescriptors.Count(i => i.IsImplicit);
				if (implicitsCount == 1)
				{
					if (m_fractionDescriptors.Count(i => i.ParameterIndex != null) == 0)
					{
						double exValuesSum = m_fractionDescriptors
							.Where(i => i.ExplicitValue != null)
							.Sum(i => i.ExplicitValue.Value);

						if (exValuesSum > CompositionScale.Value)
						{
							throw new MixBadConditionedCompositionException();
						}
					}
				}
			}
		}


		/// <summary>
		/// Finds the single entry of type TLhs. It returns null when the entry is absent, and
		/// LINQ's SingleOrDefault throws if there are two such entries. A question on the
		/// right-hand side yields a descriptor with neither value nor parameter, so IsQuestion is
		/// true. Any right-hand type other than question, value or parameter is rejected.
		/// </summary>
		private ScalarDescriptor CreateScalarDescriptor<TLhs>()
			where TLhs : ILhs
		{
			var rhs = SourceContract.LhsSet.OfType<TLhs>().Select(lhs => SourceContract[lhs]).SingleOrDefault();
			if (rhs == null)
			{
				return null;
			}

			var dtr = new ScalarDescriptor();
			if ((rhs is IRhsQuestion) == false)
			{
				if (rhs is IRhsValue)
				{
					dtr.ExplicitValue = ((IRhsValue)rhs).Value;
				}
				else if (rhs is IRhsEnumerable)
				{
					var rhsParam = (IRhsEnumerable)rhs;
					dtr.ParameterIndex = Expression.ParameterIndex(rhsParam.ParameterName.ToLower());
				}
				else
				{
					throw new NotSupportedException();
				}
			}

			return dtr;
		}

		
		/// <summary>
		/// Index refers to SpeciesIDs/SpeciesCompositions when IsSpecies is true, and to the
		/// Expression component table otherwise. At most one of ExplicitValue and ParameterIndex is
		/// set. When neither is set, the entry is implicit and its value is derived later.
		/// </summary>
		private struct FractionDescriptor
		{	
			internal int Index { get; set; }
			internal bool IsSpecies { get; set; }
			internal bool IsComponent { get { return IsSpecies == false; } }
			internal double? ExplicitValue { get; set; }
			internal int? ParameterIndex { get; set; }
			internal bool IsImplicit { get { return ExplicitValue == null && ParameterIndex == null; } }

			public override string ToString()
			{
				return string.Format("{0}, {1}, Index: {2}",
					IsSpecies ? "Species" : "Component",
					ExplicitValue != null ? ExplicitValue.ToString() : (ParameterIndex != null ? "Parameterized" : "[?]"),
					Index);
			}
		}


		/// <summary>
		/// A scalar setting has three states: a fixed value, a parameter looked up per projection,
		/// or a question. The field holding it is null when the setting is not mentioned at all.
		/// </summary>
		private class ScalarDescriptor
		{
			internal int? ParameterIndex { get; set; }
			internal double? ExplicitValue { get; set; }

			internal bool IsDefined
			{
				get { return ExplicitValue != null || ParameterIndex != null; }
			}

			internal bool IsQuestion
			{
				get { return IsDefined == false; }
			}
		}


		#region Backing Members
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		FractionDescriptor[] m_fractionDescriptors;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_equivalenceRatioDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_mixtureFractionDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_temperatureDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_pressureDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_baseTemperatureDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_basePressureDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_compressionRatioDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.RootHidden)]
		ScalarDescriptor m_machNumberDescriptor;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		ComponentInfo[] m_subComponents;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		string[] m_speciesNames;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		FillProjectionHandler m_calcCompositionHandler;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		FillProjectionHandler m_tpHandler;
		#endregion

		internal IComponent SourceContract { get; private set; }
		internal ExpressionInfo Expression { get; private set; }
		/// <summary>
		/// Stays 0 until FixRelations resolves it, so every handler's
		/// CompositionObjects[ComponentIndex] lookup depends on FixRelations having run.
		/// </summary>
		internal int ComponentIndex { get; private set; }
		internal string ComponentName { get; private set; }
		internal string DisplayName { get; private set; }
		internal int FractionsCount { get { return m_fractionDescriptors.Length; } }

		internal bool IsRoot { get; private set; }
		internal bool IsMassBased { get; private set; }
		/// <summary>
		/// Null means the entries have no fixed total. Implicit entries then have no remainder to
		/// take.
		/// </summary>
		internal double? CompositionScale { get; private set; }
		internal ReadOnlyArray<ComponentInfo> SubComponents { get { return m_subComponents; } }
		internal ReadOnlyArray<string> PureSpecies { get { return m_speciesNames; } }
		internal TemperatureUnits TemperatureUnits { get; private set; }
		internal PressureUnits PressureUnits { get; private set; }
		/// <summary>
		/// Because the initializers reject question-valued equivalence ratio and mixture fraction
		/// entries, this amounts to one of those entries being present.
		/// </summary>
		internal bool IsFuOxCase
		{
			get
			{
				return
					(m_equivalenceRatioDescriptor != null && m_equivalenceRatioDescriptor.IsDefined) ||
					(m_mixtureFractionDescriptor != null && m_mixtureFractionDescriptor.IsDefined);
			}
		}

		/// <summary>
		/// Resolves this component's own index and materializes its children. Component entries map
		/// to Expression.Components and species entries map to Expression.SpeciesIDs, each keeping
		/// the relative order of the composition entries.
		/// </summary>
		internal void FixRelations()
		{
			ComponentIndex = Expression.ComponentIndex(ComponentName);

			m_subComponents = (from dtr in m_fractionDescriptors
							   where dtr.IsComponent
							   select Expression.Components[dtr.Index])
				.ToArray();

			m_speciesNames = (from dtr in m_fractionDescriptors
							  where dtr.IsSpecies
							  select Expression.SpeciesIDs[dtr.Index])
							   .ToArray();
		}

		/// <summary>
		/// The composition runs before temperature and pressure. The T/P handlers then work on
		/// CompositionObjects[ComponentIndex], and several of them use that object's composition
		/// for adiabatic mixing or compression.
		/// </summary>
		internal void Fill(MixProjection projection)
		{
			m_calcCompositionHandler(projection);
			m_tpHandler(projection);
		}


		/// <summary>
		/// Each value comes from its descriptor, or from the setup defaults when the descriptor is
		/// absent.
		/// </summary>
		void BasicTpCalculator(MixProjection projection)
		{
			var obj = projection.CompositionObjects[ComponentIndex];
			obj.Temperature = DetermineTemperature(projection);
			obj.Pressure = DeterminePressure(projection);
		}


		/// <summary>
		/// This calculator accepts only an unknown temperature, with the pressure known or absent,
		/// and no base entries. The temperature then comes from ApplyAdiabaticMixing at the
		/// determined pressure.
		/// </summary>
		void AdiabaticMixingTpCalculator(MixProjection projection)
		{
			if ((m_pressureDescriptor != null && m_pressureDescriptor.IsDefined == false) || 
				m_temperatureDescriptor.IsQuestion == false ||
				m_baseTemperatureDescriptor != null || m_basePressureDescriptor != null)
			{
				throw new InvalidOperationException();
			}
			var obj = projection.CompositionObjects[ComponentIndex];
			var P = DeterminePressure(projection);
			obj.ApplyAdiabaticMixing(P);
		}


		void ShockWaveTpCalculator(MixProjection projection)
		{
			var comp = projection.CompositionObjects[ComponentIndex];
			comp.BasePressure = DetermineBasePressure(projection);
			// If the base temperature is unknown, it is taken as the adiabatic-mixing temperature
			// at the base pressure.
			if (m_baseTemperatureDescriptor.IsDefined)
			{
				comp.BaseTemperature = DetermineBaseTemperature(projection);
			}
			else
			{
				comp.ApplyAdiabaticMixing(comp.BasePressure.Value);
				comp.BaseTemperature = comp.Temperature;
			}

			// A defined compression ratio takes precedence, and the Mach number is used only when
			// no ratio is defined. Any temperature or pressure that is defined is passed on as a
			// prescribed target; otherwise null is passed.
			if (m_compressionRatioDescriptor != null && m_compressionRatioDescriptor.IsDefined)
			{
				comp.CompressionRatio = DetermineCompressionRatio(projection);
			}
			else if (m_machNumberDescriptor != null && m_machNumberDescriptor.IsDefined)
			{
				comp.MachNumber = DetermineMachNumber(projection);
			}

			Temperature? prescribedT = null;
			Pressure? prescribedP = null;
			if (m_temperatureDescriptor != null && m_temperatureDescriptor.IsDefined)
			{
				prescribedT = DetermineTemperature(projection);
			}
			if (m_pressureDescriptor != null && m_pressureDescriptor.IsDefined)
			{
				prescribedP = DeterminePressure(projection);
			}
				
			comp.ApplyShockWaveCompression(prescribedT, prescribedP);
		}


		/// <summary>
		/// Requires all four of T, P, base T and base P entries. With a defined compression ratio,
		/// both T and P must be questions. Without a ratio entry, exactly one of T and P must be
		/// defined, so the other can be solved. The base state is set the same way as in the
		/// shock-wave case.
		/// </summary>
		void IsentropicCompressionTpCalculator(MixProjection projection)
		{
			if (m_pressureDescriptor == null ||
				m_temperatureDescriptor == null ||
				m_basePressureDescriptor == null ||
				m_baseTemperatureDescriptor == null)
			{
				throw new InvalidOperationException();
			}

			if (m_compressionRatioDescriptor != null && m_compressionRatioDescriptor.IsDefined)
			{
				if (m_temperatureDescriptor.IsQuestion == false || m_pressureDescriptor.IsQuestion == false)
				{
					throw new InvalidOperationException();
				}
			}
			else
			{
				if (m_compressionRatioDescriptor == null &&
					m_temperatureDescriptor.IsDefined == m_pressureDescriptor.IsDefined)
				{
					throw new InvalidOperationException();
				}
			}

			var comp = projection.CompositionObjects[ComponentIndex];
			comp.BasePressure = DetermineBasePressure(projection);
			if (m_baseTemperatureDescriptor.IsDefined)
			{
				comp.BaseTemperature = DetermineBaseTemperature(projection);
			}
			else
			{
				comp.ApplyAdiabaticMixing(comp.BasePressure.Value);
				comp.BaseTemperature = comp.Temperature;
			}


			// Exactly one branch applies. Known P gives the compression to that pressure, known T
			// gives the compression to that temperature, and otherwise the compression ratio is
			// used.
			if (m_temperatureDescriptor.IsQuestion && m_pressureDescriptor.IsDefined)
			{
				var P = DeterminePressure(projection);
				comp.ApplyIsentropicCompression(P);
				return;
			}
			if (m_pressureDescriptor.IsQuestion && m_temperatureDescriptor.IsDefined)
			{
				var T = DetermineTemperature(projection);
				comp.ApplyIsentropicCompression(T);
				return;
			}
			if (m_pressureDescriptor.IsQuestion && m_temperatureDescriptor.IsQuestion && m_compressionRatioDescriptor.IsDefined)
			{
				var r = DetermineCompressionRatio(projection);
				comp.ApplyIsentropicCompression(r);
				return;
			}
		}


		CompressionRatio DetermineCompressionRatio(MixProjection projection)
		{
			var ratio = GetValue(m_compressionRatioDescriptor, projection);
			if (ratio != null) return new CompressionRatio(ratio.Value);
			throw new InvalidOperationException();
		}
		
		
		MachNumber DetermineMachNumber(MixProjection projection)
		{
			var mach = GetValue(m_machNumberDescriptor, projection);
			if (mach != null) return new MachNumber(mach.Value);
			throw new InvalidOperationException();
		}

		
		/// <summary>
		/// The setup default is used only when the temperature entry is absent. A question-valued
		/// entry makes GetValue throw first. The units come from the component's ActualUnits.
		/// </summary>
		Temperature DetermineTemperature(MixProjection projection)
		{
			var value = GetValue(m_temperatureDescriptor, projection);
			if (value != null) return new Temperature(value.Value, TemperatureUnits);
			if (Expression.SetupInfo.DefaultTemperature != null) return Expression.SetupInfo.DefaultTemperature.Value;
			throw new InvalidOperationException();
		}


		/// <summary>
		/// Pressure follows the same rules as DetermineTemperature: the default applies only when
		/// the entry is absent.
		/// </summary>
		Pressure DeterminePressure(MixProjection projection)
		{
			var value = GetValue(m_pressureDescriptor, projection);
			if (value != null) return new Pressure(value.Value, PressureUnits);
			if (Expression.SetupInfo.DefaultPressure != null) return Expression.SetupInfo.DefaultPressure.Value;
			throw new InvalidOperationException();
		}


		/// <summary>
		/// Base values have no default; an absent entry is an error.
		/// </summary>
		Temperature DetermineBaseTemperature(MixProjection projection)
		{
			var value = GetValue(m_baseTemperatureDescriptor, projection);
			if (value != null) return new Temperature(value.Value, TemperatureUnits);
			throw new InvalidOperationException();
		}


		Pressure DetermineBasePressure(MixProjection projection)
		{
			var value = GetValue(m_basePressureDescriptor, projection);
			if (value != null) return new Pressure(value.Value, PressureUnits);
			throw new InvalidOperationException();
		}


		/// <summary>
		/// Returns null only for an absent descriptor. An explicit value wins over a parameter, and
		/// a question-valued descriptor throws.
		/// </summary>
		double? GetValue(ScalarDescriptor descriptor, MixProjection projection)
		{
			if (descriptor == null)
			{
				return null;
			}
			if (descriptor.ExplicitValue != null)
			{
				return descriptor.ExplicitValue;
			}
			if (descriptor.ParameterIndex != null)
			{
				double P = projection.GetParameterValue(descriptor.ParameterIndex.Value);
				return P;
			}
			throw new InvalidOperationException();
		}


		/// <summary>
		/// Builds weights from explicit values and per-projection parameters, and the single
		/// implicit entry takes the remainder of CompositionScale. Example: scale 100 with explicit
		/// 30 and parameter 20 gives implicit 50 and sum 100. Dividing by the sum then yields 0.3,
		/// 0.2 and 0.5.
		/// </summary>
		void BasicCompositionCalculator(MixProjection projection)
		{
			var wk = new double[FractionsCount];
			var sp = new CompositionObject[FractionsCount];
			int? implIndex = null;
			double sum = 0;
			for (int i = 0; i < m_fractionDescriptors.Length; i++)
			{
				var dtr = m_fractionDescriptors[i];
				sp[i] = (dtr.IsSpecies) ? Expression.SpeciesCompositions[dtr.Index] : projection.CompositionObjects[dtr.Index];

				if (dtr.ExplicitValue != null)
				{
					var v = dtr.ExplicitValue.Value;
					wk[i] = v;
					sum += v;
					continue;
				}

				if (dtr.ParameterIndex != null)
				{
					var v = projection.GetParameterValue(dtr.ParameterIndex.Value);
					wk[i] = v;
					sum += v;
					continue;
				}

				// RunIntegrityCheck guarantees at most one entry reaches this point.
				implIndex = i;
			}


			if (implIndex != null)
			{
				// An implicit entry requires CompositionScale; a null scale throws when .Value is
				// read. Parameter values can push the remainder below zero, which is checked here
				// at fill time.
				wk[implIndex.Value] = CompositionScale.Value - sum;
				if (wk[implIndex.Value] < 0)
				{
					throw new MixCompositionScaleViolationException();
				}
				sum = CompositionScale.Value;
			}

			// Without an implicit entry, the weights are normalized by their own sum. For example,
			// 2 and 3 become 0.4 and 0.6.
			if (sum != 1)
			{
				for (int i = 0; i < FractionsCount; i++)
				{
					wk[i] /= sum;
				}
			}

			var composition = new CompositionObject(this);
			composition.SetFractions(sp);

			// Each entry adds its own species distribution, scaled by its weight, into a
			// full-length species array. The result is stored as mass fractions or mole fractions
			// according to the component's units.
			if (IsMassBased)
			{
				var ids = Expression.SpeciesIDs;
				var Y = new double[ids.Length];

				for (int i = 0; i < FractionsCount; i++)
				{
					var frac_i = wk[i];
					sp[i].AddToY(Y, frac_i);
				}
				composition.Y = Y;
				composition.SetFractionsY(wk);
			}
			else
			{
				var _x = new double[Expression.SpeciesIDs.Length];
				for (int i = 0; i < FractionsCount; i++)
				{
					var frac_i = wk[i];
					sp[i].AddToX(_x, frac_i);
				}
				composition.X = _x;
				composition.SetFractionsX(wk);
			}

			projection.Add(composition);
		}


		/// <summary>
		/// Expects exactly the two implicit entries enforced by RunIntegrityCheck. It orders them
		/// as fuel and oxidizer by their CHO formulas, accepting either declared order and
		/// rejecting any other pairing. The fuel mole fraction follows from the two oxygen balances
		/// and phi. The mixture is built on a mole basis, and the mixture fraction is read back
		/// from the fuel entry's mass-based YComp.
		/// </summary>
		void EquivalenceRatioCompositionCalculator(MixProjection projection)
		{
			var rhs = m_equivalenceRatioDescriptor;
			var wk = new double[2];
			var sp = new CompositionObject[2];
			int fuelIndex = 0;
			int airIndex = 1;

			for (int i = 0; i < m_fractionDescriptors.Length; i++)
			{
				var dtr = m_fractionDescriptors[i];
				sp[i] = (dtr.IsSpecies) ? Expression.SpeciesCompositions[dtr.Index] : projection.CompositionObjects[dtr.Index];
				if (dtr.IsImplicit == false)
				{
					throw new InvalidOperationException();
				}
			}
			if (sp[0].CHOFormula.IsFuel == false || sp[1].CHOFormula.IsOxidizer == false)
			{
				if (sp[0].CHOFormula.IsOxidizer && sp[1].CHOFormula.IsFuel)
				{
					fuelIndex = 1;
					airIndex = 0;
				}
				else
				{
					throw new InvalidOperationException();
				}
			}

			var phi = new EquivalenceRatio(rhs.ExplicitValue != null ? rhs.ExplicitValue.Value : projection.GetParameterValue(rhs.ParameterIndex.Value));
			if (phi.IsValid == false)
			{
				throw new ArgumentOutOfRangeException();
			}
			var xf = CHOFormula.CalcFuelMoleFraction(sp[fuelIndex].CHOFormula.OxygenBalance, sp[airIndex].CHOFormula.OxygenBalance, phi);
			wk[fuelIndex] = xf;
			wk[airIndex] = 1 - xf;

			// Despite its name, this array holds mole fractions; it is filled with AddToX and
			// assigned to X.
			var Y = new double[Expression.Nsp];
			sp[fuelIndex].AddToX(Y, xf);
			sp[airIndex].AddToX(Y, 1 - xf);

			var composition = new CompositionObject(this);
			composition.SetFractions(sp);
			composition.X = Y;
			composition.SetFractionsX(wk);
			composition.EquivalenceRatio = phi;
			composition.MixtureFraction = new MixtureFraction(composition.YComp[fuelIndex]);

			projection.Add(composition);
		}


		/// <summary>
		/// Mirrors the equivalence-ratio case on a mass basis. The mixture fraction xi is the
		/// fuel's mass share, for example xi = 0.05 gives weights 0.05 and 0.95. The equivalence
		/// ratio is then derived from the fuel's mole-based share XComp.
		/// </summary>
		void MixtureFractionCompositionCalculator(MixProjection projection)
		{
			var rhs = m_mixtureFractionDescriptor;
			var wk = new double[2];
			var sp = new CompositionObject[2];
			int fuelIndex = 0;
			int airIndex = 1;

			for (int i = 0; i < m_fractionDescriptors.Length; i++)
			{
				var dtr = m_fractionDescriptors[i];
				sp[i] = (dtr.IsSpecies) ? Expression.SpeciesCompositions[dtr.Index] : projection.CompositionObjects[dtr.Index];
				if (dtr.IsImplicit == false)
				{
					throw new InvalidOperationException();
				}
			}
            if (sp[0].CHOFormula.IsFuel == false || sp[1].CHOFormula.IsOxidizer == false)
			{
				if (sp[0].CHOFormula.IsOxidizer && sp[1].CHOFormula.IsFuel)
				{
					fuelIndex = 1;
					airIndex = 0;
				}
				else
				{
					throw new InvalidOperationException();
				}
			}

            var xi = new MixtureFraction(rhs.ExplicitValue != null ? rhs.ExplicitValue.Value : projection.GetParameterValue(rhs.ParameterIndex.Value));
            
            wk[fuelIndex] = (double)xi;
            wk[airIndex] = 1 - (double)xi;

			var Y = new double[Expression.Nsp];
            sp[fuelIndex].AddToY(Y, (double)xi);
            sp[airIndex].AddToY(Y, 1 - (double)xi);

			var composition = new CompositionObject(this);
			composition.SetFractions(sp);
			composition.Y = Y;
			composition.SetFractionsY(wk);
			composition.MixtureFraction = xi;
			composition.EquivalenceRatio = new EquivalenceRatio(CHOFormula.CalcEquivalenceRatio(sp[fuelIndex].CHOFormula, sp[airIndex].CHOFormula, composition.XComp[fuelIndex]));

			projection.Add(composition);
		}


		/// <summary>
		/// The shared signature of the composition and temperature/pressure handlers that Fill
		/// invokes.
		/// </summary>
		delegate void FillProjectionHandler(MixProjection projection);
	}
}
