/*
 * Parses a fragment that must hold exactly one whitespace-delimited token and stores it as the
 * real number Value. Each constructor hands off to Initialize. Initialize matches StructureRegex
 * against the fragment and reports problems to the listener carried by TextProgressArg. It pushes
 * the class name on the argument's stack on entry and pops it in finally.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkExci : CkTextFragment
	{
		public static CkExci Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkExci>(text);
		}

		/// <summary>
		/// Builds a fresh TextProgressArg from the source and listener. The internal constructors
		/// instead receive one from their caller, so nested fragments share its listener and stack.
		/// </summary>
		public CkExci(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkExci(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkExci(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			// The push happens before the try, so the Pop in finally pairs with it on success, on
			// the early return and on an exception.
			arg.Stack.Push("CkExci");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// Optional whitespace, one non-whitespace token, optional whitespace: "  2.5 "
				// matches with value "2.5", while "2.5 3" fails.
				var match = StructureRegex.Match(this);
				if (!match.Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var c = arg.Source[Index];
					TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error);
					return;
				}
				for (int i = 0; i < match.Groups["value"].Captures.Count; i++) {
					var capture = match.Groups["value"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					// NumberStyles.Any with the invariant culture reads '.' as the decimal point
					// and accepts exponents, so "1.5E+03" gives 1500. On failure Value keeps its
					// default of 0.
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Value = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["value"]);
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

		public double Value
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
			@"^(?:(?>\s*)(?<value>\S+)(?>\s*))$",
			System.Text.RegularExpressions.RegexOptions.Compiled);}
}
