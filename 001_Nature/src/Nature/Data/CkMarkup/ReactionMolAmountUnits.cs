/*
 * Reads a fragment that names the amount units of reactions (mole, kilomole or molecule) and
 * stores the matching ReactionMolAmountUnits value. Any other text is reported to the listener as
 * an error.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkReactionMolAmountUnits : CkTextFragment
	{
		/// <summary>
		/// Starts a new progress argument for the given source and listener.
		/// </summary>
		public CkReactionMolAmountUnits(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		internal CkReactionMolAmountUnits(TextProgressArg arg) : base(arg.Source) {
			Initialize(arg);
		}

		internal CkReactionMolAmountUnits(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkReactionMolAmountUnits(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length) {
			Initialize(arg);
		}

		public ReactionMolAmountUnits ReactionMolAmountUnits { get; private set; }

		private void Initialize(TextProgressArg arg) {
			var listener = arg.Listener; 
			
			// Checks run in order against patterns that must match the whole fragment, with
			// optional surrounding whitespace. Singular and plural forms both match, so 'kmoles'
			// gives KiloMole. When none match, the property keeps its default value.
			if (MoleRegex.IsMatch (this))	
				this.ReactionMolAmountUnits = ReactionMolAmountUnits.Mole;
			else 
			if (KiloMoleRegex.IsMatch (this))	
				this.ReactionMolAmountUnits = ReactionMolAmountUnits.KiloMole;
			else
			
			if (MoleculeRegex.IsMatch (this))
				this.ReactionMolAmountUnits = ReactionMolAmountUnits.Molecule;
			else             
			
					listener.Submit (TextInfoType.Error, "Invalid format", this);
			}

		public static readonly Regex MoleRegex = new Regex (@"^\s*(?:moles?)\s*$",RegexOptions.Compiled);
		public static readonly Regex KiloMoleRegex = new Regex (@"^\s*(?:kmoles?)\s*$",RegexOptions.Compiled);
		public static readonly Regex MoleculeRegex = new Regex (@"^\s*(?:molecules?)\s*$",RegexOptions.Compiled);
	}
}
