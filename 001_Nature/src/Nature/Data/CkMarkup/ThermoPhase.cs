/*
 * Reads a one-letter phase code, 'g', 'l' or 's', into PhaseType. Any other text is reported to
 * the listener.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkThermoPhase : CkTextFragment
	{
		public CkThermoPhase(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		internal CkThermoPhase(TextProgressArg arg) : base(arg.Source) {
			Initialize(arg);
		}

		internal CkThermoPhase(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkThermoPhase(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length) {
			Initialize(arg);
		}
	
		public PhaseType PhaseType { get; private set; }

		private void Initialize(TextProgressArg arg) {
			var listener = arg.Listener; 

			// Only the single letter, optionally padded with whitespace, matches. ' g ' gives Gas,
			// while 'gas' falls through to the error and PhaseType keeps its default value.
			if (GasRegex.IsMatch (this))
				this.PhaseType = PhaseType.Gas;
			else
			if (LiquidRegex.IsMatch (this))
				this.PhaseType = PhaseType.Liquid;
			else       
			
			if (SolidRegex.IsMatch (this))
				this.PhaseType = PhaseType.Solid;
			else

			listener.Submit (TextInfoType.Error, "Expected phase id like e.g. 'g', 'l' or 's'", this);
		}

		/// <summary>
		/// The inner anchors repeat the outer ones, so the pattern behaves like '^\s*g\s*$'.
		/// </summary>
		public static readonly Regex GasRegex = new Regex (
			@"^\s*(?:^\s*g\s*$)\s*$",
			RegexOptions.Compiled);

		public static readonly Regex LiquidRegex = new Regex (
			@"^\s*(?:^\s*l\s*$)\s*$",
			RegexOptions.Compiled);

		public static readonly Regex SolidRegex = new Regex (
			@"^\s*(?:^\s*s\s*$)\s*$",
			RegexOptions.Compiled);
		
	}
}
