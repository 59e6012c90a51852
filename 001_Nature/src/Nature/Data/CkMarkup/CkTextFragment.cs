/*
 * Keeps a typed reference to the CkTextSource next to the base TextFragment's own. A nested helper
 * carries a listener, a string-sharing map and a stack of names, and builds a slash-separated path
 * from that stack.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Nature.Text;
using System.Text.RegularExpressions;

namespace Nature.Data.CkMarkup
{
    [TextSource(typeof(CkTextSource))]
    public class CkTextFragment : TextFragment
    {
        /// <summary>
        /// Shared by every instance, and only lets Critical events through by default.
        /// </summary>
        protected static readonly TraceSource TextTrace = new TraceSource("CkTextSource", SourceLevels.Critical);

        /// <summary>
        /// Each constructor stores the source again so callers get it as a CkTextSource without
        /// casting.
        /// </summary>
        public CkTextFragment(CkTextSource source) : base(source) { CkTextSource = source; }
        protected CkTextFragment(CkTextSource source, Capture capture) : base(source, capture) { CkTextSource = source; }
        protected CkTextFragment(CkTextSource source, int index, int length) : base(source, index, length) { CkTextSource = source; }

        public CkTextSource CkTextSource { get; private set; }

        internal class TextProgressArg : IDisposable
        {
            internal readonly ITextInfoEventListener Listener;

            private Dictionary<string, string> m_stringsMap = new Dictionary<string, string>();
            internal readonly Stack<string> Stack = new Stack<string>();

            public TextProgressArg(CkTextSource source, ITextInfoEventListener listener)
            {
                Source = source;
                Listener = listener;
            }
            public CkTextSource Source { get; private set; }

            /// <summary>
            /// The first string seen for a value is stored and returned for every later equal
            /// string, so "abc" read twice yields one shared instance.
            /// </summary>
            public string MapString(string s)
            {
                string r = s;

                if (m_stringsMap.TryGetValue(s, out r))
                {
                    return r;
                }

                m_stringsMap.Add(s, s);
                return s;
            }

            /// <summary>
            /// Holds nothing to release, so this does nothing.
            /// </summary>
            void IDisposable.Dispose() { }

            internal string LogicalPath
            {
                get 
                {
                    StringBuilder path = new StringBuilder();

                    // A Stack enumerates top-first, so reversing it gives push order: pushing "a"
                    // then "b" gives "/a/b", and an empty stack gives "".
                    foreach (var s in System.Linq.Enumerable.Reverse(Stack)){path.AppendFormat("/{0}", s);}
                    return path.ToString();
                }
            }
        }
    }
}
