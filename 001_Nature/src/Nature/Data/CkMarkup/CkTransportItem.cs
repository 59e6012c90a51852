/*
 * Parses one transport record of seven whitespace-separated tokens into a species ID, an integer
 * geometry index and five real parameters. These are exposed as properties and through
 * IGasKinParameters. Initialize matches StructureRegex, then processes each named group on its
 * own. A bad token therefore reports an error and leaves only its own property at the default,
 * while the others are still filled. Errors go to the listener of the TextProgressArg, which
 * CkTransportSet passes to every item it builds.
 */
using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkTransportItem : CkTextFragment, IGasKinParameters
	{
		public static CkTransportItem Parse(string text)
		{
			var tser = new Nature.Text.TextSerializer();
			return tser.Deserialize<CkTransportItem>(text);
		}

		public CkTransportItem(CkTextSource source, Nature.Text.ITextInfoEventListener listener)
		: base(source)
		{
			// Used for standalone parsing. CkTransportSet uses the capture constructor below so
			// that each item covers one line of the set's source.
			Initialize(new TextProgressArg(source, listener));
		}

		internal CkTransportItem(TextProgressArg arg, System.Text.RegularExpressions.Capture capture)
		: base(arg.Source, capture)
		{
			Initialize(arg);
		}

		internal CkTransportItem(TextProgressArg arg, int index, int length)
		: base(arg.Source, index, length)
		{
			Initialize(arg);
		}

		private void Initialize(TextProgressArg arg)
		{
			var listener = arg.Listener;
			arg.Stack.Push("CkTransportItem");
			try {
				TextTrace.Switch.ShouldTrace(System.Diagnostics.TraceEventType.Verbose);
				// In the text the tokens run id, index, epsilon, sigma, mu, alpha, zrot, which is
				// not the order the groups are processed below. Only the group names decide which
				// property gets which token. For "H2 1 38.0 2.92 0.0 0.79 280.0" this gives
				// GeometryIndex 1, Epsilon 38, Sigma 2.92, Mu 0, Alpha 0.79 and Zrot 280.
				var match = StructureRegex.Match(this);
				// Six or eight tokens fail here. SpeciesID stays null and every numeric property
				// stays 0.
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
					// The species token is passed through arg.MapString before being stored.
					SpeciesID = arg.MapString(capture.Value);
				}
				for (int i = 0; i < match.Groups["alpha"].Captures.Count; i++) {
					var capture = match.Groups["alpha"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					// NumberStyles.Any with the invariant culture accepts forms such as "2.92" or
					// "2.92E+00". A failure leaves Alpha at 0 and reports against the alpha group.
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Alpha = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["alpha"]);
					}
				}
				for (int i = 0; i < match.Groups["epsilon"].Captures.Count; i++) {
					var capture = match.Groups["epsilon"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Epsilon = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["epsilon"]);
					}
				}
				for (int i = 0; i < match.Groups["mu"].Captures.Count; i++) {
					var capture = match.Groups["mu"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Mu = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["mu"]);
					}
				}
				for (int i = 0; i < match.Groups["sigma"].Captures.Count; i++) {
					var capture = match.Groups["sigma"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Sigma = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["sigma"]);
					}
				}
				for (int i = 0; i < match.Groups["zrot"].Captures.Count; i++) {
					var capture = match.Groups["zrot"].Captures[i];
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
					}
					double value;
					if (System.Double.TryParse(capture.Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out value)) {
						Zrot = value;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected real number", Source, match.Groups["zrot"]);
					}
				}
				for (int i = 0; i < match.Groups["index"].Captures.Count; i++) {
					var capture = match.Groups["index"].Captures[i];
					int index;
					// NumberStyles.Integer allows only surrounding whitespace and a leading sign.
					// "1" parses, but "1.0" or "1e0" reports "Expected integer number" and leaves
					// GeometryIndex at 0. In this loop the duplicate report follows the parse
					// attempt.
					if (System.Int32.TryParse(capture.Value, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out index)) {
						GeometryIndex = index;
					}
					else {
						listener.Submit(Nature.Text.TextInfoType.Error, "Expected integer number", Source, match.Groups["index"]);
					}
					if (i > 0) {
						listener.Submit(Nature.Text.TextInfoType.Error, "Duplicate entry", Source, match);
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

		public string SpeciesID
		{
			get;
			private set;
		}
		/// <summary>
		/// Read from the second token; this is the only field parsed as an integer.
		/// </summary>
		public int GeometryIndex
		{
			get;
			private set;
		}
		public double Alpha
		{
			get;
			private set;
		}
		/// <summary>
		/// Read from the third token.
		/// </summary>
		public double Epsilon
		{
			get;
			private set;
		}
		public double Mu
		{
			get;
			private set;
		}
		/// <summary>
		/// Read from the fourth token.
		/// </summary>
		public double Sigma
		{
			get;
			private set;
		}
		/// <summary>
		/// Read from the last token.
		/// </summary>
		public double Zrot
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
			@"^(?:(?s)(?>\s*)(?<id>\S+)(?>\s+)(?<index>\S+)(?>\s+)(?<epsilon>\S+)(?>\s+)(?<sigma>\S+)(?>\s+)(?<mu>\S+)(?>\s+)(?<alpha>\S+)(?>\s+)(?<zrot>\S+)(?>\s*))$",
			System.Text.RegularExpressions.RegexOptions.Compiled);}
}
