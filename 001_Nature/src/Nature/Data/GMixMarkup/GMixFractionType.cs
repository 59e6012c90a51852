/*
 * Reads a fraction-basis marker from a text fragment and stores the matching FractionType. The
 * fragment's whole text must be x, y, x100 or y100, with x100 and y100 optionally followed by %,
 * and surrounding whitespace is allowed. Any other text is reported to the listener as an "Invalid
 * format" error.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.GMixMarkup
{
  public class GMixFractionType : GMixTextFragment
  {
    #region Constructors (4) 

    /// <summary>
    /// The public constructor builds its own TextProgressArg from the source and listener. The
    /// internal overloads reuse a caller's arg and pass a Capture or an index/length range to the
    /// base constructor before classifying.
    /// </summary>
    public GMixFractionType(GMixTextSource source, ITextInfoEventListener listener)
      : base(source)
    {
      this.Initialize(new TextProgressArg(source, listener));
    }

    internal GMixFractionType(TextProgressArg arg)
      : base(arg.Source)
    {
      this.Initialize(arg);
    }

    internal GMixFractionType(TextProgressArg arg, Capture capture)
      : base(arg.Source, capture)
    {
      this.Initialize(arg);
    }

    internal GMixFractionType(TextProgressArg arg, int index, int length)
      : base(arg.Source, index, length)
    {
      this.Initialize(arg);
    }

    #endregion Constructors 

    #region Properties (1) 

    public FractionType FractionType
    {
      get; private set;
    }

    #endregion Properties 

    #region Methods (1) 

    // Private Methods (1) 

    private void Initialize(TextProgressArg arg)
    {
      var listener = arg.Listener;

      // Each pattern is anchored at both ends, so "x100" cannot match XRegex. " y100% " sets Y100.
      // "x 100" or "X" matches nothing, because the patterns are lowercase and case-sensitive; it
      // is reported, and FractionType keeps its default value.
      if (X100Regex.IsMatch(this))
      {
        this.FractionType = FractionType.X100;
      }
      else if (Y100Regex.IsMatch(this))
      {
        this.FractionType = FractionType.Y100;
      }
      else if (XRegex.IsMatch(this))
      {
        this.FractionType = FractionType.X;
      }
      else if (YRegex.IsMatch(this))
      {
        this.FractionType = FractionType.Y;
      }
      else { listener.Submit(TextInfoType.Error, "Invalid format", this); }
    }

    #endregion Methods 

    #region Fields (4) 

    public static readonly Regex X100Regex = new Regex(@"^\s*(?:x100%?)\s*$", RegexOptions.Compiled);
    public static readonly Regex Y100Regex = new Regex(@"^\s*(?:y100%?)\s*$", RegexOptions.Compiled);
    public static readonly Regex XRegex = new Regex(@"^\s*(?:x)\s*$", RegexOptions.Compiled);
    public static readonly Regex YRegex = new Regex(@"^\s*(?:y)\s*$", RegexOptions.Compiled);

    #endregion Fields 
  }
}
