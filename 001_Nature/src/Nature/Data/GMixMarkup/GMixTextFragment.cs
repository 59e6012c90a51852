/*
 * Ties a text fragment to a GMixTextSource, keeping a typed reference to it alongside the base
 * TextFragment, and nests a helper for passes over the text. The helper carries the source and a
 * listener, reuses one instance for equal strings, and keeps a stack of names whose reverse order
 * gives a slash-separated path.
 */
namespace Nature.Data.GMixMarkup
{
  using System;
  using System.Text;
  using System.Text.RegularExpressions;
  using System.Diagnostics;
  using System.Collections.Generic;

  using Nature.Text;

  [TextSourceAttribute(typeof(GMixTextSource))] // Identifies the type of the TextSource class to which this TextFragment corresponds 
  public class GMixTextFragment: TextFragment
  {
    /// <summary>
    /// Shared by every fragment; at the Critical level only critical events pass through.
    /// </summary>
    protected static readonly TraceSource TextTrace = new TraceSource("GMixTextSource", SourceLevels.Critical);

    public GMixTextFragment(GMixTextSource source) :
      base(source)
    {
      this.GMixTextSource = source;
    }

    protected GMixTextFragment(GMixTextSource source, Capture capture) :
      base(source, capture)
    {
      this.GMixTextSource = source;
    }
    protected GMixTextFragment(GMixTextSource source, int index, int length) :
      base(source, index, length)
    {
      this.GMixTextSource = source;
    }

    #region Nature.Text.TextFragment Members

    public GMixTextSource GMixTextSource
    {
      get;
      private set;
    }
    #endregion

    #region Nested Types

    internal class TextProgressArg : IDisposable
    {

      public TextProgressArg(GMixTextSource source, ITextInfoEventListener listener)
      {
        this.Source = source;
        this.Listener = listener;
      }

      public GMixTextSource Source
      {
        get;
        private set;
      }

      private Dictionary<string, string> m_stringsMap = new Dictionary<string, string>();
      
      /// <summary>
      /// Returns the first-seen instance of an equal string, so repeats share one object: two
      /// separate "H2" strings both come back as the first one stored.
      /// </summary>
      public string MapString(string s)
      {
        string v = s;
        if (m_stringsMap.TryGetValue(s, out v))
          return v;
        m_stringsMap.Add(s, s);
        return s;
      }

      internal readonly ITextInfoEventListener Listener;
      internal readonly Stack<string> Stack = new Stack<string>();

      internal string LogicalPath
      {
        get
        {
          var result = new StringBuilder();
          // A stack enumerates from its top, so reversing puts the earliest push first: pushing
          // "a" then "b" yields "/a/b", and an empty stack yields "".
          foreach (var res in System.Linq.Enumerable.Reverse(this.Stack))
          {
            result.AppendFormat("/{0}", res);
          }
          return result.ToString();
        }
      }

      #region IDisposable Members

      void IDisposable.Dispose()
      {
      }

      #endregion

    }

    #endregion
  }
}
