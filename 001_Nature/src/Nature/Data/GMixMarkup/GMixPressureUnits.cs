/*
 * Turns a pressure-unit word in a text fragment into a GMixPUnits value. Initialize tests the
 * fragment's whole text, with surrounding whitespace allowed, against anchored, case-sensitive
 * lowercase patterns in turn and stores the first unit that matches. The public constructor builds
 * a TextProgressArg from the source and listener; the internal ones take a shared arg plus an
 * optional Capture or index/length range. Text that fits no pattern is reported to the arg's
 * listener as an "Invalid format" error, and the property keeps its default value.
 */
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.GMixMarkup
{
  public class GMixPressureUnits : GMixTextFragment
  {
    #region Constructors (4) 

    /// <summary>
    /// Because this constructor creates its own TextProgressArg, an error from this fragment goes
    /// straight to the given listener.
    /// </summary>
    public GMixPressureUnits(GMixTextSource source, ITextInfoEventListener listener)
      : base(source)
    {
      this.Initialize(new TextProgressArg(source, listener));
    }

    /// <summary>
    /// Reuses the caller's TextProgressArg, so a parser that already holds one sends this
    /// fragment's errors to the same listener.
    /// </summary>
    internal GMixPressureUnits(TextProgressArg arg)
      : base(arg.Source)
    {
      this.Initialize(arg);
    }

    /// <summary>
    /// Passes the regex Capture to the base constructor, so a parser can classify a group it has
    /// already captured from the same source.
    /// </summary>
    internal GMixPressureUnits(TextProgressArg arg, Capture capture)
      : base(arg.Source, capture)
    {
      this.Initialize(arg);
    }

    /// <summary>
    /// Passes the index and length to the base constructor, for classifying a span located without
    /// a Capture.
    /// </summary>
    internal GMixPressureUnits(TextProgressArg arg, int index, int length)
      : base(arg.Source, index, length)
    {
      this.Initialize(arg);
    }

    #endregion Constructors 

    #region Properties (1) 

    /// <summary>
    /// Set only by Initialize and only on a match; when the text fits no pattern it holds
    /// default(GMixPUnits).
    /// </summary>
    public GMixPUnits GMixPUnits
    {
      get; private set;
    }

    #endregion Properties 

    #region Methods (1) 

    // Private Methods (1) 

    private void Initialize(TextProgressArg arg)
    {
      var listener = arg.Listener;

      // Every pattern must span the whole text apart from surrounding whitespace, and no two
      // patterns accept the same word. So the order of these tests does not change the result; it
      // only decides how many regexes run before a hit. For example, "torr" is reached only after
      // 36 misses.
      if (AtmosphereRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.Atmosphere;
      }
      else if (BarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.Bar;
      }
      else if (CentiBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.CentiBar;
      }
      else if (CentiPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.CentiPascal;
      }
      else if (CentiPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.CentiPsi;
      }
      else if (CentiTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.CentiTorr;
      }
      else if (DeciBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.DeciBar;
      }
      else if (DeciPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.DeciPascal;
      }
      else if (DeciPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.DeciPsi;
      }
      else if (DeciTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.DeciTorr;
      }
      else if (GigaBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.GigaBar;
      }
      else if (GigaPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.GigaPascal;
      }
      else if (GigaPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.GigaPsi;
      }
      else if (GigaTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.GigaTorr;
      }
      else if (KiloBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.KiloBar;
      }
      else if (KiloPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.KiloPascal;
      }
      else if (KiloPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.KiloPsi;
      }
      else if (KiloTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.KiloTorr;
      }
      else if (MegaBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MegaBar;
      }
      else if (MegaPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MegaPascal;
      }
      else if (MegaPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MegaPsi;
      }
      else if (MegaTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MegaTorr;
      }
      else if (MicroBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MicroBar;
      }
      else if (MicroPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MicroPascal;
      }
      else if (MicroPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MicroPsi;
      }
      else if (MicroTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MicroTorr;
      }
      else if (MilliBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MilliBar;
      }
      else if (MilliPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MilliPascal;
      }
      else if (MilliPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MilliPsi;
      }
      else if (MilliTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.MilliTorr;
      }
      else if (NanoBarRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.NanoBar;
      }
      else if (NanoPascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.NanoPascal;
      }
      else if (NanoPsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.NanoPsi;
      }
      else if (NanoTorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.NanoTorr;
      }
      else if (PascalRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.Pascal;
      }
      else if (PsiRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.Psi;
      }
      else if (TorrRegex.IsMatch(this))
      {
        this.GMixPUnits = GMixPUnits.Torr;
      }
      else { listener.Submit(TextInfoType.Error, "Invalid format", this); }
    }

    #endregion Methods 

    #region Fields (37) 

    /// <summary>
    /// Accepts "atm" or "atmosphere". Like every pattern here it has no IgnoreCase option, so "ATM"
    /// or "Bar" fails.
    /// </summary>
    public static readonly Regex AtmosphereRegex = new Regex(@"^\s*(?:(?:atm(?:osphere)?))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Only the exact word "bar" matches; the plural "bars" is rejected.
    /// </summary>
    public static readonly Regex BarRegex = new Regex(@"^\s*(?:(?:bar))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// A prefixed form needs the full prefix word joined to the unit with no space: "centibar"
    /// matches, but "centi bar" and "cbar" do not.
    /// </summary>
    public static readonly Regex CentiBarRegex = new Regex(@"^\s*(?:(?:centi(?:bar)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Pascal forms also accept the short stem "pasc", so both "centipasc" and "centipascal" match.
    /// The same holds for every prefix and for the plain PascalRegex.
    /// </summary>
    public static readonly Regex CentiPascalRegex = new Regex(@"^\s*(?:(?:centi(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex CentiPsiRegex = new Regex(@"^\s*(?:(?:centi(?:psi)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Torr forms must be spelled out in full: "centitorr" matches, while "centi-torr" and "centi
    /// torr" do not.
    /// </summary>
    public static readonly Regex CentiTorrRegex = new Regex(@"^\s*(?:(?:centi(?:torr)))\s*$", RegexOptions.Compiled);
    public static readonly Regex DeciBarRegex = new Regex(@"^\s*(?:(?:deci(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex DeciPascalRegex = new Regex(@"^\s*(?:(?:deci(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex DeciPsiRegex = new Regex(@"^\s*(?:(?:deci(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex DeciTorrRegex = new Regex(@"^\s*(?:(?:deci(?:torr)))\s*$", RegexOptions.Compiled);
    public static readonly Regex GigaBarRegex = new Regex(@"^\s*(?:(?:giga(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex GigaPascalRegex = new Regex(@"^\s*(?:(?:giga(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex GigaPsiRegex = new Regex(@"^\s*(?:(?:giga(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex GigaTorrRegex = new Regex(@"^\s*(?:(?:giga(?:torr)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Kilo is the only prefix with a one-letter form, so "kbar" and "kilobar" both give KiloBar.
    /// </summary>
    public static readonly Regex KiloBarRegex = new Regex(@"^\s*(?:(?:kilo(?:bar)|k(?:bar)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Accepts "kilopasc", "kilopascal", "kpasc" and "kpascal".
    /// </summary>
    public static readonly Regex KiloPascalRegex = new Regex(@"^\s*(?:(?:kilo(?:pasc(?:al)?)|k(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex KiloPsiRegex = new Regex(@"^\s*(?:(?:kilo(?:psi)|k(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex KiloTorrRegex = new Regex(@"^\s*(?:(?:kilo(?:torr)|k(?:torr)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MegaBarRegex = new Regex(@"^\s*(?:(?:mega(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MegaPascalRegex = new Regex(@"^\s*(?:(?:mega(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MegaPsiRegex = new Regex(@"^\s*(?:(?:mega(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MegaTorrRegex = new Regex(@"^\s*(?:(?:mega(?:torr)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Micro needs the spelled-out prefix, so "microbar" matches but a symbol form such as "ubar"
    /// does not.
    /// </summary>
    public static readonly Regex MicroBarRegex = new Regex(@"^\s*(?:(?:micro(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MicroPascalRegex = new Regex(@"^\s*(?:(?:micro(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MicroPsiRegex = new Regex(@"^\s*(?:(?:micro(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MicroTorrRegex = new Regex(@"^\s*(?:(?:micro(?:torr)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MilliBarRegex = new Regex(@"^\s*(?:(?:milli(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MilliPascalRegex = new Regex(@"^\s*(?:(?:milli(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MilliPsiRegex = new Regex(@"^\s*(?:(?:milli(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex MilliTorrRegex = new Regex(@"^\s*(?:(?:milli(?:torr)))\s*$", RegexOptions.Compiled);
    public static readonly Regex NanoBarRegex = new Regex(@"^\s*(?:(?:nano(?:bar)))\s*$", RegexOptions.Compiled);
    public static readonly Regex NanoPascalRegex = new Regex(@"^\s*(?:(?:nano(?:pasc(?:al)?)))\s*$", RegexOptions.Compiled);
    public static readonly Regex NanoPsiRegex = new Regex(@"^\s*(?:(?:nano(?:psi)))\s*$", RegexOptions.Compiled);
    public static readonly Regex NanoTorrRegex = new Regex(@"^\s*(?:(?:nano(?:torr)))\s*$", RegexOptions.Compiled);
    /// <summary>
    /// Plain units are "pasc"/"pascal", "psi" and "torr". A bare "pa", "k" or "atmospheres" matches
    /// nothing and ends in the error branch.
    /// </summary>
    public static readonly Regex PascalRegex = new Regex(@"^\s*(?:(?:pasc(?:al)?))\s*$", RegexOptions.Compiled);
    public static readonly Regex PsiRegex = new Regex(@"^\s*(?:(?:psi))\s*$", RegexOptions.Compiled);
    public static readonly Regex TorrRegex = new Regex(@"^\s*(?:(?:torr))\s*$", RegexOptions.Compiled);

    #endregion Fields 
  }
}
