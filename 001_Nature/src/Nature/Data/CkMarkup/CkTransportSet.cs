/*
 * Splits a block of text into lines and parses each non-blank line as a CkTransportItem,
 * collecting them in text order in m_items. Initialize passes its own TextProgressArg to every
 * item. Item errors therefore reach the same listener, and each item's name is pushed on top of
 * "CkTransportSet" while it parses.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkTransportSet : CkTextFragment
	{
		public static CkTransportSet Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkTransportSet>(text);
		}

		public CkTransportSet(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkTransportSet(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkTransportSet(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("CkTransportSet");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// Each values capture skips any whitespace, blank lines included, then starts at a
				// non-whitespace character and runs to the end of that line, trailing spaces kept.
				// "H2 1 ...\n\n  O2 1 ...\n" yields the two captures "H2 1 ..." and "O2 1 ...".
				var match = StructureRegex.Match(this);
				if (!match.Success) {
					listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
					var c = arg.Source[Index];
					TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Error);
					return;
				}
				for (int i = 0; i < match.Groups["values"].Captures.Count; i++) {
					var capture = match.Groups["values"].Captures[i];
					var d = arg.Source[capture.Index];
					TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
					// The item spans exactly this capture within arg.Source. An item that reports
					// errors is still added, and the loop continues with the next line.
					m_items.Add(new CkTransportItem(arg, capture));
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

		public System.Collections.Generic.IEnumerable<CkTransportItem> Items
		{
			get
			{
				// Each call makes a new read-only wrapper over m_items, so callers cannot add or
				// remove items through it.
				return new System.Collections.ObjectModel.ReadOnlyCollection<CkTransportItem>(m_items);
			}
		}

		// ScopeRegex
		public static readonly System.Text.RegularExpressions.Regex ScopeRegex = new System.Text.RegularExpressions.Regex(
			@"^(?:(?s).*)$",
			System.Text.RegularExpressions.RegexOptions.Compiled);

		// StructureRegex
		public static readonly System.Text.RegularExpressions.Regex StructureRegex = new System.Text.RegularExpressions.Regex(
			@"^(?:(?s)(?>(?>\s*)(?<values>\S[^\r\n]*))*(?>\s*))$",
			System.Text.RegularExpressions.RegexOptions.Compiled);

		/// <summary>
		/// Filled only during Initialize.
		/// </summary>
		[System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
		private readonly System.Collections.Generic.List<CkTransportItem> m_items = new System.Collections.Generic.List<CkTransportItem>();}
}
