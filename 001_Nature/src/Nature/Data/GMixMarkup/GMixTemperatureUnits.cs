/*
 * Turns a temperature-unit word in a text fragment into a GMixTUnits value. It tests the whole
 * text, with surrounding whitespace allowed, against four anchored lowercase patterns in turn. A
 * miss is reported to the listener as an "Invalid format" error and leaves the property at its
 * default.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.GMixMarkup
{
  public class GMixTemperatureUnits : GMixTextFragment
  {
    #region Constructors (4) 

    public GMixTemperatureUnits(GMixTextSource source, ITextInfoEventListener listener)
      : base(source)
    {
      this.Initialize(new TextProgressArg(source, listener));
    }

    internal GMixTemperatureUnits(TextProgressArg arg)
      : base(arg.Source)
    {
      this.Initialize(arg);
    }

    internal GMixTemperatureUnits(TextProgressArg arg, Capture capture)
      : base(arg.Source, capture)
    {
      this.Initialize(arg);
    }

    internal GMixTemperatureUnits(TextProgressArg arg, int index, int length)
      : base(arg.Source, index, length)
    {
      this.Initialize(arg);
    }

    #endregion Constructors 

    #region Properties (1) 

    public GMixTUnits GMixTUnits
    {
      get; private set;
    }

    #endregion Properties 

    #region Methods (1) 

    // Private Methods (1) 

    private void Initialize(TextProgressArg arg)
    {
      var listener = arg.Listener;

      // The four anchored patterns accept no common word, so the order of tests only affects how
      // many run. " C " fails because matching is case-sensitive.
      if (CelsiusRegex.IsMatch(this))
      {
        this.GMixTUnits = GMixTUnits.Celsius;
      }
      else if (FahrenheitRegex.IsMatch(this))
      {
        this.GMixTUnits = GMixTUnits.Fahrenheit;
      }
      else if (KelvinRegex.IsMatch(this))
      {
        this.GMixTUnits = GMixTUnits.Kelvin;
      }
      else if (RankineRegex.IsMatch(this))
      {
        this.GMixTUnits = GMixTUnits.Rankine;
      }
      else { listener.Submit(TextInfoType.Error, "Invalid format", this); }
    }

    #endregion Methods 

    #region Fields (4) 

    /// <summary>
    /// Accepts "cel" or "celsius". Fahrenheit and Rankine need the full word, with no plural.
    /// </summary>
    public static readonly Regex CelsiusRegex = new Regex(@"^\s*(?:(?:cel(?:sius)?))\s*$", RegexOptions.Compiled);
    public static readonly Regex FahrenheitRegex = new Regex(@"^\s*(?:(?:fahrenheit))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// The nested optional groups let "k", "kelv" and "kelvin" all map to Kelvin, but not "kel" or
    /// "kelvins".
    /// </summary>
    public static readonly Regex KelvinRegex = new Regex(@"^\s*(?:(?:k(?:elv(?:in)?)?))\s*$", RegexOptions.Compiled);
    public static readonly Regex RankineRegex = new Regex(@"^\s*(?:(?:rankine))\s*$", RegexOptions.Compiled);

    #endregion Fields 
  }
}
