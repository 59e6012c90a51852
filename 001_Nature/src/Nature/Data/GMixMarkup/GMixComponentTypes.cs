/*
 * Parses GMix markup text into an object tree: an expression holds components, each component
 * holds items and an optional units block, and each item is one assignment of a number, a '?' or a
 * parameter to a species, a bracketed component or a known quantity. Each level matches its text
 * against its StructureRegex, reports problems to the listener and builds child objects from the
 * named capture groups. The same TextProgressArg is passed down, so children share the listener
 * and nest on its context stack. Components and expressions also expose themselves through the
 * Toolkit.GMix interfaces, with resolved IDs, units and left/right-hand sides computed lazily on
 * first access.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using Nature.Text;
using System.Text.RegularExpressions;
using Toolkit = Nature.Toolkit;
using TextExtensions = Nature.Text.Extensions;


namespace Nature.Data.GMixMarkup
{
	// main entities

	public class GMixComponent
		: GMixTextFragment, Toolkit.GMix.IComponent
	{
		public static readonly Regex ScopeRegex = new Regex("^(?:(?s).*)$", RegexOptions.Compiled);
		/// <summary>
		/// Matches an ID, bracketed or bare, then '{' and a run of entries up to an optional '}'.
		/// Each entry is a '[units]' block, an item that runs until the next '[' or the next 'name
		/// =' start, or a single stray character captured as a defect; '[air] { O2 = 0.21 N2 = 0.79
		/// }' yields id 'air' and one item each for O2 and N2.
		/// </summary>
		public static readonly Regex StructureRegex = new Regex("^(?:(?s)(?>\\s*)(?>[[](?>\\s*)(?<id>[^\\r\\n{}]*?)(?>\\s*)[]]|(?<id>[^\\s{}]*))(?>\\s*)(?<open>[{])(?>(?>\\s*)(?=\\S)(?>(?<units>[[](?>\\s*)\\b(?:units)\\b(?>\\s*)[]](?:(?>(?![[])(?!(?>\\s*)[^\\s=]+(?>\\s*)=)(?:(?>@param(?>eter)?(?>\\s*)\\[[^]{}]+\\])|[^{}]))+))|(?<item>[^={}]+(?:(?>(?![[])(?!(?>\\s*)[^\\s=]+(?>\\s*)=)(?:(?>@param(?>eter)?(?>\\s*)\\[[^]{}]+\\])|[^{}]))+))|(?<defect>[^\\s}]))(?>\\s*))*(?<close-open>[}])?(?>\\s*))$", RegexOptions.Compiled);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<GMixComponentItem> m_items = new List<GMixComponentItem>();
		/// <summary>
		/// Filled by ContractValues on first interface access and never rebuilt afterwards.
		/// </summary>
		private ContractValuesSet m_contractValuesSet;

		/// <summary>
		/// The public constructor starts a fresh TextProgressArg for the whole source; the internal
		/// ones reuse a parent's arg, so a component parsed inside an expression shares its
		/// listener and context stack.
		/// </summary>
		public GMixComponent(GMixTextSource source, ITextInfoEventListener listener)
			: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal GMixComponent(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal GMixComponent(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		public static GMixComponent Parse(string text)
		{
			var serializer = new TextSerializer();
			return serializer.Deserialize<GMixComponent>(text);
		}

		public string ComponentID { get; private set; }

		public GMixUnits Units { get; private set; }

		public IEnumerable<GMixComponentItem> Items
		{
			// Wraps the live list read-only, so callers can enumerate items but cannot add to
			// them.
			get { return new ReadOnlyCollection<GMixComponentItem>(m_items); }
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			// The name stays on the stack for the whole parse, child construction included, and
			// the finally block pops it even on early return or exception.
			arg.Stack.Push("GMixComponent");
			try
			{
				var match = TextExtensions.Match(StructureRegex, this);
				// On a mismatch the component stays empty, with no ID, units or items.
				if (!match.Success)
				{
					TextExtensions.Submit(listener, TextInfoType.Error, "Invalid format", this);
					return;
				}

				foreach (Capture defect in match.Groups["defect"].Captures)
				{
					TextExtensions.Submit(listener, TextInfoType.Error, "bla-bla-bla", Source, defect);
					TextExtensions.Submit(listener, TextInfoType.Warning, "Hello world!!!", Source, defect);
					TextExtensions.Submit(listener, TextInfoType.Information, "Hi there", Source, defect);
				}

				// Each item is parsed at once with the same arg, so item messages are reported
				// while 'GMixComponent' is on the stack.
				foreach (Capture item in match.Groups["item"].Captures)
					m_items.Add(new GMixComponentItem(arg, item));

				// The last capture wins, and every capture after the first reports 'Duplicate
				// entry' over the whole match.
				var ids = match.Groups["id"].Captures;
				for (int i = 0; i < ids.Count; i++)
				{
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
					ComponentID = arg.MapString(ids[i].Value);
				}

				// The pattern allows several '[units]' blocks; each is parsed, the last one is
				// kept, and every block after the first reports 'Duplicate entry'.
				var units = match.Groups["units"].Captures;
				for (int i = 0; i < units.Count; i++)
				{
					Units = new GMixUnits(arg, units[i]);
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
				}
			}
			finally
			{
				arg.Stack.Pop();
			}
		}

		/// <summary>
		/// Resolves the ID and units once. A blank ComponentID becomes '*' plus a new GUID, so an
		/// unnamed component is a root with a unique name. A leading '*' marks a root and is
		/// stripped, so '*fuel' gives ActualID 'fuel' and IsRoot true, while 'air' gives 'air' and
		/// false. Without a units block the defaults are scale 1.0, mole-based, atmospheres and
		/// kelvins.
		/// </summary>
		private ContractValuesSet ContractValues
		{
			get
			{
				if (m_contractValuesSet == null)
				{
					var idString = String.IsNullOrWhiteSpace(ComponentID) ? String.Format("*{0}", Guid.NewGuid()) : ComponentID.Trim();
					m_contractValuesSet = new ContractValuesSet
					{
						ActualID = Regex.Replace(idString, @"^\s*[*]\s*", String.Empty),
						IsRoot = idString.StartsWith("*"),
						ActualUnits = new Toolkit.GMix.UnitsSet
						{
							CompositionScale = 1.0,
							IsMassBased = false,
							PressureUnits = PressureUnits.Atmosphere,
							TemperatureUnits = TemperatureUnits.Kelvin,
						}
					};

					if (Units != null)
					{
						// A units block with no fraction type counts as Y100. X and Y give scale
						// 1.0 and any other type gives 100.0; Y and Y100 are mass-based, so Y100
						// yields scale 100.0 and mass-based, and X yields 1.0 and mole-based.
						// Pressure and temperature units are converted by enum member name, so
						// Enum.Parse throws ArgumentException if a name has no counterpart in the
						// toolkit enum.
						var fractionType = Units.FractionType ?? FractionType.Y100;
						m_contractValuesSet.ActualUnits = new Toolkit.GMix.UnitsSet
						{
							CompositionScale = fractionType == FractionType.X || fractionType == FractionType.Y ? 1.0 : 100.0,
							IsMassBased = fractionType == FractionType.Y || fractionType == FractionType.Y100,
							PressureUnits = Units.PressureUnits == null ? PressureUnits.Atmosphere : (PressureUnits)Enum.Parse(typeof(PressureUnits), Units.PressureUnits.ToString()),
							TemperatureUnits = Units.TemperatureUnits == null ? TemperatureUnits.Kelvin : (TemperatureUnits)Enum.Parse(typeof(TemperatureUnits), Units.TemperatureUnits.ToString()),
						};
					}
				}
				return m_contractValuesSet;
			}
		}
		private class ContractValuesSet
		{
			public string ActualID { get; set; }
			public bool IsRoot { get; set; }
			public Toolkit.GMix.UnitsSet ActualUnits { get; set; }
		}
		#region explicit Toolkit.GMix.IComponent Members

		Toolkit.GMix.UnitsSet Toolkit.GMix.IComponent.ActualUnits
		{
			get { return ContractValues.ActualUnits; }
		}

		string Toolkit.GMix.IComponent.ComponentName
		{
			get { return ContractValues.ActualID; }
		}

		string Toolkit.GMix.IComponent.DisplayName
		{
			get { return ContractValues.ActualID; }
		}

		bool Toolkit.GMix.IComponent.IsRoot
		{
			get { return ContractValues.IsRoot; }
		}

		/// <summary>
		/// Builds the Lhs-to-Rhs map from Items on first call and shares it with the indexer.
		/// ToDictionary throws ArgumentException if two items give equal Lhs keys, and Lhs throws
		/// NotSupportedException for an item with no species, component or known type.
		/// </summary>
		IEnumerable<Toolkit.GMix.ILhs> Nature.Toolkit.GMix.IComponent.LhsSet
		{
			get
			{
				if (m_equations == null)
					m_equations= Items.ToDictionary(i => i.Lhs, i => i.Rhs);
				return m_equations.Keys;
			}
		}

		/// <summary>
		/// Uses the same lazily built map; an lhs absent from it makes the dictionary throw
		/// KeyNotFoundException.
		/// </summary>
		Toolkit.GMix.IRhs Nature.Toolkit.GMix.IComponent.this[Toolkit.GMix.ILhs lhs]
		{
			get { return (m_equations ?? (m_equations = Items.ToDictionary(i => i.Lhs, i => i.Rhs)))[lhs]; }
		}

		#endregion
		private Dictionary<Nature.Toolkit.GMix.ILhs, Toolkit.GMix.IRhs> m_equations;
	}
	
	
	public class GMixComponentItem
		: GMixTextFragment
	{
		public static readonly Regex ScopeRegex = new Regex("^(?:(?s).*)$", RegexOptions.Compiled);
		public static readonly Regex StructureRegex = new Regex("^(?:(?s)(?>\\s*)(?=\\S)(?:(?:[\\[](?>\\s*)(?>(?<knowntype>\\b(?:(?>(?:base\\s*)?(?:pressure|press?|p))|(?>(?:base\\s*)?(?:temp(?>erature)?|t))|(?>comp(?>res(?>sion)?)?\\s+ratio|cr)|(?>mach(?>\\s*num(?>ber)?)?)|(?>eq(?>uivalence)?\\s*ratio|er)|(?>mix(?>ture)?\\s*frac(>?tion)?|mf|z))\\b)|(?<component>[^\\[\\]\\s]+(?>\\s+[^\\[\\]\\s]+)*))(?>\\s*)[\\]])|(?<species>[^\\s\\[\\]]+))(?>\\s*)=(?>\\s*)(?>(?<null>[?])|(?>(?>@param(?:eter)?)(?<param>[^)]+[)]?))|(?<value>\\S+))(?>\\s*))$", RegexOptions.Compiled);

		private readonly List<double> m_valuesQueue = new List<double>();
		private Toolkit.GMix.ILhs m_lhs;
		private Toolkit.GMix.IRhs m_rhs;

		public GMixComponentItem(GMixTextSource source, ITextInfoEventListener listener)
			: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal GMixComponentItem(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal GMixComponentItem(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		public static GMixComponentItem Parse(string text)
		{
			var serializer = new TextSerializer();
			return serializer.Deserialize<GMixComponentItem>(text);
		}

		public string ComponentID { get; private set; }

		public string SpeciesID { get; private set; }

		public double? Value { get; private set; }

		public bool IsStepRelative { get; private set; }

		public KnownItemType? LhsKnownType { get; private set; }

		public GMixParameter Parameter { get; private set; }

		public IEnumerable<double> ValuesQueue
		{
			get { return new ReadOnlyCollection<double>(m_valuesQueue); }
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			// Pushed for the whole parse and popped in the finally block even on early return.
			arg.Stack.Push("GMixComponentItem");
			try
			{
				var match = TextExtensions.Match(StructureRegex, this);
				if (!match.Success)
				{
					TextExtensions.Submit(listener, TextInfoType.Error, "Invalid format", this);
					return;
				}

				foreach (Capture arrayItem in match.Groups["arrayitem"].Captures)
				{
					double number;
					if (double.TryParse(arrayItem.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
						m_valuesQueue.Add(number);
					else
						TextExtensions.Submit(listener, TextInfoType.Error, "Expected real number", Source, arrayItem);
				}

				if (match.Groups["knowntype"].Success)
					LhsKnownType = new GMixKnownItemType(arg, match.Groups["knowntype"]).KnownItemType;

				if (match.Groups["percents"].Success && Regex.IsMatch(match.Groups["percents"].Value, "^(?:%)$"))
					IsStepRelative = true;

				// Component and species are exclusive alternatives in the pattern, so at most one
				// of ComponentID and SpeciesID is set, and a knowntype match sets neither.
				var components = match.Groups["component"].Captures;
				for (int i = 0; i < components.Count; i++)
				{
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
					ComponentID = arg.MapString(components[i].Value);
				}

				var species = match.Groups["species"].Captures;
				for (int i = 0; i < species.Count; i++)
				{
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
					SpeciesID = arg.MapString(species[i].Value);
				}

				// The token is parsed with invariant culture, so '0.21' reads the same under any
				// locale. A token that fails, such as 'abc', reports 'Expected real number' and
				// leaves Value null, as '?' does.
				var values = match.Groups["value"].Captures;
				for (int i = 0; i < values.Count; i++)
				{
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
					double number;
					if (double.TryParse(values[i].Value, NumberStyles.Any, CultureInfo.InvariantCulture, out number))
						Value = number;
					else
						TextExtensions.Submit(listener, TextInfoType.Error, "Expected real number", Source, match.Groups["value"]);
				}

				// The captured argument becomes a GMixParameter, which Rhs then prefers over
				// Value.
				var parameters = match.Groups["param"].Captures;
				for (int i = 0; i < parameters.Count; i++)
				{
					Parameter = new GMixParameter(arg, parameters[i]);
					if (i > 0)
						TextExtensions.Submit(listener, TextInfoType.Error, "Duplicate entry", Source, match);
				}
			}
			finally
			{
				arg.Stack.Pop();
			}
		}

		#region Lhs and Rhs

		/// <summary>
		/// A parameter takes precedence; otherwise the result wraps Value, which may be null.
		/// </summary>
		public Toolkit.GMix.IRhs Rhs
		{
			get
			{
				if (Parameter!=null)
					return m_rhs=Parameter;

				return m_rhs=Toolkit.GMix.Generic.Rhs.Value(Value);
			}
		}
		/// <summary>
		/// Cached after the first success. Species is checked before component and known type; an
		/// item with none of them, such as one whose text failed to match, throws
		/// NotSupportedException.
		/// </summary>
		public Toolkit.GMix.ILhs Lhs
		{
			get
			{
				if (m_lhs!=null)
					return m_lhs;
				if (SpeciesID!=null)
					return m_lhs=new Toolkit.GMix.Generic.LhsSpecies(SpeciesID);
				if (ComponentID!=null)
					return m_lhs=new Toolkit.GMix.Generic.LhsComponent(ComponentID);
				if (LhsKnownType!=null)
					switch (LhsKnownType.Value)
					{
						case KnownItemType.Temperature:
							return m_lhs=new Toolkit.GMix.Generic.LhsTemperature();
						case KnownItemType.Pressure:
							return m_lhs=new Toolkit.GMix.Generic.LhsPressure();
						case KnownItemType.BaseTemperature:
							return m_lhs=new Toolkit.GMix.Generic.LhsTemperatureBase();
						case KnownItemType.BasePressure:
							return m_lhs=new Toolkit.GMix.Generic.LhsPressureBase();
						case KnownItemType.CompressionRatio:
							return m_lhs=new Toolkit.GMix.Generic.LhsCompressionRatio();
						case KnownItemType.MachNumber:
							return m_lhs=new Toolkit.GMix.Generic.LhsMachNumber();
						case KnownItemType.EquivalenceRatio:
							return m_lhs=new Toolkit.GMix.Generic.LhsEquivalenceRatio();
						case KnownItemType.MixtureFraction:
							return m_lhs=new Toolkit.GMix.Generic.LhsMixtureFraction();
						default:
							throw new NotSupportedException(LhsKnownType.Value.ToString());
					}

				throw new NotSupportedException();
			}
		}
		#endregion
	}
	
	public class GMixExpression
		: GMixTextFragment, Toolkit.GMix.IExpression
	{
		public static readonly Regex ScopeRegex = new Regex("^(?:(?s).*)$", RegexOptions.Compiled);
		/// <summary>
		/// Splits the text into components, each an ID, bracketed or bare, followed by '{' and
		/// everything lazily up to the first '}' or the end, so braces cannot nest. Any other
		/// non-space run is a defect: '[air]{O2=0.21} x' gives one component and the defect 'x'.
		/// </summary>
		public static readonly Regex StructureRegex = new Regex("^(?:(?s)(?>\\s*)(?>(?>\\s*)(?>(?<component>(?>[[][^\\r\\n\\]]*[]]|[^{}\\s]+)(?>\\s*)[{].*?(?>[}]|$))|(?<defect>\\S+)))+(?>\\s*))$", RegexOptions.Compiled);

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private readonly List<GMixComponent> m_components = new List<GMixComponent>();

		public GMixExpression(GMixTextSource source, ITextInfoEventListener listener)
			: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal GMixExpression(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal GMixExpression(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		public static GMixExpression Parse(string text)
		{
			var serializer = new TextSerializer();
			return serializer.Deserialize<GMixExpression>(text);
		}

		public IEnumerable<GMixComponent> Components
		{
			get { return new ReadOnlyCollection<GMixComponent>(m_components); }
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("GMixExpression");
			try
			{
				var match = TextExtensions.Match(StructureRegex, this);
				if (!match.Success)
				{
					TextExtensions.Submit(listener, TextInfoType.Error, "Invalid format", this);
					return;
				}

				foreach (Capture defect in match.Groups["defect"].Captures)
					TextExtensions.Submit(listener, TextInfoType.Error, "Invalid GMix expression", Source, defect);

				// Each component is parsed from its own capture with the shared arg, reporting its
				// errors while 'GMixExpression' is on the stack.
				foreach (Capture component in match.Groups["component"].Captures)
					m_components.Add(new GMixComponent(arg, component));
			}
			finally
			{
				arg.Stack.Pop();
			}
		}

		#region explicit Toolkit.GMix.IExpression Members

		/// <summary>
		/// Re-reads the list on every enumeration, yielding each GMixComponent as an IComponent.
		/// </summary>
		IEnumerable<Toolkit.GMix.IComponent> Toolkit.GMix.IExpression.Components
		{
			get
			{
				foreach (var component in Components)
					yield return component;
				yield break;
			}
		}

		#endregion
	}

	// aux stuff

	public class GMixExpressionAdapter
		: Toolkit.GMix.ExpressionAdapter
	{
		public GMixExpressionAdapter(string expressionString, IEnumerable entitiesHeap)
			: base(expressionString, entitiesHeap)
		{
		}

		/// <summary>
		/// Supplies the base adapter's lazy parse step by building a GMixExpression from the
		/// string.
		/// </summary>
		protected override Toolkit.GMix.IExpression Parse(string expressionString)
		{
			return GMixExpression.Parse(expressionString);
		}
	}

}
