/*
 * Parses the reactions block of CK-style mechanism text: a header keyword, optional options and
 * unit tokens on its line, then one entry per reaction. StructureRegex splits the block, and
 * Initialize hands each capture to a smaller parser (CkReaction, CkReactionSetOptions and the unit
 * parsers), reporting bad or repeated tokens to the listener. Once the reactions are built, each
 * one is given a back-reference to this set. The Actual* properties then turn the parsed, possibly
 * absent units into concrete unit values, falling back to calories, moles, centimetres and
 * seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Text.RegularExpressions;
using Nature.Text;

namespace Nature.Data.CkMarkup
{
    public class CkReactionSet : CkTextFragment
    {
        public static CkReactionSet Parse(string text)
        {
            TextSerializer serializer = new TextSerializer();
            return serializer.Deserialize<CkReactionSet>(text);
        }
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkReaction> m_reactions = new List<CkReaction>();
        private readonly List<ReactionSetOptions> m_options = new List<ReactionSetOptions>();
        /// <summary>
        /// Matches any input as a whole, line breaks included, because (?s) lets the dot cross
        /// newlines.
        /// </summary>
        public static readonly Regex ScopeRegex =
            new Regex(@"^(?:(?s).*)$",
                RegexOptions.Compiled
                );
        /// <summary>
        /// Header tokens must stay on the keyword's line, since [^\r\n\S] is horizontal whitespace
        /// only; anything not recognised lands in optiondefect. Alternatives are tried in order, so
        /// "kcal/mole" is taken as actunits, not energyunits. Each reaction starts at a non-blank
        /// line, and following lines are attached while they contain no '='. The balancing group
        /// (?&lt;reaction-begin&gt;) stores the span from the begin mark to that point as one
        /// "reaction" capture.
        /// </summary>
        public static readonly Regex StructureRegex =
            new Regex(@"^(?:(?s)(?>\s*)(?:\breac(?:tions)?\b)(?>(?>(?>[^\r\n\S]*)(?>(?<option>\b(?>noncon|mwon|mwoff)\b)|(?<actunits>\b(?>(?>[a-z]+[^\r\n\S]*[/][^\r\n\S]*[a-z]+)|kelvins?)\b)|(?<molamountunits>\b(?>molecules?|k?moles?)\b)|(?<energyunits>\b(?>k?cal|joules?)\b)|(?<optiondefect>\S+)))*)(?>\s*)(?>(?>(?>(?>\s*))(?>(?<begin>(?=\S))(?>[^\r\n]+)(?>(?>(?>\s*)(?=\S)(?!(?>[^\r\n=]+)[=])(?>[^\r\n]+)(?>\s*))*)(?<reaction-begin>(?>\s*))))*)(?>\s*))$",
                RegexOptions.Compiled
                );
        /// <summary>
        /// Starts a fresh progress context. The internal constructors reuse a caller's context to
        /// parse a capture or range inside larger text.
        /// </summary>
        public CkReactionSet(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Initialize(new TextProgressArg(source, listener));
        }
        internal CkReactionSet(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Initialize(arg);
        }

        internal CkReactionSet(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Initialize(arg);
        }

        /// <summary>
        /// The push and the pop in finally keep the stack balanced, both on the early return for a
        /// failed match and when a nested parser throws.
        /// </summary>
        private void Initialize(TextProgressArg arg)
        {
            ITextInfoEventListener listener = arg.Listener;
            arg.Stack.Push("CkReactionSet");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                Match match = StructureRegex.Match(this);
                // On a failed match, no reactions, options or units are recorded.
                if (!match.Success)
                {
                    listener.Submit(TextInfoType.Error, "Invalid format", this);
                    char currentChar = arg.Source[Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                    return;
                }
                for (int i = 0; i < match.Groups["reaction"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["reaction"].Captures[i];
                    char currentChar = arg.Source[capture.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                    m_reactions.Add(new CkReaction(arg, capture));
                }
                foreach (Capture capture in match.Groups["option"].Captures)
                {
                    CkReactionSetOptions reactionSetOptions = new CkReactionSetOptions(arg, capture);
                    m_options.Add(reactionSetOptions.ReactionSetOptions);
                }
                foreach (Capture capture in match.Groups["optiondefect"].Captures)
                {
                    listener.Submit(TextInfoType.Error, "Unknown option", Source, capture);
                }
                // For each unit kind, every capture after the first is reported as a duplicate but
                // still parsed. The last one wins, so "reactions kelvin cal/mole" reports cal/mole
                // and keeps it.
                for (int i = 0; i < match.Groups["actunits"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["actunits"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", Source, capture);
                    }
                    ActivationEnergyUnits = new CkReactionActivationEnergyUnits(arg, capture).ActivationEnergyUnits;
                }
                for (int i = 0; i < match.Groups["molamountunits"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["molamountunits"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", Source, capture);
                    }
                    MolAmountUnits = new CkReactionMolAmountUnits(arg, capture).ReactionMolAmountUnits;
                }
                for (int i = 0; i < match.Groups["energyunits"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["energyunits"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", Source, capture);
                    }
                    EnergyUnits = new CkReactionEnergyUnits(arg, capture).ReactionEnergyUnits;
                }
                // Runs only after every reaction exists, so each back-reference points to a fully
                // populated set.
                OnInitialized();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
            }
        }
        public const EnergyUnits DefaultEnergyUnits = Nature.EnergyUnits.Calorie;
        public const MolarAmountUnits DefaultMolarAmountUnits = MolarAmountUnits.Mole;
        public const LengthUnits DefaultLengthUnits = LengthUnits.CentiMeter;
        public const TimeUnits DefaultTimeUnits = TimeUnits.Second;
        public ActivationEnergyUnits? ActivationEnergyUnits { get; private set; }
        public ReactionMolAmountUnits? MolAmountUnits { get; private set; }
        public ReactionEnergyUnits? EnergyUnits { get; private set; }
        /// <summary>
        /// A new read-only wrapper is made on each call, so callers can't change the internal list.
        /// </summary>
        public IEnumerable<CkReaction> Reactions
        {
            get
            {
                return new ReadOnlyCollection<CkReaction>(m_reactions);
            }
        }

        private void OnInitialized()
        {
            foreach (CkReaction reaction in m_reactions)
            {
                reaction.ReactionSet = this;
            }
        }

        /// <summary>
        /// Calories per mole, used when the header names no activation-energy unit; a new array is
        /// returned each time.
        /// </summary>
        public static object[] DefaultActivationEnergyUnits
        {
            get
            {
                return new object[] { Nature.EnergyUnits.Calorie, Nature.MolarAmountUnits.Mole };
            }
        }
        /// <summary>
        /// Kelvin yields a one-element array, and the other cases yield energy plus molar-amount
        /// pairs, so callers must check the length. Any enum value not listed throws
        /// NotSupportedException.
        /// </summary>
        public object[] ActualActivationEnergyUnits
        {
            get
            {
                if (ActivationEnergyUnits == null)
                {
                    return DefaultActivationEnergyUnits;
                }
                switch (ActivationEnergyUnits.Value)
                {
                    case Data.CkMarkup.ActivationEnergyUnits.CalMole:
                        return new object[] { Nature.EnergyUnits.Calorie, Nature.MolarAmountUnits.Mole };
                    case Data.CkMarkup.ActivationEnergyUnits.JouleMole:
                        return new object[] { Nature.EnergyUnits.Joule, Nature.MolarAmountUnits.Mole };
                    case Data.CkMarkup.ActivationEnergyUnits.Kelvin:
                        return new object[] { TemperatureUnits.Kelvin };
                    case Data.CkMarkup.ActivationEnergyUnits.KiloCalMole:
                        return new object[] { Nature.EnergyUnits.KiloCalorie, Nature.MolarAmountUnits.Mole };
                    default: throw new NotSupportedException(ActivationEnergyUnits.Value.ToString());
                }
            }
        }
        /// <summary>
        /// The parsed value is mapped by its enum member name through Units.Parse, so
        /// ReactionEnergyUnits names must be ones Units.Parse accepts.
        /// </summary>
        public Nature.EnergyUnits ActualEnergyUnits
        {
            get
            {
                if (EnergyUnits == null)
                {
                    return Nature.EnergyUnits.Calorie;
                }
                return Units.Parse<Nature.EnergyUnits>(this.EnergyUnits.Value.ToString());
            }
        }
        /// <summary>
        /// Mapped by enum name the same way as ActualEnergyUnits, falling back to moles when the
        /// header gave no amount unit.
        /// </summary>
        public Nature.MolarAmountUnits ActualMolarAmountUnits
        {
            get
            {
                if (MolAmountUnits == null)
                {
                    return Nature.MolarAmountUnits.Mole;
                }
                return Units.Parse<Nature.MolarAmountUnits>(this.MolAmountUnits.Value.ToString());
            }
        }
        /// <summary>
        /// Fixed at centimetres, since the header grammar has no length-unit token.
        /// </summary>
        public Nature.LengthUnits ActualLengthUnits
        {
            get
            {
                return LengthUnits.CentiMeter;
            }
        }
        /// <summary>
        /// Fixed at seconds, for the same reason.
        /// </summary>
        public Nature.TimeUnits ActualTimeUnits
        {
            get
            {
                return TimeUnits.Second;
            }
        }
    }
}
