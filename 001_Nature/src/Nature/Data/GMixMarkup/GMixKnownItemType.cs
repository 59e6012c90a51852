/*
 * Classifies a text fragment as one of the known mixture-item keywords by testing it against a
 * fixed series of anchored regular expressions, and stores the result in KnownItemType. Every
 * constructor passes its span to the base class and then runs Initialize. Initialize either sets
 * the kind or reports an "Invalid format" error to the listener.
 */
namespace Nature.Data.GMixMarkup
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Nature;
    using Nature.Text;

    public class GMixKnownItemType : GMixTextFragment
    {
        /// <summary>
        /// Each pattern is anchored at both ends and allows only surrounding whitespace, so the
        /// whole fragment must be the keyword. No IgnoreCase option is given, so matching is
        /// case-sensitive: "temp", "temperature" and " t " match here, while "base t" does not.
        /// </summary>
        public
        static readonly Regex TemperatureRegex                 = new Regex(@"^\s*(?:(?:temp(?>erature)?|t))\s*$", RegexOptions.Compiled);
        public
        static readonly Regex PressureRegex                    = new Regex(@"^\s*(?:(?:pressure|press?|p))\s*$", RegexOptions.Compiled);
        public
        static readonly Regex BaseTemperatureRegex             = new Regex(@"^\s*(?:base\s*(?:temp(?>erature)?|t))\s*$", RegexOptions.Compiled);
        public
        static readonly Regex BasePressureRegex                = new Regex(@"^\s*(?:base\s*(?:pressure|press?|p))\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Unlike the equivalence-ratio pattern, the long form needs at least one whitespace before
        /// "ratio". "comp ratio" and "compression ratio" match, "compratio" does not, and "cr" is
        /// the short form.
        /// </summary>
        public
        static readonly Regex CompressionRatioRegex            = new Regex(@"^\s*(?:comp(?>res(?>sion)?)?\s+ratio|cr)\s*$", RegexOptions.Compiled);
        public
        static readonly Regex MachNumberRegex                  = new Regex(@"^\s*(?:mach(?>\s*num(?>ber)?)?)\s*$", RegexOptions.Compiled);
        public
        static readonly Regex EquivalenceRatioRegex            = new Regex(@"^\s*(?:eq(?>uivalence)?\s*ratio|er)\s*$", RegexOptions.Compiled);
        /// <summary>
        /// Accepts "z", "mf", "mixfrac" or "mixture fraction", with optional whitespace between the
        /// two words.
        /// </summary>
        public
        static readonly Regex MixtureFractionRegex             = new Regex(@"^\s*(?:mix(?>ture)?\s*frac(?>tion)?|mf|z)\s*$", RegexOptions.Compiled);

        /// <summary>
        /// Wraps the source and listener in a TextProgressArg, so the shared Initialize path
        /// receives the same kind of argument as the internal constructors.
        /// </summary>
        public
        GMixKnownItemType(GMixTextSource                    source                ,
                          ITextInfoEventListener            listener              )
            : base(source)
        {
            this.Initialize(new TextProgressArg(source, listener));
        }

        internal
        GMixKnownItemType(TextProgressArg         arg          )
            : base(arg.Source)
        {
            this.Initialize(arg);
        }

        internal
        GMixKnownItemType(TextProgressArg         arg          , 
                          Capture                 capture      )
            : base(arg.Source, capture)
        {
            this.Initialize(arg);
        }

        internal
        GMixKnownItemType(TextProgressArg         arg          , 
                          Int32                   index        , 
                          Int32                   length       )
            : base(arg.Source, index, length)
        {
            this.Initialize(arg);
        }

        public KnownItemType KnownItemType
        {
            get;
            private set;
        }

        private void
        Initialize(TextProgressArg         arg          )
        {
            ITextInfoEventListener      listener         = arg.Listener;

            // Because every pattern is anchored, no two of them accept the same text, so the order
            // of these tests decides only how many regexes run, not which kind is chosen.
            if (TemperatureRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.Temperature;
            }
            else
            if (PressureRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.Pressure;
            }
            else
            if (BaseTemperatureRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.BaseTemperature;
            }
            else
            if (BasePressureRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.BasePressure;
            }
            else
            if (CompressionRatioRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.CompressionRatio;
            }
            else
            if (MachNumberRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.MachNumber;
            }
            else
            if (EquivalenceRatioRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.EquivalenceRatio;
            }
            else
            if (MixtureFractionRegex.IsMatch(this))
            {
                this.KnownItemType = KnownItemType.MixtureFraction;
            }
            else
            {
                // The error covers the whole fragment, and the early return leaves KnownItemType
                // at its default value.
                listener.Submit(TextInfoType.Error, "Invalid format", this);
                return;
            }
        }
    }
}
