/*
 * Splits a whole Chemkin script into its element, species, thermo and reaction sections and builds
 * a child fragment for each. Initialize matches StructureRegex once over the text. A section
 * keyword opens a capture that runs up to END, the next section keyword or the end of the text;
 * words outside any section fall into defect captures, which are reported as errors. The children
 * receive the same TextProgressArg, so their errors reach the same listener and their stack names
 * sit above "CkScript". Sections of each kind are kept in source order in four lists, read through
 * read-only wrappers.
 */
#region code
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup {

	public class CkScript : CkTextFragment {

		public static readonly Regex ScopeRegex = new Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>Everything a Chemkin script file could contain.</summary>
		public static readonly Regex StructureRegex = new Regex(@"^(?:(?s)\s*(?:\s*(?>" +
			@"(?<elem>(?:\belem(?:ents)?\b)(?>(?!$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b)))).)*(?>\bend\b)?)" +
			@"|(?<spec>(?:\bspec(?:ies)?\b)(?>(?!$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b)))).)*(?>\bend\b)?)" +
			@"|(?<thermo>(?:\bther(?:mo)?\b)(?>(?!$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b)))).)*(?>\bend\b)?)" +
			@"|(?<reac>(?:\breac(?:tions)?\b)(?>(?!$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b)))).)*(?>\bend\b)?)" +
			@"|(?<defect>\S(?>\s*(?>(?!$|(?:(\bend\b)|(?:(?:\belem(?:ents)?\b)|(?:\bspec(?:ies)?\b)|(?:\bther(?:mo)?\b)|(?:\breac(?:tions)?\b))))\S+))*(?>\s*(?:\bend\b))?)" +
			@")\s*)*\s*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		public static CkScript Parse(string text) {
			var serializer = new Nature.Text.TextSerializer();
			return serializer.Deserialize<CkScript>(text);
		}

		/// <summary>
		/// Filled only by Initialize and hidden from the debugger view; ElementSetsCollection gives
		/// read access.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly List<CkElementSet> m_elementSetsCollection = new List<CkElementSet>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly List<CkSpeciesSet> m_speciesSetsCollection = new List<CkSpeciesSet>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly List<CkThermoSet> m_thermoSetsCollection = new List<CkThermoSet>();
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		readonly List<CkReactionSet> m_reactionSetsCollection = new List<CkReactionSet>();

		public CkScript(CkTextSource source, Nature.Text.ITextInfoEventListener listener) : base(source) {
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkScript(TextProgressArg arg, Capture capture) : base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkScript(TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
			Initialize(arg);
		}

		void Initialize(TextProgressArg arg) {
			var listener = arg.Listener;
			arg.Stack.Push("CkScript");
			try {
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine($@"CkScript Initialize({arg})");
				Match m;
				if (!(m = StructureRegex.Match(this)).Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var s = arg.Source[this.Index];
					if (TextTrace.Switch.ShouldTrace(TraceEventType.Error)) System.Diagnostics.Trace.WriteLine("CkScript Initialize fails: \"" + s + "\"");
				} else {
					// First, we parse everthing that is valid.
					int count;
					{
						// Each defect is reported with Source and its capture, so the error points
						// at the exact stray span and not at the whole script.
						foreach (Capture capture in m.Groups["defect"].Captures) {
							listener.Submit(Nature.Text.TextInfoType.Error, "Expected ELEMENTS, SPECIES, THERMO or REACTIONS set", Source, capture);
						}
						// count is shared by the four loops and reset to zero by each one.
						for (count = 0; count < m.Groups["elem"].Captures.Count; count++) {
							var c = m.Groups["elem"].Captures[count];
							var s = arg.Source[c.Index];
							if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkScript element set: \"" + s + "\"");
							// Each child runs its own Initialize inside its constructor, so its
							// errors are reported here. Sections are built grouped by kind
							// (elements, species, thermo, reactions), not in the order they appear
							// in the text.
							m_elementSetsCollection.Add(
								new CkElementSet(arg, c)
							);
						}
						for (count = 0; count < m.Groups["spec"].Captures.Count; count++) {
							var c = m.Groups["spec"].Captures[count];
							var s = arg.Source[c.Index];
							if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkScript species set: \"" + s + "\"");
							m_speciesSetsCollection.Add(
								new CkSpeciesSet(arg, c)
							);
						}
						for (count = 0; count < m.Groups["thermo"].Captures.Count; count++) {
							var c = m.Groups["thermo"].Captures[count];
							var s = arg.Source[c.Index];
							if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkScript thermo set: \"" + s + "\"");
							m_thermoSetsCollection.Add(
								new CkThermoSet(arg, c)
							);
						}
						for (count = 0; count < m.Groups["reac"].Captures.Count; count++) {
							var c = m.Groups["reac"].Captures[count];
							var s = arg.Source[c.Index];
							if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkScript reaction set: \"" + s + "\"");
							m_reactionSetsCollection.Add(
								new CkReactionSet(arg, c)
							);
						}
					}
				}
			} finally {
				// Popping in finally keeps the shared stack balanced for the caller even when
				// building a child throws.
				arg.Stack.Pop();
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkScript Initialize done");
			}
		}

		/// <summary>
		/// Each read wraps the live list in a new ReadOnlyCollection, so callers can enumerate the
		/// sets but not add to them.
		/// </summary>
		public IEnumerable<CkElementSet> ElementSetsCollection { get { return new ReadOnlyCollection<CkElementSet>(m_elementSetsCollection); } }

		public IEnumerable<CkSpeciesSet> SpeciesSetsCollection { get { return new ReadOnlyCollection<CkSpeciesSet>(m_speciesSetsCollection); } }

		public IEnumerable<CkThermoSet> ThermoSetsCollection { get { return new ReadOnlyCollection<CkThermoSet>(m_thermoSetsCollection); } }

		public IEnumerable<CkReactionSet> ReactionSetsCollection { get { return new ReadOnlyCollection<CkReactionSet>(m_reactionSetsCollection); } }
	}
}
#endregion
