/*
 * Parses a thermo section: the keyword line with its options, an optional line of three default
 * temperatures, thermo entries, an optional END and any stray text. Initialize first reports the
 * stray spans. It then builds a CkThermoForm per entry, turns option words into ThermoSetOptions
 * values and parses the default temperatures. Only when all three temperatures parse does it fill
 * in each entry's missing Tmin, Tmid and Tmax, which requires the entries to be built first. The
 * properties expose the entries, the temperatures, the atom counts of all entries, and the entries
 * seen as IThermo7.
 */
#region code
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup {

	/// <summary>
	/// A Chemkin thermo set grammar.
	/// </summary>
	public class CkThermoSet : CkTextFragment {
		public static readonly Regex ScopeRegex = new Regex(
			@"^(?:(?s)\s*(?:\bther(?:mo)?\b).*?(?=$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b))))(?:\bend\b)?\s*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>
		/// Options are only the tokens on the keyword's own line, because [^\r\n\S] matches
		/// horizontal whitespace only. The default-temperature line must hold exactly three tokens,
		/// as in "300.0 1000.0 5000.0". An entry starts at a line holding some non-digit, non-space
		/// character. It stops before END, or before a line where a non-digit is followed 79
		/// characters later by a '1', since such a line starts the next entry.
		/// </summary>
		public static readonly Regex StructureRegex = new Regex(@"^(?:(?s)(?>\s*)" +
			@"(?>(?:\bther(?:mo)?\b)(?:[^\r\n\S]+(?<option>\S+))*)" +
			@"(?>(?:(?:(?:[^\S\n]*\n)*))*)" +
			@"(?>(?:(?<=[\n])(?=(?>[^\n\r\S]*\S+)(?>(?:[^\n\r\S]+\S+){2})[^\n\r\S]*\r?\n)(?>(?:[^\n\r\S]*(?<deftemp>\S+)){3}))?)" +
			@"(?>(?:(?:(?:[^\S\n]*\n)*))*)" +
			@"(?:(?:(?:(?:[^\S\n]*\n)*))*(?:" +
			@"(?<form>(?<=^|\n)(?=[^\r\n]*[^\s\d])(?:(?:(?=[^\r\n]*[^\s\d])[^\r\n]+)(?:(?:(?:(?:[^\S\n]*\n)*))*(?<=[\n])(?![^\r\n]*\D[^\r\n]{78}[1])(?!\s*\bend\b)(?:[^\r\n]+))+))" +
			@"|(?>(?>\s*)\bend\b\s*$)" +
			@"|(?<defect>(?=[^\n]*\S)[^\n]*(?:(?:(?:(?:[^\S\n]*\n)*))*(?=[^\n]*\S)(?![^\n]{79}[1])[^\n]+(?:(?:(?:(?:[^\S\n]*\n)*))*\s*(?:[+-]?(?:(?>(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[efd][+-]?\d{1,3})?)))[^\n]*)*)*)" +
			@"))*\s*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>
		/// Converts a string to a <see cref="CkThermoSet"/>.
		/// </summary>
		/// <param name="text">A <see cref="T:System.String"/>.</param>
		/// <returns>A <see cref="CkThermoSet"/> equivalent of the <paramref name="text"/>.</returns>
		public static CkThermoSet Parse(string text) {
			var serializer = new Nature.Text.TextSerializer();
			return serializer.Deserialize<CkThermoSet>(text);
		}

		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly List<CkThermoForm> m_thermoItemCollection = new List<CkThermoForm>();
		/// <summary>
		/// Holds one value per option word, in the order the words are written.
		/// </summary>
		readonly List<ThermoSetOptions> m_thermoSetOptions = new List<ThermoSetOptions>();
		readonly List<double> m_defTempCollection = new List<double>();

		public CkThermoSet(CkTextSource source, Nature.Text.ITextInfoEventListener listener) : base(source) {
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkThermoSet(TextProgressArg arg, Capture capture) : base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkThermoSet(TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
			Initialize(arg);
		}

		void Initialize(TextProgressArg arg) {
			var listener = arg.Listener;
			arg.Stack.Push("CkThermoSet");
			try {
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine($@"CkThermoSet Initialize({arg})");
				Match m;
				if (!(m = StructureRegex.Match(this)).Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var s = arg.Source[this.Index];
					if (TextTrace.Switch.ShouldTrace(TraceEventType.Error)) System.Diagnostics.Trace.WriteLine("CkThermoSet Initialize fails: \"" + s + "\"");
				} else {
					foreach (Capture capture in m.Groups["defect"].Captures) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this.Source, capture);
					}
					{
						for (int count = 0; count < m.Groups["form"].Captures.Count; count++) {
							var c = m.Groups["form"].Captures[count];
							var s = arg.Source[c.Index];
							if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkThermoSet input form: \"" + s + "\"");
							m_thermoItemCollection.Add(
								new CkThermoForm(arg, c)
							);
						}
						foreach (Capture capture in m.Groups["option"].Captures) {
							var x = new CkThermoSetOptions(arg, capture);
							m_thermoSetOptions.Add(x.ThermoSetOptions);
						}
						// The regex yields either zero or three deftemp captures. Each is parsed
						// with the invariant culture, so "1000.0" reads the same on any machine. A
						// token that fails to parse is reported and skipped, which leaves fewer
						// than three values.
						foreach (Capture capture in m.Groups["deftemp"].Captures) {
							var optionalTemp = 0.0;
							if (double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out optionalTemp)) {
								m_defTempCollection.Add(optionalTemp);
							} else {
								listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", this.Source, capture);
							}
						}
						// With "300 1000 5000", an entry that has no Tmin of its own gets 300,
						// Tmid 1000 and Tmax 5000; values an entry already has are kept through
						// ??. If any temperature failed to parse, no defaults are applied.
						if (m_defTempCollection.Count == 3) {
							foreach (var form in m_thermoItemCollection) {
								form.Tmin = form.Tmin ?? m_defTempCollection[0];
								form.Tmid = form.Tmid ?? m_defTempCollection[1];
								form.Tmax = form.Tmax ?? m_defTempCollection[2];
							}
						}
					}
				}
			} finally {
				arg.Stack.Pop();
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkThermoSet Initialize done");
			}
		}

		public IEnumerable<CkThermoForm> ThermoItemCollection { get { return new ReadOnlyCollection<CkThermoForm>(m_thermoItemCollection); } }

		public IEnumerable<double> DefTempCollection { get { return new ReadOnlyCollection<double>(m_defTempCollection); } }

		/// <summary>
		/// Flattens the atom amounts of every entry into one sequence, entry by entry.
		/// </summary>
		public IEnumerable<AtomsPerMoleculeAmount> AtomsPerMoleculeAmounts {
			get {
				return this.ThermoItemCollection.SelectMany(form => form.AtomsPerMoleculeAmounts, (form, apm) => apm);
			}
		}

		/// <summary>
		/// Relies on CkThermoForm converting to IThermo7. The Select is lazy, so it reflects the
		/// entry list at the time it is enumerated.
		/// </summary>
		public IEnumerable<IThermo7> Thermo7Contracts {
			get {
				return this.ThermoItemCollection.Select(
					form => form
				);
			}
		}
	}
}
#endregion
