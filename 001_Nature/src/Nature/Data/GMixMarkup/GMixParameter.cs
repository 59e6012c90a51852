/*
 * Parses a bracketed parameter sweep such as "[T](from 300 to 400 step 50)", or an explicit list
 * such as "[T](300 400 500)", and exposes the resulting values as doubles under a parameter name.
 * Construction runs Initialize, which matches the whole fragment against StructureRegex and
 * reports format and number errors to the listener. It then fills the limits, the increment or the
 * item list. Each enumeration calls CreateEnumerable afresh: a list is replayed as written,
 * otherwise a range runs from LowerLimit and, whenever LowerLimit does not exceed UpperLimit, ends
 * on UpperLimit.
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
    using System.Globalization;
    using System.Linq;
    using System.Resources;
    using System.Text.RegularExpressions;
    using System.Windows;
    using Nature;
    using Nature.Text;
    using Nature.Toolkit.GMix;

    public class GMixParameter : GMixTextFragment, IRhsEnumerable
    {
        public
        static readonly Regex ScopeRegex            = new Regex(@"^(?:(?s).*)$", RegexOptions.Compiled);
        /// <summary>
        /// Two forms are accepted inside the parentheses. The first uses the keywords from, to or
        /// till, and step, increment or seed, each optionally followed by a colon, with an optional
        /// percent sign after the step. The second is at least two items, each later one preceded
        /// by whitespace and then an optional comma or semicolon. The name in square brackets may
        /// not contain whitespace or brackets.
        /// </summary>
        public
        static readonly Regex StructureRegex        = new Regex(@"^(?:(?s)(?>\s*)[[](?>\s*)(?<param>[^\s\[\]]+)(?>\s*)[]](?>\s*)[(](?>\s*)(?:(?>(?>\s*)\b(?:from)\b(?>\s*)(?>[:](?>\s*))?(?<from>\S+)(?>\s*)(?>[;,](?>\s*))?(?>\s*)\b(?:to|till)\b(?>\s*)(?>[:](?>\s*))?(?<to>\S+)(?>\s*)(?>[;,](?>\s*))?(?>\s*)\b(?:step|increment|seed)\b(?>\s*)(?>[:](?>\s*))?(?<increment>[^\s%()]+)(?>\s*)(?<percents>[%]?)(?>\s*))|(?>(?<arrayitem>[^\s,;()]+)(\s+([,;](?>\s*))?(?<arrayitem>[^\s,;()]+)){1,}))(?>\s*)[)](?>\s*))$", RegexOptions.Compiled);
        
        public static
        GMixParameter Parse(string            text)
        {
            TextSerializer  ser  = new TextSerializer();
            return ser.Deserialize<GMixParameter>(text);
        }

        public
        GMixParameter(GMixTextSource          source            ,
                      ITextInfoEventListener  listener          )
            : base(source)
        {
            this.Initialize(new TextProgressArg(source, listener));
        }
        
        internal
        GMixParameter(TextProgressArg         arg          , 
                      Capture                 capture      )
            : base(arg.Source, capture)
        {
            this.Initialize(arg);
        }

        internal
        GMixParameter(TextProgressArg         arg          , 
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
            // The name pushed here is popped in the finally block, so the stack stays balanced
            // both on the early return for a bad format and when an exception escapes.
            arg.Stack.Push("GMixParameter");
            try
            {
                TextTrace.Switch.ShouldTrace(TraceEventType.Verbose);

                Match       match         = this.Match(StructureRegex); 
            
                // On a format failure no property is set, so ParameterID stays null, the limits
                // and increment stay 0 and the list stays empty; enumerating such an instance
                // yields the single value 0.
                if (!match.Success)
                {
                    listener.Submit(TextInfoType.Error, "Invalid format", this);
                    Char        ch            = arg.Source[this.Index];
                    TextTrace.Switch.ShouldTrace(TraceEventType.Error);
                    return;
                }

                // In the range form the percents group always takes part, possibly with an empty
                // capture. The check for an actual "%" therefore decides whether the increment is
                // a percentage of the current value.
                if (match.Groups["percents"].Success)
                {
                    if (Regex.IsMatch(match.Groups["percents"].Value, @"^(?:%)$"))
                    {
                        this.IsIncrementRelative = true;
                    }
                }

                for (Int32 i = 0; i < match.Groups["param"].Captures.Count; ++i)
                {
                    Capture     capt        = match.Groups["param"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                    }
                    
                    ParameterID = arg.MapString(capt.Value);
                }

                for (Int32 i = 0; i < match.Groups["from"].Captures.Count; ++i)
                {
                    Capture     capt        = match.Groups["from"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                    }

                    Double      num         = 0;
                    // NumberStyles.Any with the invariant culture accepts forms such as "1e5",
                    // "-2.5" or "1,000" (read as 1000), and always uses '.' as the decimal point
                    // whatever the machine's locale. A failed parse keeps the previous value and
                    // reports the group's span.
                    if (Double.TryParse(capt.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    {
                        this.LowerLimit = num;
                    }
                    else
                    {
                        listener.Submit(TextInfoType.Error, "Expected real number", this.Source, match.Groups["from"]);
                    }
                }

                for (Int32 i = 0; i < match.Groups["to"].Captures.Count; ++i)
                {
                    Capture     capt        = match.Groups["to"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                    }

                    Double      num         = 0;
                    if (Double.TryParse(capt.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    {
                        this.UpperLimit = num;
                    }
                    else
                    {
                        listener.Submit(TextInfoType.Error, "Expected real number", this.Source, match.Groups["to"]);
                    }
                }

                for (Int32 i = 0; i < match.Groups["increment"].Captures.Count; ++i)
                {
                    Capture     capt        = match.Groups["increment"].Captures[i];
                    if (i > 0)
                    {
                        listener.Submit(TextInfoType.Error, "Duplicate entry", this.Source, match);
                    }

                    Double      num         = 0;
                    if (Double.TryParse(capt.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    {
                        this.Increment = num;
                    }
                    else
                    {
                        listener.Submit(TextInfoType.Error, "Expected real number", this.Source, match.Groups["increment"]);
                    }
                }

                // Items are parsed one by one; an invalid item is reported at its own capture and
                // skipped, so the list keeps only the valid numbers in their written order.
                foreach (Capture capt in match.Groups["arrayitem"].Captures)
                {
                    Double      num         = 0;
                    if (Double.TryParse(capt.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out num))
                    {
                        m_items.Add(num);
                    }
                    else
                    {
                        listener.Submit(TextInfoType.Error, "Expected real number", this.Source, capt);
                    }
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

        private readonly List<Double> m_items = new List<Double>();

        public string
        ParameterID
        {
            get;
            private set;
        }

        public Double
        LowerLimit
        {
            get;
            private set;
        }

        public Double
        UpperLimit
        {
            get;
            private set;
        }

        public Double
        Increment
        {
            get;
            private set;
        }

        public Boolean
        IsIncrementRelative
        {
            get;
            private set;
        }

        /// <summary>
        /// The sequence is produced lazily, so each enumeration reads the current property values
        /// and has its own acc and last state.
        /// </summary>
        private
        IEnumerable<Double>
        CreateEnumerable()
        {
            Func<Double, Double>    getNextIncrement;

            // With a relative increment, the step is that percentage of the current value. For
            // example, from 100 to 130 step 10% gives 100, 110 and 121, and then 130 from the
            // final yield, because the next value, 133.1, exceeds the limit.
            getNextIncrement = (Double cur) => Increment;
            if (this.IsIncrementRelative)
            {
                getNextIncrement = (Double cur) => 0.01 * cur * Increment;
            }

            // A non-empty item list takes precedence, and the range fields are ignored.
            if (m_items.Count > 0)
            {
                foreach (Double item in m_items)
                {
                    yield return item;
                }
                yield break;
            }

            Double  acc     = this.LowerLimit;
            Double  last    = Double.NaN;
            
            for (acc = this.LowerLimit; acc <= this.UpperLimit; acc += getNextIncrement(acc))
            {
                // A value within a tiny fraction of a step below the upper limit is dropped, so
                // the limit itself is yielded once below instead of a near-duplicate. For example,
                // from 0 to 1 step 0.25 gives 0, 0.25, 0.5 and 0.75, and then 1 from the final
                // yield.
                if (this.UpperLimit - acc < 1E-9 * getNextIncrement(acc))
                {
                    break; // the upper limit is yielded below
                }
                last = acc;
                yield return acc;
                // A zero or negative step, including a relative step taken at a current value of
                // 0, yields the lower limit and stops the loop; the upper limit then follows
                // below, so from 1 to 5 step 0 gives 1 and 5.
                if (!(getNextIncrement(acc) > 0))
                {
                    break; // a step that does not advance ends the range
                }
            }
            
            // last starts as NaN, so the negated comparison is also true when the loop yielded
            // nothing. A lower limit above the upper one gives an empty sequence, and equal limits
            // give that single value once.
            if (this.LowerLimit <= this.UpperLimit && !(last >= this.UpperLimit))
            {
                yield return this.UpperLimit;
            }

        }

        string IRhsEnumerable.ParameterName
        {
            get
            {
                return this.ParameterID;
            }
        }

        IEnumerator<Double>
        IEnumerable<Double>.GetEnumerator()
        {
            return this.CreateEnumerable().GetEnumerator();
        }

        IEnumerator
        IEnumerable.GetEnumerator()
        {
            return ((IRhsEnumerable)this).GetEnumerator();
        }
    }
}
