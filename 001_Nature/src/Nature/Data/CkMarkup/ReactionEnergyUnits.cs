/*
 * Reads a fragment that names the energy units of reactions and stores the matching
 * ReactionEnergyUnits value. Any other text is reported to the listener as an error.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkReactionEnergyUnits : CkTextFragment
	{
		public CkReactionEnergyUnits(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		/// <summary>
		/// Unlike the other internal constructors, this one passes no span to the base.
		/// </summary>
		internal CkReactionEnergyUnits(TextProgressArg arg) : base(arg.Source) {
			Initialize(arg);
		}

		internal CkReactionEnergyUnits(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkReactionEnergyUnits(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length) {
			Initialize(arg);
		}

		public ReactionEnergyUnits ReactionEnergyUnits { get; private set; }

		private void Initialize(TextProgressArg arg) {
			var listener = arg.Listener; 
			
			// Each pattern is anchored and allows only surrounding whitespace, so ' kcal ' matches
			// only the kilocalorie case and 'kjoules' matches none. When nothing matches, the
			// property keeps its default value.
			if (CalorieRegex.IsMatch (this))	
				this.ReactionEnergyUnits = ReactionEnergyUnits.Calorie;
			else 
			if (KiloCalorieRegex.IsMatch (this))	
				this.ReactionEnergyUnits = ReactionEnergyUnits.KiloCalorie;
			else
			
			if (JouleRegex.IsMatch (this))
				this.ReactionEnergyUnits = ReactionEnergyUnits.Joule;
			else
            
					listener.Submit (TextInfoType.Error, "Invalid format", this);
			}

		public static readonly Regex CalorieRegex = new Regex (@"^\s*(?:cal)\s*$",RegexOptions.Compiled);
		public static readonly Regex KiloCalorieRegex = new Regex (@"^\s*(?:kcal)\s*$",RegexOptions.Compiled);
		public static readonly Regex JouleRegex = new Regex (@"^\s*(?:joules?)\s*$",RegexOptions.Compiled);
	}
}
