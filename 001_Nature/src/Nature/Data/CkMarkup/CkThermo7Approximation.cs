/*
 * Parses the set of polynomial ranges that follows a species header. It accepts two layouts: the
 * fixed-column layout with line markers 2 and 3 in column 80, or a free layout that opens with a
 * temp or temperature keyword and a list of temperatures. Initialize runs StructureRegex once over
 * the fragment text and passes each range capture to a CkThermo7Range built on the same
 * TextProgressArg. It then parses the listed temperatures into doubles. Format problems go to the
 * listener as errors, parsing goes on, and only what could be read is stored.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Globalization;
using Nature.Text;

namespace Nature.Data.CkMarkup
{
    public class CkThermo7Approximation : CkTextFragment
    {
        /// <summary>
        /// Ranges in text order. In the fixed layout there are two entries: the first is taken from
        /// the line marked 2 plus the first 30 characters of the next line, and the second is
        /// everything after that.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly List<CkThermo7Range> m_rangeCollection =
            new List<CkThermo7Range>();

        /// <summary>
        /// Temperatures from the keyword line of the free layout. This list stays empty for the
        /// fixed layout, and CkThermoForm uses that to tell the two layouts apart.
        /// </summary>
        private readonly List<double> m_temperatures
            = new List<double>();

        public static readonly Regex ScopeRegex =
            new Regex(
            @"^(?:(?s).*)$",
            RegexOptions.Compiled);
        /// <summary>
        /// In the free layout, 2 to 10 temperature tokens follow the keyword, then 1 to 9 ranges of
        /// five 15-character fields on one line and two on the next; other text after the keyword
        /// lands in freeformatnotrange. In the fixed layout, range one is 79 characters, a 2, the
        /// rest of that line and 30 characters (two fields) of the next line, and range two is
        /// whatever follows.
        /// </summary>
        public static readonly Regex StructureRegex =
            new Regex(
                @"^(?:(?s)(?:(?:(?=\s*\btemp(?:erature)?\b)(?>(?:(?:[^\S\n]*\n)*)*)(?:(?>temp(?:erature)?(?:[^\r\n\S]+(?<temperature>\S+)){2,10})|(?>(?<tempdefect>\S+(?>[^\r\n\S]*\S+)*)))(?>(?>(?<range>(?>(?:(?:[^\S\n]*\n)*))(?>[^\r\n]{15}){5}(?>[^\r\n\S]*)(?>(?<rabish>\S+(?>[^\r\n\S]+\S+)*)?)(?>(?:(?:[^\S\n]*\n)*))(?>[^\r\n]{15}){2}(?>[^\r\n\S]*)(?>(?<rabish>\S+(?>[^\r\n\S]+\S+)*)?)){1,9}(?>\s*)(?>(?<rabish>\S+(?>\s+\S+)))?)|(?>(?>\s*)(?>(?<freeformatnotrange>\S.*)))))|(?:(?:(?:[^\S\n]*\n)*)(?<range>[^\r\n]{79}[2][^\r\n]*\r\n(?:(?:[^\S\n]*\n)*)[^\r\n]{30})(?<range>.*))))$",
                RegexOptions.Compiled);

        /// <summary>
        /// Public entry point: starts a fresh TextProgressArg for the whole source and this
        /// listener.
        /// </summary>
        public CkThermo7Approximation(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Initialize(
                new TextProgressArg(source, listener));
        }

        /// <summary>
        /// Used by a parent parser. It shares the parent's TextProgressArg, so errors reach the
        /// same listener and the name stack nests.
        /// </summary>
        internal CkThermo7Approximation(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Initialize(arg);
        }
        internal CkThermo7Approximation(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Initialize(arg);
        }

        private void Initialize(TextProgressArg arg)
        {
            ITextInfoEventListener listener = arg.Listener;
            // The name is pushed for the length of the parse and popped in finally, so the stack
            // stays balanced even when a nested fragment throws.
            arg.Stack.Push("CkThermo7Approximation");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                {
                    Match match = StructureRegex.Match(this);
                    // On a failed match one error is reported, and the object is left with no
                    // ranges and no temperatures.
                    if (!match.Success)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Invalid format", this);
                        var current = arg.Source[Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                        return;
                    }
                    foreach (
                        Capture c2
                        in
                            match
                                .Groups["freeformatnotrange"]
                                .Captures)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Expected NASA Free Format temperature range coefficients", Source, c2);
                    }
                    // Each range capture is parsed as its own fragment and reports its own errors.
                    // A bad range is still added, possibly with fewer than seven coefficients.
                    for (
                        int i = 0;
                        i < match.Groups["range"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["range"].Captures[i];
                        var current = arg.Source[c.Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                        m_rangeCollection.Add(
                            new CkThermo7Range(arg, c));
                    }
                    foreach (
                        Capture c1
                        in
                            match
                                .Groups["temperature"]
                                .Captures)
                    {
                        // Example: 'temp 300 1000 5000' yields 300, 1000 and 5000 in that order. A
                        // token such as '1000K' fails TryParse, so it is reported but not added.
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c1.Value,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            m_temperatures.Add(d);
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    c1);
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

        /// <summary>
        /// Each call returns a read-only wrapper over the live list, so callers see later changes
        /// but cannot add or remove entries.
        /// </summary>
        public IEnumerable<CkThermo7Range> RangeCollection
        {
            get
            {
                return
                    new ReadOnlyCollection<CkThermo7Range>(
                        m_rangeCollection);
            }
        }

        public IEnumerable<double> Temperatures
        {
            get
            {
                return
                new ReadOnlyCollection<double>(
                    m_temperatures);
            }
        }

        public static CkThermo7Approximation Parse(string text)
        {
            TextSerializer ts = new TextSerializer();
            return ts.Deserialize<CkThermo7Approximation>(text);
        }
    }
}
