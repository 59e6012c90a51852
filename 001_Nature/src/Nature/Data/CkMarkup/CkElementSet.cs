/*
 * Wraps a span of Chemkin text as an element set and checks it as soon as it is built. Each
 * constructor hands its arguments to Initialize. Initialize pushes "CkElementSet" on the shared
 * progress stack, matches StructureRegex against the fragment text, and reports "Invalid format"
 * to the listener when the match fails. Its finally block pops the stack entry again even if
 * matching throws.
 */
#region code
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup {
	/// <summary>
	/// A Chemkin element set grammar.
	/// </summary>
	public class CkElementSet : CkTextFragment {
		/// <summary>
		/// The (?s) flag lets the dot cross line breaks, so a span such as "Cu Cl" followed by "O
		/// END" on the next line is taken as one piece, from the start anchor to the end anchor.
		/// </summary>
		public static readonly Regex ScopeRegex = new Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		public static readonly Regex StructureRegex = new Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled
		);

		/// <summary>
		/// Converts a string to a <see cref="CkElementSet"/>.
		///	<example>
		///		<code><![CDATA[CkElementSet.Parse("Cu Cl O H N C Ar END");]]></code>
		///		<para>gives a CkElementSet.</para>
		///		<para>&#160;</para>
		///	</example>
		/// </summary>
		/// <param name="text">A <see cref="T:System.String"/>.</param>
		/// <returns>A <see cref="CkElementSet"/> equivalent of the <paramref name="text"/>.</returns>
		public static CkElementSet Parse(string text) {
			var serializer = new Nature.Text.TextSerializer();
			return serializer.Deserialize<CkElementSet>(text);
		}

		/// <summary>
		/// Public entry point. It builds a fresh TextProgressArg from the given source and
		/// listener, while the internal constructors reuse the one their caller passes in.
		/// </summary>
		public CkElementSet(CkTextSource source, Nature.Text.ITextInfoEventListener listener) : base(source) {
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkElementSet(TextProgressArg arg, Capture capture) : base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkElementSet(TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
			Initialize(arg);
		}

		void Initialize(TextProgressArg arg) {
			var listener = arg.Listener;
			arg.Stack.Push("CkElementSet");
			try {
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine($@"CkElementSet Initialize({arg})");
				Match m;
				if (!(m = StructureRegex.Match(this)).Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					// s is read only by the trace line below.
					var s = arg.Source[this.Index];
					if (TextTrace.Switch.ShouldTrace(TraceEventType.Error)) System.Diagnostics.Trace.WriteLine("CkElementSet Initialize fails: \"" + s + "\"");
				}
			} finally {
				arg.Stack.Pop();
				if (TextTrace.Switch.ShouldTrace(TraceEventType.Verbose)) System.Diagnostics.Trace.WriteLine("CkElementSet Initialize done");
			}
		}
	}
}
#endregion
