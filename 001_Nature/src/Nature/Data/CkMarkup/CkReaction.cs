/*
 * Parses one reaction entry of CK markup text into a CkReaction and exposes it through
 * IChemicalReaction. The entry is matched as a whole against StructureRegex; each named group's
 * captures are then handed to small fragment types (CkEquation, CkArrhenius, CkTroe,
 * CkReagentOrder and so on), which share the same TextProgressArg so errors go to one listener
 * with one context stack. Derived values such as reaction orders and the IChemicalReaction views
 * are computed lazily from the parsed parts. Rate parameters are unit-converted using the owning
 * CkReactionSet's units, with fixed defaults when no set is attached.
 */
namespace Nature.Data.CkMarkup
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Diagnostics.Contracts;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Nature.Text;

    /// <summary>
    /// Apart from the internal ReactionSet link, all state is set during construction by
    /// Initialize; public setters are private.
    /// </summary>
    public class CkReaction : CkTextFragment, IChemicalReaction
    {
        #region Constructors

        /// <summary>
        /// Entry point for standalone text: the whole source value must already match
        /// StructureRegex, and a fresh TextProgressArg is built around the source and listener.
        /// </summary>
        public CkReaction(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Contract.Requires(listener != null);
            Contract.Requires(StructureRegex.IsMatch(source.Value));
            Contract.Ensures(this.m_ford != null);
            Contract.Ensures(this.m_rord != null);
            Contract.Ensures(this.m_enhanced != null);

            CkTextFragment.TextProgressArg arg = new CkTextFragment.TextProgressArg(source, listener);
            this.Initialize(arg);
        }

        /// <summary>
        /// Used when a parent parser has already located this entry as a regex capture; the
        /// parent's TextProgressArg is reused, so errors share its listener and context stack.
        /// </summary>
        internal CkReaction(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Contract.Ensures(this.m_ford != null);
            Contract.Ensures(this.m_rord != null);
            Contract.Ensures(this.m_enhanced != null);

            this.Initialize(arg);
        }

        /// <summary>
        /// Same as the capture overload, but the fragment is given as an index and length within
        /// the parent source.
        /// </summary>
        internal CkReaction(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Contract.Ensures(this.m_ford != null);
            Contract.Ensures(this.m_rord != null);
            Contract.Ensures(this.m_enhanced != null);

            this.Initialize(arg);
        }

        #endregion
        #region Public Static Fields

        /// <summary>
        /// Accepts any string, newlines included, because of the (?s) flag.
        /// </summary>
        public static readonly Regex ScopeRegex = new Regex("^(?:(?s).*)$", RegexOptions.Compiled);

        /// <summary>
        /// The first line is split into an equation group (text up to and including an '=' plus the
        /// lazily matched rest of the line) and fwd (the last three whitespace-separated tokens on
        /// that line). Following tokens are keyword blocks such as "low / ... /": each opens an
        /// "open" capture and the balancing group (e.g. low-open) captures the text between the
        /// slashes into the keyword's group. Bare flags, "species / number /" enhanced entries and
        /// an optional trailing "end" follow; any other token falls into auxdefect, so stray text
        /// still lets the overall match succeed. Keywords are matched in lowercase only, as the
        /// pattern has no IgnoreCase option.
        /// </summary>
        public static readonly Regex StructureRegex = new Regex("^(?:(?s)(?>\\s*)(?=\\S)(?>(?<equation>(?>[^=]+=)(?>\\s*\\S*)[^\\r\\n]*?)(?<fwd>(?>\\s+\\S+){3})[^\\S\\r\\n]*(?:$|\\r?\\n))(?>\\s*)(?>(?>(?>\\s*)(?=\\S)(?!\\bend\\b)(?>(?<open>(?>\\blow\\b\\s*[/]))(?>[^/]+)(?<low-open>[/])?|(?<open>(?>\\brev\\b\\s*[/]))(?>[^/]+)(?<rev-open>[/])?|(?<open>(?>\\bhigh\\b\\s*[/]))(?>[^/]+)(?<high-open>[/])?|(?<open>(?>\\btroe\\b\\s*[/]))(?>[^/]+)(?<troe-open>[/])?|(?<open>(?>\\bsri\\b\\s*[/]))(?>[^/]+)(?<sri-open>[/])?|(?<open>(?>\\blt\\b\\s*[/]))(?>[^/]+)(?<lt-open>[/])?|(?<open>(?>\\brlt\\b\\s*[/]))(?>[^/]+)(?<rlt-open>[/])?|(?<open>(?>\\bjan\\b\\s*[/]))(?>[^/]+)(?<jan-open>[/])?|(?<open>(?>\\bfit1\\b\\s*[/]))(?>[^/]+)(?<fit1-open>[/])?|(?<open>(?>\\bhv\\b\\s*[/]))(?>[^/]+)(?<hv-open>[/])?|(?<open>(?>\\btdep\\b\\s*[/]))(?>[^/]+)(?<tdep-open>[/])?|(?<open>(?>\\bford\\b\\s*[/]))(?>[^/]+)(?<ford-open>[/])?|(?<open>(?>\\brord\\b\\s*[/]))(?>[^/]+)(?<rord-open>[/])?|(?<open>(?>\\bexci\\b\\s*[/]))(?>[^/]+)(?<exci-open>[/])?|(?<hv>(?>\\bhv\\b))|(?<mome>(?>\\bmome\\b))|(?<xsmi>(?>\\bxsmi\\b))|(?<duplicate>(?>\\bdup(?:licate)?\\b))|(?<enhanced>(?>[^\\s/]+(?>\\s*)[/](?>\\s*)(?:(?>(?:(?:\\d+\\.?\\d*)|(?:\\.\\d+))(?:[efd][+-]?\\d{1,3})?))(?>\\s*)[/]))|(?<auxdefect>\\S+))(?>\\s*))*)(?>\\s*)(?>\\bend\\b\\s*$)?)$", RegexOptions.Compiled);

        #endregion 

        /// <summary>
        /// Goes through TextSerializer.Deserialize rather than calling a constructor directly.
        /// </summary>
        public static CkReaction Parse(string text)
        {
            // initialize textserializer and deserialize the value
            TextSerializer textSerializer = new TextSerializer();
            return textSerializer.Deserialize<CkReaction>(text);
        }

        /// <summary>
        /// Shared by all constructors: matches the fragment, reports format errors to the listener
        /// and fills every property and list from the named groups.
        /// </summary>
        private void Initialize(CkTextFragment.TextProgressArg arg)
        {
            Contract.Requires(arg != null);
            Contract.Ensures(this.m_ford != null);
            Contract.Ensures(this.m_rord != null);
            Contract.Ensures(this.m_enhanced != null);

            ITextInfoEventListener listener = arg.Listener;
            // Pushed so nested fragment parsers report errors under this context; the finally
            // block pops it on every exit path, including the early return.
            arg.Stack.Push("CkReaction");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                // match the fragment
            Match match;
                match = StructureRegex.Match(this);
                // On failure only the error is reported; the lists stay empty and every property
                // keeps its default (null or false), so ReactionEquation is null afterwards.
                if (!match.Success)
                {
                    // match failed; notify the caller and return
                    listener.Submit(TextInfoType.Error, "Invalid format", this);
                    char c = arg.Source[this.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                    return;
                }

                #region handle auxilary defects

                // Each unrecognised token is reported separately with its own capture position,
                // but parsing continues with the recognised groups.
                foreach (Capture defect in match.Groups["auxdefect"].Captures)
                    listener.Submit(TextInfoType.Error, "Invalid auxilary data format", this.Source, defect);

                #endregion

                #region ford group (reagent orders)

                // Every ford block becomes a CkReagentOrder; multiple blocks are kept, unlike the
                // single-valued groups further down.
                for (int i = 0; i < match.Groups["ford"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["ford"].Captures[i];
                    char c = arg.Source[capture.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                    this.m_ford.Add(new CkReagentOrder(arg, capture));
                }

                #endregion
                #region rord group (reagent orders)

                for (int i = 0; i < match.Groups["rord"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["rord"].Captures[i];
                    char c = arg.Source[capture.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                    this.m_rord.Add(new CkReagentOrder(arg, capture));
                }

                #endregion
                #region enhanced group

                // One CkEnhanced per "species / value /" pair, in source order; duplicates of a
                // species are kept here and rejected only by IChemicalReaction.Enhanced.
                for (int i = 0; i < match.Groups["enhanced"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["enhanced"].Captures[i];
                    char c = arg.Source[capture.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                    this.m_enhanced.Add(new CkEnhanced(arg, capture));
                }

                #endregion

                #region duplicate group

                // These flags become true if the keyword appears at least once; repeating it has
                // no further effect.
                if (match.Groups["duplicate"].Success && Regex.IsMatch(match.Groups["duplicate"].Value, "^(?:.*)$"))
                    this.IsDuplicate = true;

                #endregion
                #region mome group

                if (match.Groups["mome"].Success && Regex.IsMatch(match.Groups["mome"].Value, "^(?:.*)$"))
                    this.Mome = true;

                #endregion
                #region xsmi group

                if (match.Groups["xsmi"].Success && Regex.IsMatch(match.Groups["xsmi"].Value, "^(?:.*)$"))
                    this.Xsmi = true;

                #endregion
                #region equation group

                // Single-valued groups follow one pattern: each capture overwrites the property,
                // so the last one wins, and every capture after the first reports "Duplicate
                // entry" against the whole match rather than the repeated capture.
                for (int i = 0; i < match.Groups["equation"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["equation"].Captures[i];
                    this.ReactionEquation = new CkEquation(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region fwd group (arrhenius coeficients)

                // The fwd group matches once per successful match, so FwdConstant is set whenever
                // parsing succeeds.
                for (int i = 0; i < match.Groups["fwd"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["fwd"].Captures[i];
                    this.FwdConstant = new CkArrhenius(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region rev group (arrhenius coeficients)

                // Rev, low, high and the remaining keyword groups below are optional; their
                // properties stay null when the keyword is absent, which the IChemicalReaction
                // members check for.
                for (int i = 0; i < match.Groups["rev"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["rev"].Captures[i];
                    this.RevConstant = new CkArrhenius(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region low group (arrhenius coeficients)

                for (int i = 0; i < match.Groups["low"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["low"].Captures[i];
                    this.Low = new CkArrhenius(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region high group (arrhenius coeficients)

                for (int i = 0; i < match.Groups["high"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["high"].Captures[i];
                    this.High = new CkArrhenius(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region troe group

                for (int i = 0; i < match.Groups["troe"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["troe"].Captures[i];
                    this.Troe = new CkTroe(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region sri group

                for (int i = 0; i < match.Groups["sri"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["sri"].Captures[i];
                    this.Sri = new CkSri(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region lt group

                for (int i = 0; i < match.Groups["lt"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["lt"].Captures[i];
                    // The lt group fills the forward Landau-Teller data and the rlt group the
                    // reverse one.
                    this.FwdLandauTeller = new CkLandauTeller(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region rlt group

                for (int i = 0; i < match.Groups["rlt"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["rlt"].Captures[i];
                    this.RevLandauTeller = new CkLandauTeller(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region exci group

                for (int i = 0; i < match.Groups["exci"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["exci"].Captures[i];
                    this.Exci = new CkExci(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
                #region tdep group

                for (int i = 0; i < match.Groups["tdep"].Captures.Count; i++)
                {
                    Capture capture = match.Groups["tdep"].Captures[i];
                    this.TDep = new CkTDep(arg, capture);
                    if (i > 0)
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                }

                #endregion
            }
            finally
            {
                arg.Stack.Pop();
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
            }
        }

        #region Public Instance Properties

        public bool IsDuplicate { get; private set; }

        public bool Mome { get; private set; }

        public bool Xsmi { get; private set; }

        public CkEquation ReactionEquation { get; private set; }

        public CkArrhenius FwdConstant { get; private set; }

        public CkArrhenius RevConstant { get; private set; }

        public CkArrhenius Low { get; private set; }

        public CkArrhenius High { get; private set; }

        public CkTroe Troe { get; private set; }

        public CkSri Sri { get; private set; }

        public CkLandauTeller FwdLandauTeller { get; private set; }
        public CkLandauTeller RevLandauTeller { get; private set; }

        public CkExci Exci { get; private set; }

        public CkTDep TDep { get; private set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkReagentOrder> m_ford = new List<CkReagentOrder>();
        /// <summary>
        /// Each call wraps the live list in a new ReadOnlyCollection, so callers can read but not
        /// add to it.
        /// </summary>
        public IEnumerable<CkReagentOrder> Ford { get { return new ReadOnlyCollection<CkReagentOrder>(this.m_ford); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkReagentOrder> m_rord = new List<CkReagentOrder>();
        public IEnumerable<CkReagentOrder> Rord { get { return new ReadOnlyCollection<CkReagentOrder>(this.m_rord); } }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkEnhanced> m_enhanced = new List<CkEnhanced>();
        public IEnumerable<CkEnhanced> Enhanced { get { return new ReadOnlyCollection<CkEnhanced>(this.m_enhanced); } }

        #endregion 

        /// <summary>
        /// Set by the owning reaction set; while null, the Actual*Units properties fall back to
        /// fixed defaults.
        /// </summary>
        internal CkReactionSet ReactionSet { get; set; }

        /// <summary>
        /// Defaults without a reaction set: CkReactionSet.DefaultActivationEnergyUnits, calories,
        /// moles, centimeters and seconds.
        /// </summary>
        public object[] ActualActivationEnergyUnits { [DebuggerStepThrough] get { return this.ReactionSet == null ? CkReactionSet.DefaultActivationEnergyUnits : this.ReactionSet.ActualActivationEnergyUnits; } }

        public EnergyUnits ActualEnergyUnits { [DebuggerStepThrough] get { return this.ReactionSet == null ? EnergyUnits.Calorie : this.ReactionSet.ActualEnergyUnits; } }

        public MolarAmountUnits ActualMolarAmountUnits { [DebuggerStepThrough] get { return this.ReactionSet == null ? MolarAmountUnits.Mole : this.ReactionSet.ActualMolarAmountUnits; } }

        public LengthUnits ActualLengthUnits { [DebuggerStepThrough] get { return this.ReactionSet == null ? LengthUnits.CentiMeter : this.ReactionSet.ActualLengthUnits; } }

        public TimeUnits ActualTimeUnits { [DebuggerStepThrough] get { return this.ReactionSet == null ? TimeUnits.Second : this.ReactionSet.ActualTimeUnits; } }

        /// <summary>
        /// FwdReagents and RevReagents, and everything built on them, require a successful parse,
        /// since they dereference ReactionEquation.
        /// </summary>
        public IEnumerable<CkReagent> FwdReagents { get { return this.ReactionEquation.FwdReaction.Reagents; } }

        public IEnumerable<CkReagent> RevReagents { get { return this.ReactionEquation.RevReaction.Reagents; } }

        /// <summary>
        /// Cached on first read; later changes to the reagents or orders are not reflected.
        /// </summary>
        private double? m_fwdOrder = null;
        public double FwdOrder
        {
            get
            {
                if (!this.m_fwdOrder.HasValue)
                {
                    // Reagents are grouped by ID so a species listed twice counts once, paired
                    // with its ford entry if any; SingleOrDefault throws when two ford entries
                    // name the same species.
                    var z = this.FwdReagents.GroupBy(r => r.ReagentID).Select(
                        g => new
                        {
                            g,
                            ford = this.Ford == null ? null : this.Ford.SingleOrDefault(i => i.SpeciesID == g.Key),
                        }
                    );

                    // A group without a ford entry contributes the sum of its coefficients, a
                    // missing coefficient counting as 1; with a ford entry its Order replaces that
                    // sum. Example: reagents A, A and B with a ford of 0.5 for B give 2 + 0.5 =
                    // 2.5.
                    double sum = z.Select(a => a.ford == null ? a.g.Sum(i => i.Coefficient.HasValue ? i.Coefficient.Value : 1.0) : a.ford.Order).Sum();
                    // A third body adds one to the order only when there is no low-pressure block;
                    // fall-off reactions add it in IChemicalReaction.Low instead. The test here is
                    // for null, not for blank text.
                    if (this.ThirdBody != null && this.Low == null)
                        sum++;
                    this.m_fwdOrder = sum;
                }
                return this.m_fwdOrder.Value;
            }
        }

        private double? m_revOrder = null;
        public double RevOrder
        {
            get
            {
                if (!this.m_revOrder.HasValue)
                {
                    // Mirrors FwdOrder for the reverse side, using rord entries in place of ford.
                    var z = this.RevReagents.GroupBy(r => r.ReagentID).Select(
                        g => new
                        {
                            g,
                            rord = this.Rord == null ? null : this.Rord.SingleOrDefault(i => i.SpeciesID == g.Key)
                        }
                    );
                    double sum = z.Select(a => a.rord == null ? a.g.Sum(i => i.Coefficient.HasValue ? i.Coefficient.Value : 1.0) : a.rord.Order).Sum();
                    if (this.ThirdBody != null && this.Low == null)
                        sum++;
                    this.m_revOrder = sum;
                }
                return this.m_revOrder.Value;
            }
        }

        public string ThirdBody { get { return this.ReactionEquation.ThirdBody; } }

        /// <summary>
        /// Unlike the order calculations, this also treats an empty or whitespace third-body string
        /// as absent.
        /// </summary>
        public bool HasThirdBody { get { return !string.IsNullOrWhiteSpace(this.ThirdBody); } }

        /// <summary>
        /// A species counts if it appears on either side of the equation.
        /// </summary>
        public bool HasReagent(string reagentID) { return this.FwdReagents.Any(i => i.ReagentID == reagentID) || this.RevReagents.Any(i => i.ReagentID == reagentID); }

        /// <summary>
        /// Net production is reverse-side minus forward-side coefficient; a species with
        /// coefficient 1 forward and 2 reverse yields 1.
        /// </summary>
        public double GetReagentProduction(string reagentID) { return this.RevReagents.GetReagentStoichiometricCoefficient(reagentID) - this.FwdReagents.GetReagentStoichiometricCoefficient(reagentID); }

        public bool IsReversible { get { return this.ReactionEquation.IsReversible; } }

        /// <summary>
        /// Union drops repeated elements by element equality; DistinctReagentsCount then counts
        /// distinct IDs across both sides.
        /// </summary>
        public IEnumerable<CkReagent> Reagents { [DebuggerStepThrough]get { return this.FwdReagents.Union(this.RevReagents); } }

        public int DistinctReagentsCount { get { return this.Reagents.Select(i => i.ReagentID).Distinct().Count(); } }

        /// <summary>
        /// Converts parsed Arrhenius coefficients into the units the kinetics side expects: A
        /// through ArrheniusPrefactor, which is given the reaction order and the length,
        /// molar-amount and time units; B passes through unchanged.
        /// </summary>
        [DebuggerStepThrough]
        private ArrheniusParameters AdjustUnits(ArrheniusParameters coef, double order)
        {
            object[] inputUnits = this.ActualActivationEnergyUnits;
            ArrheniusPrefactor a = new ArrheniusPrefactor(coef.A, order, this.ActualLengthUnits, this.ActualMolarAmountUnits, this.ActualTimeUnits);
            // When the activation-energy units include Kelvin, C is already a temperature and is
            // kept as is.
            if (inputUnits.Contains(TemperatureUnits.Kelvin))
                return new ArrheniusParameters { A = (double)a, B = coef.B, C = coef.C };
            else
            {
                // Otherwise C is read as a molar energy; exactly one energy unit and one
                // molar-amount unit must be in the list, or Single throws. Dividing by the
                // universal gas constant turns it into a temperature.
                MolarEnergy b = new MolarEnergy(coef.C, inputUnits.OfType<EnergyUnits>().Single(), inputUnits.OfType<MolarAmountUnits>().Single());
                return new ArrheniusParameters { A = (double)a, B = coef.B, C = (double)b / Numerics.ThermodynamicsConstants.UniversalGasConstant };
            }
        }

        bool IChemicalReaction.IsReversible { [DebuggerStepThrough]get { return this.IsReversible; } }

        string IChemicalReaction.ThirdBodyID { [DebuggerStepThrough]get { return this.ThirdBody; } }

        /// <summary>
        /// Builds one ChemicalReagent per distinct species ID across both sides, summing
        /// coefficients per side (a missing coefficient counts as 1) and adding them onto the
        /// reagent's existing values.
        /// </summary>
        IEnumerable<ChemicalReagent> IChemicalReaction.Reagents { [DebuggerStepThrough]get {
            var fwd = this.FwdReagents.ToList();
            var rev = this.RevReagents.ToList();
            var reagents = (
                from speciesID in fwd.Union(rev).Select(i => i.ReagentID).Distinct()
                select new ChemicalReagent { SpeciesID = speciesID }
            ).ToList();

            foreach (ChemicalReagent reagent in reagents)
            {
                foreach (CkReagent r in fwd.Where(i => i.ReagentID == reagent.SpeciesID))
                    reagent.FwdCoefficient += r.Coefficient.HasValue ? r.Coefficient.Value : 1;
                // The forward order defaults to the summed forward coefficient unless a ford entry
                // overrides it; e.g. H2 listed twice with no ford has coefficient 2 and order 2.
                var f = this.Ford.SingleOrDefault(i => i.SpeciesID == reagent.SpeciesID);
                reagent.FwdOrder = f == null ? reagent.FwdCoefficient : f.Order;
            }

            // Done in a second pass over the same list so each reagent also gets its reverse
            // coefficient and its rord-based order.
            foreach (ChemicalReagent reagent in reagents)
            {
                foreach (CkReagent r in rev.Where(i => i.ReagentID == reagent.SpeciesID))
                    reagent.RevCoefficient += r.Coefficient.HasValue ? r.Coefficient.Value : 1;
                var r_ = this.Rord.SingleOrDefault(i => i.SpeciesID == reagent.SpeciesID);
                reagent.RevOrder = r_ == null ? reagent.RevCoefficient : r_.Order;
            }
            return reagents;
        } }

        /// <summary>
        /// Flattens the enhanced entries into Enhanced objects keyed by species ID.
        /// </summary>
        IEnumerable<Enhanced> IChemicalReaction.Enhanced
        {
            get
            {
                if (this.Enhanced == null)
                    return Enumerable.Empty<Enhanced>();

                var list = this.Enhanced.Select(e => new Enhanced { SpeciesID = e.ReagentID, Coefficient = e.Coefficient }).ToList();
                // Any species that appears in more than one enhanced entry causes an
                // InvalidOperationException instead of a merged value.
                var result = from g in list.GroupBy(e => e.SpeciesID) where g.Count() > 1 select g.Key;
                if (result.Any())
                    throw new InvalidOperationException();
                return list;
            }
        }

        /// <summary>
        /// Forward parameters assume FwdConstant is set and use FwdOrder for the prefactor
        /// conversion.
        /// </summary>
        ArrheniusParameters IChemicalReaction.Fwd { [DebuggerStepThrough] get { return this.AdjustUnits(new ArrheniusParameters { A = this.FwdConstant.CoefA, B = this.FwdConstant.CoefB, C = this.FwdConstant.CoefC }, this.FwdOrder); } }

        /// <summary>
        /// Returns null when no rev block was given, so reverse rates are otherwise left to the
        /// consumer.
        /// </summary>
        ArrheniusParameters IChemicalReaction.Rev { [DebuggerStepThrough]get { return this.RevConstant == null ? null : this.AdjustUnits(new ArrheniusParameters { A = this.RevConstant.CoefA, B = this.RevConstant.CoefB, C = this.RevConstant.CoefC }, this.RevOrder); } }

        /// <summary>
        /// The low-pressure prefactor uses FwdOrder + 1; because FwdOrder skips the third-body
        /// increment when Low is present, the extra order is counted exactly once.
        /// </summary>
        ArrheniusParameters IChemicalReaction.Low { [DebuggerStepThrough]get { return this.Low == null ? null : this.AdjustUnits(new ArrheniusParameters { A = this.Low.CoefA, B = this.Low.CoefB, C = this.Low.CoefC }, this.FwdOrder + 1); } }

        /// <summary>
        /// Troe and SRI coefficients are copied as parsed, with no unit conversion, and are null
        /// when their block is absent.
        /// </summary>
        TroeParameters IChemicalReaction.Troe { [DebuggerStepThrough]get { return this.Troe == null ? null : new TroeParameters { A = this.Troe.CoefA, B = this.Troe.CoefB, C = this.Troe.CoefC, D = this.Troe.CoefD }; } }

        SriParameters IChemicalReaction.Sri { [DebuggerStepThrough]get { return this.Sri == null ? null : new SriParameters { A = this.Sri.CoefA, B = this.Sri.CoefB, C = this.Sri.CoefC, D = this.Sri.CoefD, E = this.Sri.CoefE }; } }
    }
}
