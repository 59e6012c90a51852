/*
 * Parses one species entry of a thermodynamic data block: a fixed-column header line marked 1 in
 * column 80, followed by a set of polynomial ranges. Initialize matches StructureRegex once and
 * builds a CkThermoElement for each element column and a CkThermoPhase for the phase column. It
 * reads the name, date and three temperature bounds, then passes the range text to
 * CkThermo7Approximation; all of these share one TextProgressArg and listener. The IThermo7 view
 * joins the parsed ranges with the temperature bounds into Thermo7Range values.
 * AtomsPerMoleculeAmounts sums element amounts per element id.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Globalization;
using Nature.Text;
using System.Linq;

namespace Nature.Data.CkMarkup
{
    public class CkThermoForm : CkTextFragment, IThermo7
    {
        /// <summary>
        /// Element entries in header order: first the four 5-character columns, then any extra
        /// entries written after the 1 marker.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkThermoElement> m_elementsCollection = new List<CkThermoElement>();

        public static readonly Regex ScopeRegex =
            new Regex(
            @"^(?:(?s).*)$",
            RegexOptions.Compiled);
        /// <summary>
        /// The header fields are: an 18-character name field whose first token becomes id, and 6
        /// characters for date. Next come four 5-character element slots: a slot of blanks or zeros
        /// is skipped, a slot with a non-space in its first two and in its last three characters is
        /// an element, and anything else is elemdefect. Then follow one phase character; Tmin, Tmax
        /// and Tmid in that order, 10 characters each and skipped when blank; 4 filler characters;
        /// and the 1. Letter-number pairs up to the end of the line become more elements, otherwise
        /// extras. After blank lines comes thermo7, which is either keyword text or lines marked 2,
        /// 3 and 4; whitespace alone gives defect.
        /// </summary>
        public static readonly Regex StructureRegex =
            new Regex(
                @"^(?:(?s)(?:(?:(?:(?:[^\r\n\S]*(?<id>\S+)[^\r\n]*?(?<=[^\r\n]{18}))|(?<id>.{18}))(?<date>.{6})(?:(?:[\s0]{5})|(?<element>(?=\s{0,1}\S).{2}(?=\s{0,2}\S).{3})|(?<elemdefect>.{5})){4}(?<phase>.)(?:(?<tmin>(?!\s{10}).{10})|.{10})(?:(?<tmax>(?!\s{10}).{10})|.{10})(?:(?<tmid>(?!\s{10}).{10})|.{10})(?<white>.{4})[1][^\r\n\S]*(?:(?:(?<element>[a-z]+[^\r\n\S]*(?:[+-]?(?:(?>(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[efd][+-]?\d{1,3})?))))+(?=[^\n\S]*(?:$|\n)))|(?<extras>[^\r\n]*))))(?:(?:[^\S\n]*\n)*)(?:(?<thermo7>(?>(?>\s*\btemp(?:erature)?\b).*)|(?:[^\r\n]{79}[2][^\r\n]*(?:(?:[^\S\n]*\n)*)[^\r\n]{79}[3][^\r\n]*(?:(?:[^\S\n]*\n)*)(?:(?>[^\r\n]{79}[4][^\r\n]*)|(?>[^\r\n]{60}(?:\s*[4]\s*)?))\s*$))|(?<defect>\s*)))$",
                RegexOptions.Compiled);

        public CkThermoForm(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Initialize(
                new TextProgressArg(source, listener));
        }

        /// <summary>
        /// The internal constructors let a larger parser nest this entry under its own
        /// TextProgressArg, so errors and the name stack are shared.
        /// </summary>
        internal CkThermoForm(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Initialize(arg);
        }
        internal CkThermoForm(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Initialize(arg);
        }

        private void Initialize(TextProgressArg arg)
        {
            ITextInfoEventListener listener = arg.Listener;
            arg.Stack.Push("CkThermoForm");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                {
                    Match match = StructureRegex.Match(this);
                    // On a failed match one error is reported and every property keeps its
                    // default: null strings, null bounds, no elements and no Thermo7Set.
                    if (!match.Success)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Invalid format", this);
                        var current = arg.Source[Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                        return;
                    }
                    // Each malformed element slot is reported, but the rest of the header is still
                    // read.
                    foreach (
                        Capture c1 in
                            match
                                .Groups["elemdefect"]
                                .Captures)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Expected element amount specification", Source, c1);
                    }
                    // Element captures are parsed in the order they appear. An entry with a bad id
                    // or amount is still added, and its errors have already been reported.
                    for (
                        int i = 0;
                        i < match.Groups["element"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["element"].Captures[i];
                        var current = arg.Source[c.Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                        m_elementsCollection.Add(
                            new CkThermoElement(arg, c));
                    }
                    for (
                        int i = 0;
                        i < match.Groups["phase"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["phase"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, c);
                        }
                        // Only the PhaseType of the nested CkThermoPhase is kept; the fragment
                        // object itself is not stored.
                        Phase
                            = (new CkThermoPhase(arg, c)).PhaseType;
                    }
                    for (
                        int i = 0;
                        i < match.Groups["id"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["id"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, c);
                        }
                        // The first token of the name field is mapped and must not start with a
                        // digit. For ' ch4 extra' padded to 18 characters, the id is 'ch4'.
                        SpeciesID
                            = arg.MapString(c.Value.Trim());
                        if (!Regex.IsMatch(SpeciesID, @"^\s*\D\S*\s*$"))
                        {
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Invalid species id",
                                    Source,
                                    match.Groups["id"]);
                        }
                    }
                    for (
                        int i = 0;
                        i < match.Groups["date"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["date"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, c);
                        }
                        // The six date columns are kept as a trimmed, mapped string with no
                        // further checks.
                        Date
                            = arg.MapString(c.Value.Trim());
                    }
                    // A blank bound field yields no capture, so the property stays null rather
                    // than zero. The Tmid and Tmax loops follow the same rule.
                    for (
                        int i = 0;
                        i < match.Groups["tmin"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["tmin"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, match);
                        }
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c.Value,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            Tmin
                                = d;
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    match.Groups["tmin"]);
                    }
                    for (
                        int i = 0;
                        i < match.Groups["tmid"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["tmid"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, match);
                        }
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c.Value,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            Tmid
                                = d;
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    match.Groups["tmid"]);
                    }
                    for (
                        int i = 0;
                        i < match.Groups["tmax"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["tmax"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, match);
                        }
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c.Value,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            Tmax
                                = d;
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    match.Groups["tmax"]);
                    }
                    // The range text is parsed as its own fragment, which reports its own errors.
                    // A second capture replaces the first and is reported as a duplicate.
                    for (
                        int i = 0;
                        i < match.Groups["thermo7"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["thermo7"].Captures[i];
                        Thermo7Set
                         = new CkThermo7Approximation(arg, c);
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, match);
                        }
                    }
                    // If only whitespace follows the header, it matches defect. The entry is still
                    // accepted, and the missing coefficients are reported once.
                    if (match.Groups["defect"].Success)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Expected thermo coefficients", this);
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
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
            }
        }

        public string SpeciesID
        {
            get;
            private set;
        }

        public string Date
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when the header field is blank. Ranges needs Tmin, Tmid and Tmax all to have
        /// values.
        /// </summary>
        public double? Tmin
        {
            get;
            internal set;
        }

        public double? Tmid
        {
            get;
            internal set;
        }

        public double? Tmax
        {
            get;
            internal set;
        }

        public PhaseType Phase
        {
            get;
            private set;
        }

        /// <summary>
        /// Null when the match fails; otherwise it is set from the range text after the header.
        /// </summary>
        public CkThermo7Approximation Thermo7Set
        {
            get;
            private set;
        }

        public IEnumerable<CkThermoElement> ElementsCollection
        {
            get
            {
                return
                    new ReadOnlyCollection<CkThermoElement>(
                        m_elementsCollection);
            }
        }

        /// <summary>
        /// Amounts for the same element id are summed: a slot 'h   2' and a trailing 'h 2' give one
        /// entry for h with 2 + 2 = 4. The query is deferred, so it runs again on each enumeration.
        /// </summary>
        public IEnumerable<AtomsPerMoleculeAmount> AtomsPerMoleculeAmounts
        {
            get
            {
                return
                    from el in ElementsCollection
                    group el by el.ElementID into g
                    select new AtomsPerMoleculeAmount
                    {
                        SpeciesID = SpeciesID,
                        ElementID = g.Key,
                        AtomsPerMolecule =
                            (
                                from i in g
                                select i.TotalAmount).Sum()
                    };
            }
        }

        string IThermo7.SpeciesID
        {
            get { return SpeciesID; }
        }

        /// <summary>
        /// Builds one Thermo7Range per parsed range, mapping coefficients 0 to 6 to A1 to A7. Each
        /// range must hold at least seven coefficients, or indexing fails when the query runs.
        /// </summary>
        ReadOnlyArray<Thermo7Range>
        IThermo7.Ranges
        {
            get
            {
                // FourCoefficients holds all of a range's parsed coefficients as a list so they
                // can be indexed.
                var lo
                    = from r in Thermo7Set.RangeCollection
                      select
                      new
                      {
                          r,
                          FourCoefficients
                          =
                          r.Coefficients.ToList()
                      };
                var hi
                    = from a in lo
                      select new Thermo7Range
                      {
                          A1 = a.FourCoefficients[0],
                          A2 = a.FourCoefficients[1],
                          A3 = a.FourCoefficients[2],
                          A4 = a.FourCoefficients[3],
                          A5 = a.FourCoefficients[4],
                          A6 = a.FourCoefficients[5],
                          A7 = a.FourCoefficients[6]
                      };
                Thermo7Range[] retval = null;
                // Ranges that came with a temperature line are not mapped here; for them the
                // getter throws NotSupportedException.
                if (Thermo7Set.Temperatures.Any())
                {
                    retval = hi.ToArray();
                    throw new NotSupportedException();
                }
                else
                {
                    // The first range in the text is treated as the upper one, so the order is
                    // reversed to put the lower range first. With Tmin 300, Tmid 1000 and Tmax
                    // 5000, retval[0] spans 300 to 1000 and retval[1] spans 1000 to 5000. At least
                    // two ranges and non-null Tmin, Tmid and Tmax are required, and only the first
                    // two entries get bounds.
                    retval = hi.Reverse().ToArray();
                    Thermo7Range r1 = retval[0];
                    Thermo7Range r2 = retval[1];
                    r1.Tmin = Tmin.Value;
                    r2.Tmin = r1.Tmax = Tmid.Value;
                    r2.Tmax = Tmax.Value;
                    // The changed copies are written back into the array, so the bounds hold even
                    // if Thermo7Range is a value type.
                    retval[0] = r1;
                    retval[1] = r2;
                }
                return (ReadOnlyArray<Thermo7Range>)retval;
            }
        }

        public static CkThermoForm Parse(string text)
        {
            TextSerializer ts = new TextSerializer();
            return ts.Deserialize<CkThermoForm>(text);
        }
    }
}
