/*
 * Parses a species section: the keyword, any number of whitespace-separated species names and an
 * optional END. Initialize matches StructureRegex and copies each spid capture into m_speciesIDs
 * in source order. When the text does not match, "Invalid format" goes to the listener and the
 * list stays empty. Duplicate names are kept as they appear.
 */
#region code
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup {

	/// <summary>
	/// A Chemkin species set grammar.
	/// </summary>
	public class CkSpeciesSet : CkTextFragment {
		public static readonly Regex ScopeRegex = new Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>
		/// Example: "spec h2 o2 h2o end" gives the spid captures "h2", "o2" and "h2o". The
		/// lookahead refuses END only as a whole word, so "endo" is still taken as a species name.
		/// \S+ takes any run of non-space characters, symbols included. The keyword must come
		/// first, so "h2 o2 end" alone fails.
		/// </summary>
		public static readonly Regex StructureRegex = new Regex(@"^(?:(?s)\s*(?:\bspec(?:ies)?\b)\s*(?>" +
			@"(?<spid>(?!\bend\b)\S+)\s*" +
			@")*(?:\bend\b)?\s*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>
		/// Converts a string to a <see cref="CkSpeciesSet"/>.
		///	<example>
		///		<code><![CDATA[CkSpeciesSet.Parse(" CU2 CH5 CL2 CO O2 ... END");]]></code>
		///		<para>gives a CkSpeciesSet.</para>
		///		<para>&#160;</para>
		///	</example>
		/// </summary>
		/// <param name="text">A <see cref="T:System.String"/>.</param>
		/// <returns>A <see cref="CkSpeciesSet"/> equivalent of the <paramref name="text"/>.</returns>
		public static CkSpeciesSet Parse(string text) {
			var serializer = new Nature.Text.TextSerializer();
			return serializer.Deserialize<CkSpeciesSet>(text);
		}

		public CkSpeciesSet(CkTextSource source, Nature.Text.ITextInfoEventListener listener) : base(source) {
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkSpeciesSet(TextProgressArg arg, Capture capture) : base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkSpeciesSet(TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
			Initialize(arg);
		}

		void Initialize(TextProgressArg arg) {
			var listener = arg.Listener;
			arg.Stack.Push("CkSpeciesSet");
			try {
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine($@"CkSpeciesSet Initialize({arg})");
				Match m;
				if (!(m = StructureRegex.Match(this)).Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var s = arg.Source[this.Index];
					if (TextTrace.Switch.ShouldTrace(TraceEventType.Error)) System.Diagnostics.Trace.WriteLine("CkSpeciesSet Initialize fails: \"" + s + "\"");
				} else {
					foreach (Capture capture in m.Groups["spid"].Captures) {
						m_speciesIDs.Add(capture.Value);
					}
				}
			} finally {
				arg.Stack.Pop();
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkSpeciesSet Initialize done");
			}
		}

		readonly List<string> m_speciesIDs = new List<string>();

		/// <summary>
		/// Returns a new read-only wrapper over the live list on each call.
		/// </summary>
		public IEnumerable<string> SpeciesIDs { get { return new ReadOnlyCollection<string>(m_speciesIDs); } }
	}
}
#endregion
