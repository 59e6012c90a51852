/*
 * Parses one polynomial range into its coefficients. StructureRegex picks out fixed 15-character
 * fields. Initialize parses each field with the invariant culture, keeps the ones that parse in
 * text order and reports the others to the listener. CkThermo7Approximation creates instances
 * through the internal constructors, passing in each range capture it finds.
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
    public class CkThermo7Range : CkTextFragment
    {
        /// <summary>
        /// Coefficients in field order. A well-formed range has seven, which CkThermoForm maps to
        /// A1 through A7.
        /// </summary>
        private readonly List<double>
            m_coefficients = new List<double>();

        public static readonly Regex ScopeRegex =
            new Regex(
            @"^(?:(?s).*)$",
            RegexOptions.Compiled);
        /// <summary>
        /// The first alternative covers the fixed layout and is guarded by a lookahead. One case is
        /// a line with 2 in column 80 followed by one with 3 there: this reads five fields, four
        /// filler characters and the 2, then two fields on the next line. The other case is 3 in
        /// column 50: this reads three fields, four filler characters and the 3, then four fields
        /// on the next line with an optional 4 marker. Failing both, one or more line pairs of five
        /// and two fields are read and trailing text is ignored.
        /// </summary>
        public static readonly Regex StructureRegex =
            new Regex(
                @"^(?:(?>(?=[^\r\n]{79}[2](?>[^\r\n]*)(?>(?:(?:[^\S\n]*\n)*))[^\r\n]{79}[3]|[^\r\n]{49}[3](?>(?:(?:[^\S\n]*\n)*))[^\r\n]{60})(?>(?:(?:(?:[^\S\n]*\n)*)(?<coefficient>[^\r\n]{15}){5}(?<white>[^\r\n]{4})[2][^\r\n]*(?:(?:[^\S\n]*\n)*)(?<coefficient>[^\r\n]{15}){2})|(?:(?<coefficient>[^\r\n]{15}){3}(?<white>[^\r\n]{4})[3][^\r\n]*(?:(?:[^\S\n]*\n)*)(?<coefficient>[^\r\n]{15}){4}(?>(?:(?<white>[^\r\n]{19})[4][^\r\n]*)|(?:\s+[4]\s*))?\s*)))|(?>(?>(?:(?:[^\S\n]*\n)*))(?>(?>(?<coefficient>[^\r\n]{15}){5})(?>[^\r\n]*)(?>(?:(?:[^\S\n]*\n)*))(?>(?<coefficient>[^\r\n]{15}){2})(?>[^\r\n]*)(?>(?:(?:[^\S\n]*\n)*)))+))$",
                RegexOptions.Compiled);

        public CkThermo7Range(CkTextSource source, ITextInfoEventListener listener)
            : base(source)
        {
            Initialize(
                new TextProgressArg(source, listener));
        }

        internal CkThermo7Range(TextProgressArg arg, Capture capture)
            : base(arg.Source, capture)
        {
            Initialize(arg);
        }
        internal CkThermo7Range(TextProgressArg arg, int index, int length)
            : base(arg.Source, index, length)
        {
            Initialize(arg);
        }

        private void Initialize(TextProgressArg arg)
        {
            ITextInfoEventListener listener = arg.Listener;
            arg.Stack.Push("CkThermo7Range");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);
                {
                    Match match = StructureRegex.Match(this);
                    // A failed match is reported once and leaves Coefficients empty.
                    if (!match.Success)
                    {
                        listener
                            .Submit(TextInfoType.Error, "Invalid format", this);
                        var current = arg.Source[Index];
                        TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                        return;
                    }
                    foreach (
                        Capture c
                        in
                            match
                                .Groups["coefficient"]
                                .Captures)
                    {
                        // Example: a field ' 2.5e+00' parses to 2.5. A blank or unparsable field
                        // is reported and skipped, so every later coefficient moves down one
                        // index.
                        double d = 0;
                        if (
                            Double
                                .TryParse(
                                    c.Value,
                                    NumberStyles.Any,
                                    CultureInfo.InvariantCulture,
                                    out d))
                            m_coefficients.Add(d);
                        else
                            listener
                                .Submit(
                                    TextInfoType.Error,
                                    "Expected real number",
                                    Source,
                                    c);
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

        public IEnumerable<double> Coefficients
        {
            get
            {
                return
                    new ReadOnlyCollection<double>(
                        m_coefficients);
            }
        }

        public static CkThermo7Range Parse(string text)
        {
            TextSerializer ts = new TextSerializer();
            return ts.Deserialize<CkThermo7Range>(text);
        }
    }
}
