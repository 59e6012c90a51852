/*
 * Parses a fragment holding exactly two whitespace-separated tokens into the real coefficients
 * CoefA and CoefB. Initialize matches StructureRegex, then handles each named group in turn. It
 * parses each group's token with the invariant culture and reports unparsable or repeated values
 * to the listener from TextProgressArg. The class name pushed onto arg.Stack is popped in finally,
 * so the stack is restored after success, early return or exception.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkLandauTeller : CkTextFragment
	{
		public static CkLandauTeller Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkLandauTeller>(text);
		}

		/// <summary>
		/// This public entry point builds its own TextProgressArg. The internal constructors take
		/// one from an enclosing fragment and parse only the span given by a capture or by index
		/// and length.
		/// </summary>
		public CkLandauTeller(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkLandauTeller(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkLandauTeller(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("CkLandauTeller");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// The pattern is optional whitespace, token a, required whitespace, token b,
				// optional whitespace. For " 1.0  2.0 " this gives CoefA 1 and CoefB 2.
				var match = StructureRegex.Match(this);
				// With one token or three tokens the match fails, the error is reported, and both
				// coefficients stay 0.
				if (!match.Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var c = arg.Source[Index];
					TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error);
					return;
				}
				// Groups are handled independently. For "1.0 x", CoefA becomes 1, CoefB stays 0,
				// and only group b is reported.
				for (int i = 0; i < match.Groups["a"].Captures.Count; i++) {
					var capture = match.Groups["a"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						CoefA = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["a"]);
					}
				}
				for (int i = 0; i < match.Groups["b"].Captures.Count; i++) {
					var capture = match.Groups["b"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						CoefB = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["b"]);
					}
				}
			}
			catch (System.Exception ex) {
				throw ex;
			}
			finally {
				arg.Stack.Pop();
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
			}
		}

		/// <summary>
		/// Comes from the first token; stays 0 if that token did not parse.
		/// </summary>
		public double CoefA
		{
			get;
			private set;
		}
		/// <summary>
		/// Comes from the second token; stays 0 if that token did not parse.
		/// </summary>
		public double CoefB
		{
			get;
			private set;
		}

		// ScopeRegex
		public static readonly System.Text.RegularExpressions.Regex ScopeRegex = new System.Text.RegularExpressions.Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled);

		// StructureRegex
		public static readonly System.Text.RegularExpressions.Regex StructureRegex = new System.Text.RegularExpressions.Regex(
			@"^(?:\s*(?<a>\S+)\s+(?<b>\S+)\s*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled);}
}
