/*
 * Parses reaction text into parts by matching each fragment against an anchored regular expression
 * and reading its named groups. An equation yields forward and reverse CkSynthesis parts, an
 * optional third body and an arrow that sets IsReversible; a synthesis yields CkReagent children,
 * and CkArrhenius, CkTroe and CkSri read small counts of numeric tokens. Each constructor hands a
 * TextProgressArg to Initialize, which pushes its name on the shared stack, sets properties,
 * reports format, duplicate and number errors to the listener instead of throwing, and pops the
 * stack. Nested parts reuse the parent's arg and capture, so one source, listener and stack serve
 * them all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.ComponentModel.Composition;
using Nature.Text;
using Nature.Data;

namespace Nature.Data.CkMarkup
{
    /// <summary>
    /// <para>
    /// CkEquation encapsulates the full chemical reaction formula.
    /// </para>
    /// </summary>
    public class CkEquation
        : CkTextFragment
    {
        /// <summary>
        /// Equation regex pattern is designed to capture the forward, reverse, and
        /// optional third body synthesis terms.
        /// </summary>
        public static readonly Regex StructureRegex;

        /// <summary>
        /// With (?s) the dot also matches line breaks, so the pattern assigned in the static
        /// constructor accepts any text in full, the empty string included; the other classes set
        /// the same pattern.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkEquation Parse(String text)
        {
            // A new serializer is made on each call; the parsed value and any exception come from
            // Deserialize, and this method adds no checks of its own.
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkEquation>(text );
        }

        /// <summary>
        /// Represents the complete CK equation term associated with a reaction rule.
        /// </summary>
        /// <param name="source">Equation text</param>
        /// <param name="listener">The text information event listener or null.</param>
        public CkEquation(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            // Starts a new parse context from the caller's source and listener; the CkSynthesis
            // and CkReagent parts built during Initialize receive this same context.
            this.Initialize(new TextProgressArg(source,listener));
        }

        /// <summary>
        /// Used when an enclosing parser has already matched this fragment: the span comes from the
        /// capture, and the parent's arg is reused so errors reach the same listener and the stack
        /// shows the nesting.
        /// </summary>
        internal CkEquation(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize(arg);
        }

        /// <summary>
        /// Same as the capture form, but the span is given as a start index and length within
        /// arg.Source.
        /// </summary>
        internal CkEquation(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize(arg);
        }

        /// <summary>
        /// Initialize a new Equation term.
        /// </summary>
        /// <param name="arg">The source text and the text information event listener.</param>
        void Initialize(TextProgressArg arg)
        {
            var listener = arg.Listener;
            // The name stays on the shared stack while the nested CkSynthesis parsers run; the
            // finally block pops it on every exit, the early return and thrown exceptions
            // included, so the caller sees a balanced stack.
            arg.Stack.Push("CkEquation");
            try
            {
                TextTrace.Verbose("Validating equation");
                // StructureRegex is anchored at both ends, so the whole fragment must fit the
                // equation form or none of its parts are read.
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // Format errors are reported, not thrown; returning here leaves ThirdBody,
                    // FwdReaction and RevReaction null and IsReversible false.
                    listener.Submit( TextInfoType.Error, "Invalid format", this );
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                // The arrow text is tested separately: "<=>" fits the first branch and a bare "="
                // with any trailing spaces fits the second, so both are reversible, while "=>" has
                // a ">" after the "=" and fits neither, leaving IsReversible false.
                if (match.Groups["arrow"].Success && Regex.IsMatch(
                    match.Groups["arrow"].Value, @"^(?:[<]\s*[=].*|\s*[=]\s*)$"))
                {
                    this.IsReversible = true;
                }
                // Every capture is read; any after the first is reported as a duplicate and then
                // overwrites ThirdBody, so the last one wins.
                for (int index = 0; index < match.Groups["thbody"].Captures.Count; index++)
                {
                    var capture = match.Groups["thbody"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit(TextInfoType.Error,
                            "Duplicate entry", this.Source, capture );
                    }
                    // The stored value is the result of MapString, not the raw capture; the thbody
                    // group holds no spaces or ")", so "( + M )" captures just "M".
                    this.ThirdBody = arg.MapString(capture.Value);
                }

                for (int index = 0; index < match.Groups["fwd"].Captures.Count; index++)
                {
                    var capture = match.Groups["fwd"].Captures[index];
                    // The forward side is parsed by a child CkSynthesis over the capture's span
                    // with the shared arg, so its reagent errors reach the same listener. For "H +
                    // O2 (+M) <=> HO2 (+M)" that span is "H + O2 ", trailing space included,
                    // because the fwd group stops at a space only when an arrow follows it.
                    this.FwdReaction =  new CkSynthesis(arg, capture );
                    // Unlike the third-body loop, the duplicate check comes after the child is
                    // built, and the error points at the whole match rather than at the capture.
                    if( index > 0 )
                    {
                        listener.Submit(TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                }

                for (int index = 0; index < match.Groups["rev"].Captures.Count; index++)
                {
                    var capture = match.Groups["rev"].Captures[index];
                    // In the example above the reverse span is " HO2 ": the trailing "(+M)" is
                    // excluded because it repeats the forward third body's text. With no forward
                    // third body nothing is excluded, so in "A = B (+M)" the reverse span is "B
                    // (+M)", the space after "=" having gone into the arrow group.
                    this.RevReaction = new CkSynthesis(arg, capture );
                    if (index > 0)
                    {
                        listener.Submit(TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get the optional reaction third body or null if the reaction does not
        /// specifiy a generic third body formula.
        /// </summary>
        public String ThirdBody { get; private set; }

        /// <summary>
        /// Returns true if the equation uses the reversible syntax that exhibits
        /// elementary reversable characteristics.
        /// </summary>
        public bool IsReversible { get; private set; }

        /// <summary>
        /// Get the forward reaction formula.
        /// </summary>
        public CkSynthesis FwdReaction { get; private set; }

        /// <summary>
        /// Get the reverse reaction formula.
        /// </summary>
        public CkSynthesis RevReaction { get; private set; }

        /// <summary>
        /// Runs once before the type is first used, so both patterns are built and compiled a
        /// single time and shared by every instance.
        /// </summary>
        static CkEquation()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            // Trace for "A + B (+M) = C (+M)": fwd takes characters until one begins an arrow or a
            // "(+X)" block, giving "A + B "; thbody takes "M"; the arrow takes "= " with its
            // trailing space; rev takes "C " and stops before the "(+M)" that repeats thbody,
            // which the final optional group consumes. The fwd group is atomic, so "A (+M) + B =
            // C" stops fwd at "A ", meets "+" where the arrow must be and cannot backtrack, so the
            // match fails; each side also needs at least one character, so "A =" fails too.
            StructureRegex = new Regex(@"^(?:"

                //fwd reaction operation
                //match everything upto the start of the rev reaction and reaction type sign ( => or <=> ).
                //the fwd reaction might or might not have a thbody.
                + @"(?>\s*)(?<fwd>(?>"

                //this part really makes sure we do not start the reagent portion of the fwd reaction
                //with a third body definition.
                + @"(?![<]?(?>\s*)[=])(?![(](?>\s*)[+](?>\s*)[^)\s]+(?>\s*)[)])."

                + @")+)"

                //optional thbody portion
                + @"(?>\s*)(?>[(](?>\s*)[+](?>\s*)(?<thbody>[^)\s]+)(?>\s*)[)])?"

                //reaction type
                + @"(?>\s*)(?<arrow>"

                + @"[<](?>\s*)[=](?>\s*)[>]"

                + @"|[=](?>\s*)(?>[>]?)"

                + @")"

                // rev reaction is all terms that match without look ahead error
                // see fwd reaction.
                // Note the thbody exclusion is conditional based on the first
                // group's match state.  If fwd matches, then we exclude the thbody
                // opt []. If fwd fails, then the rev reagents must not match a
                //th []. Since fwd is greedy, the backtracing makes sure we don't
                // grab the same thbody twice.

                + @"(?<rev>(?>"

                + @"(?(thbody)(?![(](?>\s*)[+](?>\s*)\k<thbody>(?>\s*)[)]))."

                + @")+)"

                + @"(?>[(](?>\s*)[+](?>\s*)\k<thbody>(?>\s*)[)])?"

                + @"(?>\s*)"

                + @")$"

                , RegexOptions.Compiled
                );
        }
    }

    /// <summary>
    /// Splits one side of an equation into reagents at "+" separators and parses each into a child
    /// CkReagent, keeping their written order.
    /// </summary>
    public class CkSynthesis
        : CkTextFragment
    {
        public static readonly Regex StructureRegex;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkSynthesis Parse(String text)
        {
            // Same delegation as CkEquation.Parse, typed for a synthesis.
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkSynthesis>( text );
        }

        /// <summary>
        /// Initialize a new synthesis term.
        /// </summary>
        /// <param name="source">The source documentation text.</param>
        /// <param name="listener">The text information event listener or null.</param>
        /// <see cref="CkReagent"/>
        public CkSynthesis(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            // Fresh parse context for a synthesis parsed on its own; CkEquation instead uses the
            // internal capture constructor with its own arg.
            this.Initialize(new TextProgressArg(source, listener));
        }

        /// <summary>
        /// Called by CkEquation with the fwd or rev capture and the equation's arg.
        /// </summary>
        internal CkSynthesis(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize(arg);
        }

        internal CkSynthesis(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize(arg);
        }

        void Initialize(TextProgressArg arg )
        {
            var listener = arg.Listener;
            // Pushed for the span of the reagent parsing and popped in the finally block on every
            // exit, as in CkEquation.
            arg.Stack.Push("CkSynthesis");
            try
            {
                TextTrace.Verbose("Validating synthesis");
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // Empty or all-space text fails here, since every term must begin at a
                    // non-space character; Reagents then stays empty.
                    listener.Submit(TextInfoType.Error, "Invalid format", this);
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                // Captures of the balancing group are read in text order, so m_reagents keeps the
                // written order; each CkReagent matches its own span and reports its own errors to
                // the shared listener.
                for (int index = 0; index < match.Groups["reagent"].Captures.Count; index++)
                {
                    var capture = match.Groups["reagent"].Captures[index];
                    TextTrace.Verbose(arg.Source[capture.Index]);
                    // Each child gets the same arg, so its name is pushed above "CkSynthesis" on
                    // the shared stack while it runs.
                    m_reagents.Add(new CkReagent(arg, capture));
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get an enumerated list of the reagents in the synthesis reactant or product.
        /// </summary>
        public IEnumerable<CkReagent> Reagents
        {
            get
            {
                // ReadOnlyCollection wraps the live list rather than copying it, so callers can
                // enumerate but not add or remove; each get makes a new wrapper.
                return new ReadOnlyCollection<CkReagent>(m_reagents);
            }
        }

        /// <summary>
        /// Filled only by Initialize, one entry per reagent capture; left empty when the format
        /// check fails.
        /// </summary>
        [DebuggerBrowsable( DebuggerBrowsableState.Never )]
        private readonly List<CkReagent> m_reagents = new List<CkReagent>();

        static CkSynthesis()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            // A number as digits with an optional point and digits, or a point then digits,
            // followed by an optional e, f or d exponent of one to three digits with an optional
            // sign. The group is atomic, so once matched it gives back no characters.
            string fpnumber = @"(?:(?>(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[efd][+-]?\d{1,3})?))";

            // Each atomic round skips spaces, pushes an empty open capture, reads an optional
            // number so that a sign or exponent "+" is not taken as a separator, then a name in
            // which "+" is allowed only before the end or before another "+", then a separator or
            // the end; reagent-open pops open and captures the text between them. For "2H2 + O2"
            // the reagents are "2H2 " and "O2"; for "H+ + OH-" the first name keeps "H+ " because
            // that "+" is followed by another, giving "H+ " and "OH-".
            StructureRegex = new Regex(@"^(?:(?>\s*)(?>(?>\s*)(?=\S)(?<open>)"
                + @"(?:(?:[+]?" + fpnumber + "))?"
                + @"(?>(?>[^+]|[+](?>\s*)(?=$|[+]))+)"
                + @"(?<reagent-open>"
                + @"\s*[+]\s*"
                + @"|"
                + @"$))+"
                + @"(?>\s*))$"
                , RegexOptions.Compiled);
        }
    }

    /// <summary>
    /// Represents a reagent in a synthesis definition.
    /// </summary>
    public class CkReagent
        : CkTextFragment
    {
        public static readonly Regex StructureRegex;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkReagent Parse(String text)
        {
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkReagent>( text );
        }

        /// <summary>
        /// Represents a reagent in a chemical reaction synthsis.
        /// </summary>
        /// <param name="source">The source documentation text.</param>
        /// <param name="listener">The text information event listener or null.</param>
        /// <see cref="CkSynthesis"/>
        public CkReagent(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            // Fresh parse context; CkSynthesis uses the internal capture constructor instead,
            // passing its shared arg.
            this.Initialize(new TextProgressArg(source, listener));
        }

        /// <summary>
        /// Called by CkSynthesis for each reagent capture.
        /// </summary>
        internal CkReagent(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize( arg );
        }

        internal CkReagent(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize( arg );
        }

        void Initialize(TextProgressArg arg )
        {
            var listener = arg.Listener;
            // Pushed while this reagent is checked and popped in the finally block even after the
            // early return.
            arg.Stack.Push("CkReagent");
            try
            {
                TextTrace.Verbose("Validating reagent");
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // On a failed match ReagentID stays null and Coefficient stays null.
                    listener.Submit( TextInfoType.Error, "Invalid format", this );
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                // The id group is required by the pattern, so ReagentID is set whenever the format
                // check passes; a later capture would overwrite an earlier one after the duplicate
                // error.
                for (int index = 0; index < match.Groups["id"].Captures.Count; index++)
                {
                    var capture = match.Groups["id"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit(TextInfoType.Error,
                            "Duplicate entry",
                            this.Source, capture);
                    }
                    // Stores MapString's result, not the raw capture text.
                    ReagentID = arg.MapString(capture.Value);
                }
                // Coefficient stays null when the text starts with no number. The capture is
                // parsed with the invariant culture, so a point is the decimal separator whatever
                // the current culture is.
                for (int index = 0; index < match.Groups["coef"].Captures.Count; index++)
                {
                    var capture = match.Groups["coef"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit(TextInfoType.Error,
                            "Duplicate entry", this.Source, match);
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        // Coefficient becomes non-null only here, so a coefficient of 0 written in
                        // the text is told apart from no coefficient.
                        this.Coefficient = temp;
                    }
                    else
                    {
                        // On a parse failure Coefficient keeps its earlier value, null unless a
                        // previous capture parsed, and the error points at the whole coef group.
                        listener.Submit(TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["coef"] );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get the reagent id (formula or identifier).
        /// </summary>
        public string ReagentID { get; private set; }

        /// <summary>
        /// Get the reagent stoichiometric coefficient, or null if the coefficient
        /// is not specified.
        /// </summary>
        public Double? Coefficient { get; private set; }

        static CkReagent()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            string fpnumber = @"(?:(?>(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[efd][+-]?\d{1,3})?))";

            // An optional leading number, which may carry a "+" sign, then the identifier:
            // non-space runs joined by inner spaces, with outer spaces left out. "2 H2O" gives
            // coef "2" and id "H2O", "2H2 " gives "2" and "H2", and "+1.5 O2" gives "+1.5" and
            // "O2". Text that is only a number, such as "2", leaves nothing for the id, so the
            // optional coef is skipped and the id becomes "2" with no coefficient.
            StructureRegex = new Regex(@"^(?:(?s)"
                + @"(?>\s*)"
                + @"(?:(?<coef>(?:[+]?" + fpnumber + "))"
                + @"(?>\s*))?"
                + @"(?>(?<id>\S+(\s+\S+)*))"
                + @"(?>\s*)"
                + @")$"
                , RegexOptions.Compiled );
        }
    }

    /// <summary>
    /// Reads exactly three whitespace-separated tokens into CoefA, CoefB and CoefC; any other token
    /// count fails the format check.
    /// </summary>
    public class CkArrhenius
        : CkTextFragment
    {
        public static readonly Regex StructureRegex;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkArrhenius Parse(String text)
        {
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkArrhenius>( text );
        }

        /// <summary>
        /// Initialize a new Arrhenius coefficient term.
        /// </summary>
        /// <param name="source">The source documentation text.</param>
        /// <param name="listener">The text information event listener or null.</param>
        public CkArrhenius(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            this.Initialize(new TextProgressArg(source, listener));
        }

        /// <summary>
        /// Span-based form for an enclosing parser that shares its arg; errors then reach that
        /// parser's listener.
        /// </summary>
        internal CkArrhenius(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize( arg );
        }

        internal CkArrhenius(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize( arg );
        }

        /// <summary>
        /// Initialize a new Arrhenius coefficient term.
        /// </summary>
        /// <param name="arg">The source text and the text information event listener.</param>
        void Initialize(TextProgressArg arg )
        {
            var listener = arg.Listener;
            // Pushed before any check and popped in the finally block, so the early return still
            // leaves the stack as it was.
            arg.Stack.Push("CkArrhenius");
            try
            {
                TextTrace.Verbose("Validating coefficients");
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // On a failed match all three coefficients keep their default of 0.
                    listener.Submit( TextInfoType.Error, "Invalid format", this );
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                for (int index = 0; index < match.Groups["a"].Captures.Count; index++)
                {
                    var capture = match.Groups["a"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    // temp is only copied into the property when TryParse succeeds.
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefA = temp;
                        // A negative CoefA is still stored; the listener only receives an error
                        // that points at that capture.
                        if( this.CoefA < 0.0 )
                        {
                            listener.Submit( TextInfoType.Error,
                                "Expected value >= 0", this.Source, capture );
                        }
                    }
                    else
                    {
                        // On a parse failure CoefA keeps its default of 0 and the error points at
                        // the whole a group rather than one capture.
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["a"] );
                    }
                }
                // CoefB and CoefC take any sign; only A has a range check.
                for (int index = 0; index < match.Groups["b"].Captures.Count; index++)
                {
                    var capture = match.Groups["b"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefB = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["b"] );
                    }
                }
                for (int index = 0; index < match.Groups["c"].Captures.Count; index++)
                {
                    var capture = match.Groups["c"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefC = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["c"] );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get coeffecient A
        /// </summary>
        public double CoefA { get; private set; }

        /// <summary>
        /// Get coefficient B
        /// </summary>
        public double CoefB { get; private set; }

        /// <summary>
        /// Get coefficient C, also known as the activation temperature, Ta.
        /// </summary>
        public double CoefC { get; private set; }

        static CkArrhenius()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            // Tokens are any non-space runs, so the pattern only counts them and leaves number
            // checks to TryParse: "1.0E13 0.0 15000" gives A=1e13, B=0 and C=15000, while "1 2"
            // and "1 2 3 4" fail.
            StructureRegex = new Regex(@"^(?:"

                    + @"(?>\s*)"

                    + @"(?<a>(?>\S+))"

                    + @"(?>\s+)"

                    + @"(?<b>(?>\S+))"

                    + @"(?>\s+)"

                    + @"(?<c>(?>\S+))"

                    + @"(?>\s*)"
                    + @")$"
                , RegexOptions.Compiled);
        }
    }

    /// <summary>
    /// Reads three required tokens and an optional fourth into CoefA to CoefD, with CoefD left null
    /// when only three are given.
    /// </summary>
    public class CkTroe
        : CkTextFragment
    {
        public static readonly Regex StructureRegex;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkTroe Parse(String text)
        {
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkTroe>( text );
        }

        /// <summary>
        /// Initialize a new Troe coefficient term.
        /// </summary>
        /// <param name="source">The source documentation text.</param>
        /// <param name="listener">The text information event listener or null.</param>
        public CkTroe(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            this.Initialize(new TextProgressArg(source, listener));
        }

        internal CkTroe(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize( arg );
        }

        internal CkTroe(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize( arg );
        }

        /// <summary>
        /// Initialize a new Troe coefficient term.
        /// </summary>
        /// <param name="arg">The source text and the text information event listener.</param>
        void Initialize(TextProgressArg arg )
        {
            var listener = arg.Listener;
            // Popped in the finally block on every exit, as in the other parsers here.
            arg.Stack.Push("CkTroe");
            try
            {
                TextTrace.Verbose("Validating coefficients");
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // On a failed match A, B and C stay 0 and CoefD stays null.
                    listener.Submit( TextInfoType.Error, "Invalid format", this );
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                // Reads a to d in that order; each token is parsed with the invariant culture, and
                // a failed parse leaves that coefficient at its default.
                for (int index = 0; index < match.Groups["a"].Captures.Count; index++)
                {
                    var capture = match.Groups["a"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefA = temp;
                        // As in CkArrhenius, only A is range-checked and a negative value is
                        // stored anyway.
                        if( this.CoefA < 0.0 )
                        {
                            listener.Submit( TextInfoType.Error,
                                "Expected value >= 0", this.Source, capture );
                        }
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["a"] );
                    }
                }
                for (int index = 0; index < match.Groups["b"].Captures.Count; index++)
                {
                    var capture = match.Groups["b"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefB = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["b"] );
                    }
                }
                for (int index = 0; index < match.Groups["c"].Captures.Count; index++)
                {
                    var capture = match.Groups["c"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefC = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["c"] );
                    }
                }
                // Runs only when a fourth token was captured, the only way CoefD gets a value.
                for (int index = 0; index < match.Groups["d"].Captures.Count; index++)
                {
                    var capture = match.Groups["d"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        // CoefD is nullable, so a written 0 for d differs from an absent fourth
                        // token.
                        this.CoefD = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["d"] );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get coeffecient A
        /// </summary>
        public double CoefA { get; private set; }

        /// <summary>
        /// Get coefficient B
        /// </summary>
        public double CoefB { get; private set; }

        /// <summary>
        /// Get coefficient C
        /// </summary>
        public double CoefC { get; private set; }

        /// <summary>
        /// Get coefficient D, or null if not specified.
        /// </summary>
        public double? CoefD { get; private set; }

        static CkTroe()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            // Unlike CkArrhenius, c and d are not atomic, but both hold only non-space characters:
            // for "1 2 3" greedy c takes "3" and d is skipped, for "1 2 3 4" d is "4", and a fifth
            // token leaves text before the end anchor, so "1 2 3 4 5" fails.
            StructureRegex = new Regex(@"^(?:"

                    + @"(?>\s*)"

                    + @"(?<a>\S+)"

                    + @"(?>\s+)"

                    + @"(?<b>\S+)"

                    + @"(?>\s+)"

                    + @"(?<c>\S+)"

                    + @"(?>\s*)"

                    + @"(?<d>\S+)?"

                    + @"(?>\s*)"
                    + @")$"
                , RegexOptions.Compiled);
        }
    }

    /// <summary>
    /// Reads three required tokens and an optional pair into CoefA to CoefE; the pattern captures d
    /// and e together or not at all.
    /// </summary>
    public class CkSri
        : CkTextFragment
    {
        public static readonly Regex StructureRegex;

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly Regex ScopeRegex;

        /// <summary>
        /// Parse the text and return the parsed value or throw an exception if
        /// an error is encountered.
        /// </summary>
        public static CkSri Parse(String text)
        {
            var serializer = new TextSerializer();
            return serializer.Deserialize<CkSri>( text );
        }

        /// <summary>
        /// Initialize a new SRI coefficient term.
        /// </summary>
        /// <param name="source">The source documentation text.</param>
        /// <param name="listener">The text information event listener or null.</param>
        public CkSri(CkTextSource source, ITextInfoEventListener listener)
            : base( source )
        {
            this.Initialize(new TextProgressArg(source, listener));
        }

        internal CkSri(TextProgressArg arg, Capture capture)
            : base( arg.Source, capture )
        {
            this.Initialize( arg );
        }

        internal CkSri(TextProgressArg arg, int index, int length)
            : base( arg.Source, index, length )
        {
            this.Initialize( arg );
        }

        /// <summary>
        /// Same flow as the other parsers: match, then read a to e in order, each capture parsed
        /// with the invariant culture.
        /// </summary>
        void Initialize(TextProgressArg arg )
        {
            var listener = arg.Listener;
            arg.Stack.Push("CkSri");
            try
            {
                TextTrace.Verbose("Valdating coefficients");
                var match = this.Match( StructureRegex );
                if (!match.Success)
                {
                    // On a failed match A, B and C stay 0 and CoefD and CoefE stay null.
                    listener.Submit( TextInfoType.Error, "Invalid format", this );
                    TextTrace.Error(arg.Source[this.Index]);
                    return;
                }
                for (int index = 0; index < match.Groups["a"].Captures.Count; index++)
                {
                    var capture = match.Groups["a"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefA = temp;
                        if( this.CoefA < 0.0 )
                        {
                            listener.Submit( TextInfoType.Error,
                                "Expected value >= 0", this.Source, capture );
                        }
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["a"] );
                    }
                }
                for (int index = 0; index < match.Groups["b"].Captures.Count; index++)
                {
                    var capture = match.Groups["b"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefB = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["b"] );
                    }
                }
                for (int index = 0; index < match.Groups["c"].Captures.Count; index++)
                {
                    var capture = match.Groups["c"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefC = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["c"] );
                    }
                }
                // With five tokens both the d and e loops run; with three neither does, leaving
                // CoefD and CoefE null.
                for (int index = 0; index < match.Groups["d"].Captures.Count; index++)
                {
                    var capture = match.Groups["d"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        this.CoefD = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["d"] );
                    }
                }
                for (int index = 0; index < match.Groups["e"].Captures.Count; index++)
                {
                    var capture = match.Groups["e"].Captures[index];
                    if (index > 0)
                    {
                        listener.Submit( TextInfoType.Error,
                            "Duplicate entry", this.Source, match );
                    }
                    double temp = 0.0;
                    if (Double.TryParse(capture.Value, NumberStyles.Any,
                        CultureInfo.InvariantCulture, out temp ))
                    {
                        // As with CoefD, a written value of 0 still makes CoefE non-null.
                        this.CoefE = temp;
                    }
                    else
                    {
                        listener.Submit( TextInfoType.Error,
                            "Expected real number", this.Source, match.Groups["e"] );
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Verbose();
            }
        }

        /// <summary>
        /// Get coeffecient A
        /// </summary>
        public double CoefA { get; private set; }

        /// <summary>
        /// Get coefficient B
        /// </summary>
        public double CoefB { get; private set; }

        /// <summary>
        /// Get coefficient C
        /// </summary>
        public double CoefC { get; private set; }

        /// <summary>
        /// Get coeffecient D
        /// </summary>
        public double? CoefD { get; private set; }

        /// <summary>
        /// Get coeffecient E
        /// </summary>
        public double? CoefE { get; private set; }

        static CkSri()
        {
            ScopeRegex = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);

            // Only three or five tokens match. For "1 2 3 4" the optional group needs a token
            // after d, finds none, and the leftover "4" blocks the end anchor, so the format check
            // fails.
            StructureRegex = new Regex(@"^(?:\s*(?<a>\S+)\s+(?<b>\S+)\s+(?<c>\S+)\s*"
                    + @"(?:\s+(?<d>\S+)\s+(?<e>\S+)\s*)?\s*)$"
                , RegexOptions.Compiled);
        }
    }
}
