/*
 * Parses one element entry, such as a five-character element column of a species header, into an
 * element id and an amount. StructureRegex splits the text into a leading non-space id and a
 * trailing number. Initialize stores the mapped id and the parsed number. It reports to the
 * listener an id that is not one or two letters a to z, or a number that does not parse.
 * CkThermoForm builds one instance per element capture and sums their amounts per id.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using Nature.Text;

namespace Nature.Data.CkMarkup
{
    public class CkThermoElement : CkTextFragment
    {

        public static readonly Regex ScopeRegex =
            new Regex(
            @"^(?:.*)$",
            RegexOptions.Compiled);
        /// <summary>
        /// The id match is lazy, so even with no space it stops where a number can finish the text:
        /// 'h2.' gives id 'h' and amount '2.'. The amount may carry a sign, a decimal point and an
        /// exponent marked e, f or d with up to three digits.
        /// </summary>
        public static readonly Regex StructureRegex =
            new Regex(
                @"^(?:(?s)(?<id>\S+?)\s*(?<amount>(?:[+-]?(?:(?>(?:(?:\d+\.?\d*)|(?:\.\d+))(?:[efd][+-]?\d{1,3})?)))))$",
                RegexOptions.Compiled);

        public CkThermoElement(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Initialize(
                new TextProgressArg(source, listener));
        }

        internal CkThermoElement(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Initialize(arg);
        }
        internal CkThermoElement(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Initialize(arg);
        }

        private void Initialize(TextProgressArg arg)
        {
            ITextInfoEventListener listener = arg.Listener;
            arg.Stack.Push("CkThermoElement");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                {
                    Match match = StructureRegex.Match(this);
                    if (!match.Success)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Invalid format", this);
                        var current = arg.Source[Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                        return;
                    }
                    // The id group is not repeated in the regex, so one capture is expected. Any
                    // further capture is reported as a duplicate, and the last one wins.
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
                        // The id goes through MapString before it is stored, so the check below
                        // applies to the mapped string, not the raw text.
                        ElementID
                            = arg.MapString(c.Value.Trim());
                        if (!Regex.IsMatch(ElementID, @"^\s*[a-z]{1,2}\s*$"))
                        {
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Invalid element id",
                                    Source,
                                    match.Groups["id"]);
                        }
                    }
                    for (
                        int i = 0;
                        i < match.Groups["amount"].Captures.Count;
                        ++i)
                    {
                        Capture c = match.Groups["amount"].Captures[i];
                        if (i > 0)
                        {
                            listener
                                .Submit(TextInfoType.Error, "Duplicate entry", Source, match);
                        }
                        // A d exponent is changed to e first because double parsing does not
                        // accept d: '1.5d2' becomes '1.5e2', which gives 150.
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c.Value.Replace('d', 'e'),
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            TotalAmount
                                = d;
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    match.Groups["amount"]);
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
        /// Stays null when the match fails, and TotalAmount then stays zero.
        /// </summary>
        public string ElementID
        {
            get;
            private set;
        }

        public double TotalAmount
        {
            get;
            private set;
        }

        public static CkThermoElement Parse(string text)
        {
            TextSerializer ts = new TextSerializer();
            return ts.Deserialize<CkThermoElement>(text);
        }
    }
}
