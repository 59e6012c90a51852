/*
 * Accepts a fragment whose only word is 'all' and sets ThermoSetOptions.All. Any other text is
 * reported to the listener as an invalid format.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.CkMarkup
{
	public class CkThermoSetOptions : CkTextFragment
	{
		/// <summary>
		/// Creates its own progress argument from the source and listener.
		/// </summary>
		public CkThermoSetOptions(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		internal CkThermoSetOptions(TextProgressArg arg) : base(arg.Source) {
			Initialize(arg);
		}

		internal CkThermoSetOptions(TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkThermoSetOptions(TextProgressArg arg, int index, int length)
			: base(arg.Source, index, length) {
			Initialize(arg);
		}

		public ThermoSetOptions ThermoSetOptions { get; private set; }

		private void Initialize(TextProgressArg arg) {
			var listener = arg.Listener; 

			// Surrounding whitespace is allowed, so ' all ' matches. If it fails, ThermoSetOptions
			// keeps its default value.
			if (AllRegex.IsMatch (this))
				this.ThermoSetOptions = ThermoSetOptions.All;
			else

			listener.Submit (TextInfoType.Error, "Invalid format", this);
		}

		public static readonly Regex AllRegex = new Regex (@"^\s*(?:all)\s*$",RegexOptions.Compiled);
	}
}
