/*
 * Maps a fragment holding one of the words noncon, mwon or mwoff to a ReactionSetOptions value.
 * Any other text is reported to the listener as an invalid format.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkReactionSetOptions : CkTextFragment
	{
		public CkReactionSetOptions(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		internal CkReactionSetOptions(TextProgressArg arg) : base(arg.Source) {
			Initialize(arg);
		}

		internal CkReactionSetOptions(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkReactionSetOptions(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length) {
			Initialize(arg);
		}

		public ReactionSetOptions ReactionSetOptions { get; private set; }

		private void Initialize(TextProgressArg arg) {
			var listener = arg.Listener; 
			
			// The three patterns exclude one another, so the order of checks does not change the
			// result. Text such as 'mwon noncon' matches none of them and leaves the property at
			// its default.
			if (NonConRegex.IsMatch (this))	
				this.ReactionSetOptions = ReactionSetOptions.NonCon;
			else if (MwOnRegex.IsMatch (this))
				this.ReactionSetOptions = ReactionSetOptions.MwOn;
			else if (MwOffRegex.IsMatch (this))
				this.ReactionSetOptions = ReactionSetOptions.MwOff;
			else
				listener.Submit (TextInfoType.Error, "Invalid format", this);
		}

		/// <summary>
		/// Whitespace around the word is allowed, and nothing else is.
		/// </summary>
		public static readonly Regex NonConRegex = new Regex (@"^\s*(?:noncon)\s*$",RegexOptions.Compiled);
		public static readonly Regex MwOnRegex = new Regex (@"^\s*(?:mwon)\s*$",RegexOptions.Compiled);
		public static readonly Regex MwOffRegex = new Regex (@"^\s*(?:mwoff)\s*$",RegexOptions.Compiled);
	}
}
