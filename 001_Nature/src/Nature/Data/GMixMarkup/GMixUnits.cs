/*
 * Parses a units declaration such as "[units] = (kelvin, bar, x)" into optional temperature,
 * pressure and fraction settings. Initialize matches the whole fragment against StructureRegex and
 * reports each unrecognized token as "Unknown units". It hands the recognized tokens to
 * GMixTemperatureUnits, GMixPressureUnits and GMixFractionType for conversion. Any property whose
 * kind does not appear in the list stays null.
 */
namespace Nature.Data.GMixMarkup
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Nature;
    using Nature.Text;

    public class GMixUnits : GMixTextFragment
    {
        public
        static readonly Regex ScopeRegex            = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);
        /// <summary>
        /// After "[units", anything up to '=' is skipped, the closing bracket included, and inside
        /// the parentheses tokens are separated by whitespace, ',', ';' or '|'. A known name counts
        /// only when a separator or ')' follows it; otherwise the whole non-blank run becomes a
        /// defect capture. For example, in "(kelvinx bar)" the first token is a defect, while
        /// "kbar" fails the temperature alternative "k" and matches as pressure. Matching is
        /// case-sensitive.
        /// </summary>
        public
        static readonly Regex StructureRegex        = new Regex(@"^(?:(?s)(?>\s*)[[](?>\s*)\bunits\b(?>\s*)[^=]*[=](?>\s*)(?<begin>[(])(?>(?>\s*)(?=\S)(?>(?:(?<temperature>(?:cel(?:sius)?)|(?:fahrenheit)|(?:k(?:elv(?:in)?)?)|(?:rankine))|(?<pressure>(?:atm(?:osphere)?)|(?:bar)|(?:centi(?:bar))|(?:centi(?:pasc(?:al)?))|(?:centi(?:psi))|(?:centi(?:torr))|(?:deci(?:bar))|(?:deci(?:pasc(?:al)?))|(?:deci(?:psi))|(?:deci(?:torr))|(?:giga(?:bar))|(?:giga(?:pasc(?:al)?))|(?:giga(?:psi))|(?:giga(?:torr))|(?:kilo(?:bar)|k(?:bar))|(?:kilo(?:pasc(?:al)?)|k(?:pasc(?:al)?))|(?:kilo(?:psi)|k(?:psi))|(?:kilo(?:torr)|k(?:torr))|(?:mega(?:bar))|(?:mega(?:pasc(?:al)?))|(?:mega(?:psi))|(?:mega(?:torr))|(?:micro(?:bar))|(?:micro(?:pasc(?:al)?))|(?:micro(?:psi))|(?:micro(?:torr))|(?:milli(?:bar))|(?:milli(?:pasc(?:al)?))|(?:milli(?:psi))|(?:milli(?:torr))|(?:nano(?:bar))|(?:nano(?:pasc(?:al)?))|(?:nano(?:psi))|(?:nano(?:torr))|(?:pasc(?:al)?)|(?:psi)|(?:torr))|(?<fraction>x(?>100%?)?|y(?>100%?)?))(?=[\s,;|)])|(?<defect>\S+))(?>\s*)[,;|]?(?>\s*))*(?<end-begin>[)])()(?>\s*))$", RegexOptions.Compiled);
        
        public static
        GMixUnits Parse(string            text)
        {
            TextSerializer  ser  = new TextSerializer();
            return ser.Deserialize<GMixUnits>(text);
        }

        public
        GMixUnits(GMixTextSource          source            ,
                  ITextInfoEventListener  listener          )
            : base(source)
        {
            this.Initialize(new TextProgressArg(source, listener));
        }
        
        internal
        GMixUnits(TextProgressArg         arg          , 
                  Capture                 capture      )
            : base(arg.Source, capture)
        {
            this.Initialize(arg);
        }

        internal
        GMixUnits(TextProgressArg         arg          , 
                  Int32                   index        , 
                  Int32                   length       )
            : base(arg.Source, index, length)
        {
            this.Initialize(arg);
        }        

        private void
        Initialize(TextProgressArg         arg          )
        {
            ITextInfoEventListener      listener         = arg.Listener;
            // This entry is popped in the finally block, so both the early return and an escaping
            // exception leave the stack as it was.
            arg.Stack.Push("GMixUnits");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                Match       match         = this.Match(StructureRegex); 
            
                if (!match.Success)
                {
                    listener.Submit(TextInfoType.Error, "Invalid format", this);
                    Char        ch            = arg.Source[this.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                    return;
                }

                // Unknown tokens do not stop parsing, and the recognized tokens in the same list
                // are still applied.
                foreach (Capture defect in match.Groups["defect"].Captures)
                {
                    listener.Submit(TextInfoType.Error, "Unknown units", this.Source, defect);
                }

                // A Group used as a Capture exposes its last capture's value and index, so when a
                // kind is listed more than once, the last token is the one passed on.
                if (match.Groups["temperature"].Success)
                {
                    this.TemperatureUnits = new GMixTemperatureUnits(arg, match.Groups["temperature"]).GMixTUnits;
                }

                if (match.Groups["pressure"].Success)
                {
                    this.PressureUnits = new GMixPressureUnits(arg, match.Groups["pressure"]).GMixPUnits;
                }

                if (match.Groups["fraction"].Success)
                {
                    this.FractionType = new GMixFractionType(arg, match.Groups["fraction"]).FractionType;
                }
            }
            catch (Exception                     exc            )
            {
                throw exc;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
            }
        }

        /// <summary>
        /// Null when no temperature token was recognized or when the format check failed.
        /// </summary>
        public GMixTUnits?
        TemperatureUnits
        {
            get;
            private set;
        }

        public GMixPUnits?
        PressureUnits
        {
            get;
            private set;
        }

        public FractionType?
        FractionType
        {
            get;
            private set;
        }
    }
}
