/*
 * Reads the activation-energy unit keyword of a reaction fragment into ActivationEnergyUnits.
 * Every constructor ends in Initialize. Initialize tries four anchored patterns and keeps the
 * first that matches; when none does, it reports "Invalid format" and the property keeps its
 * default value.
 */
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup {
    public class CkReactionActivationEnergyUnits : CkTextFragment {
        public CkReactionActivationEnergyUnits(CkTextSource source, Nature.Text.ITextInfoEventListener listener) : base(source) {
            Initialize(new CkTextFragment.TextProgressArg(source, listener));
        }

        internal CkReactionActivationEnergyUnits(CkTextFragment.TextProgressArg arg) : base(arg.Source) {
            Initialize(arg);
        }

        internal CkReactionActivationEnergyUnits(CkTextFragment.TextProgressArg arg, Capture capture) : base(arg.Source, capture) {
            Initialize(arg);
        }

        internal CkReactionActivationEnergyUnits(CkTextFragment.TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
            Initialize(arg);
        }

        /// <summary>
        /// Spaces may surround the slash, so " cal / mole " matches. The ^ anchor keeps "kcal/mole"
        /// out of this pattern, so the order of the checks in Initialize does not change which unit
        /// is chosen.
        /// </summary>
        public static readonly Regex CalMoleRegex = new Regex(@"^\s*(?:cal\s*[/]\s*mole)\s*$", System.Text.RegularExpressions.RegexOptions.Compiled);
        public static readonly Regex KiloCalMoleRegex = new Regex(@"^\s*(?:kcal\s*[/]\s*mole)\s*$", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// The optional s accepts both "joule/mole" and "joules/mole".
        /// </summary>
        public static readonly Regex JouleMoleRegex = new Regex(@"^\s*(?:joules?\s*[/]\s*mole)\s*$", System.Text.RegularExpressions.RegexOptions.Compiled);
        /// <summary>
        /// Kelvin takes no "/mole" part; "kelvin" and "kelvins" both match.
        /// </summary>
        public static readonly Regex KelvinRegex = new Regex(@"^\s*(?:kelvins?)\s*$", System.Text.RegularExpressions.RegexOptions.Compiled);

        public ActivationEnergyUnits ActivationEnergyUnits { get; private set; }

        private void Initialize(CkTextFragment.TextProgressArg arg) {
            var listener = arg.Listener;
            if (CalMoleRegex.IsMatch(this)) this.ActivationEnergyUnits = ActivationEnergyUnits.CalMole;
            else if (KiloCalMoleRegex.IsMatch(this)) this.ActivationEnergyUnits = ActivationEnergyUnits.KiloCalMole;
            else if (JouleMoleRegex.IsMatch(this)) this.ActivationEnergyUnits = ActivationEnergyUnits.JouleMole;
            else if (KelvinRegex.IsMatch(this)) this.ActivationEnergyUnits = ActivationEnergyUnits.Kelvin;
            else listener.Submit(Nature.Text.TextInfoType.Error, "Invalid format", this);
        }
    }
}
