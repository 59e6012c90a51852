/*
 * Reads a fragment consisting of one species token and stores it, passed through arg.MapString, as
 * SpeciesID. Initialize matches StructureRegex and reports a mismatch to the listener of the
 * TextProgressArg. It pushes and pops the class name on arg.Stack around the work.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkTDep : CkTextFragment
	{
		public static CkTDep Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkTDep>(text);
		}

		public CkTDep(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkTDep(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkTDep(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("CkTDep");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// The pattern allows no whitespace at all. "H2" matches, but " H2", "H2 " and "H2
				// O2" fail and are reported as "Invalid format".
				var match = StructureRegex.Match(this);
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
					// The mapped value depends on the TextProgressArg shared with the caller.
					SpeciesID = arg.MapString(capture.Value);
				}
			}
			catch (System.Exception ex) {
				throw ex;
			}
			finally {
				// This runs after the early return too, so the stack always loses the name pushed
				// above.
				arg.Stack.Pop();
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
			}
		}

		/// <summary>
		/// Stays null when the fragment did not match.
		/// </summary>
		public string SpeciesID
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
			@"^(?:(?<id>\S+))$",
			System.Text.RegularExpressions.RegexOptions.Compiled);}
}
