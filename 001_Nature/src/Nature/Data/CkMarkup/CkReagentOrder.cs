/*
 * Parses a fragment of two tokens, a species identifier and a real reaction order, into SpeciesID
 * and Order. Initialize follows the same steps as the other fragment parsers. It matches
 * StructureRegex, reports format, duplicate and number errors to the listener of the shared
 * TextProgressArg, and balances arg.Stack in finally. Each group is handled separately, so a bad
 * order token still leaves SpeciesID set.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkReagentOrder : CkTextFragment
	{
		public static CkReagentOrder Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkReagentOrder>(text);
		}

		public CkReagentOrder(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkReagentOrder(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkReagentOrder(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("CkReagentOrder");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// Leading and trailing whitespace is optional, but at least one whitespace
				// character must separate the two tokens. " H2  1.5 " yields id "H2" and order
				// "1.5".
				var match = StructureRegex.Match(this);
				// Any other token count lands here. SpeciesID then stays null and Order stays 0.
				if (!match.Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var c = arg.Source[Index];
					TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error);
					return;
				}
				for (int i = 0; i < match.Groups["id"].Captures.Count; i++) {
					var capture = match.Groups["id"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, capture);
					}
					// The raw token is passed through arg.MapString before being stored, so the
					// result depends on the TextProgressArg supplied by the caller.
					SpeciesID = arg.MapString(capture.Value);
				}
				for (int i = 0; i < match.Groups["order"].Captures.Count; i++) {
					var capture = match.Groups["order"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					// "1.5" gives Order 1.5. "abc" reports "Expected real number" against the
					// order group and leaves Order at 0.
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Order = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["order"]);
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
		/// Null until a successful match assigns it.
		/// </summary>
		public string SpeciesID
		{
			get;
			private set;
		}
		/// <summary>
		/// The last token parsed with the invariant culture; 0 if parsing failed.
		/// </summary>
		public double Order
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
			@"^(?:(?>\s*)(?<id>\S+)(?>\s+)(?<order>\S+)(?>\s*))$",
			System.Text.RegularExpressions.RegexOptions.Compiled);}
}
