/*
 * Holds GMix markup text and the shared regex building blocks for parsing it. The static
 * constructor assembles patterns for numbers, species codes, energy and amount units, and a units
 * item, stores their text in the Pattern fields and compiles four of them. CreateAdaptedVersion
 * derives a working copy of the text: comments, line continuations and tabs become spaces of equal
 * length, and code outside double-quoted literals is lowercased.
 */
using System;
using System.ComponentModel.Composition;
using System.Text.RegularExpressions;

using Nature.Text;

namespace Nature.Data.GMixMarkup
{
  [Serializable]
  public class GMixTextSource : TextSource
  {
    #region Fields (10) 

    public static readonly string PatternEnergyUnitsBase;
    public static readonly string PatternAmountUnitsBase;
    public static readonly string PatternUnitsItem;
    public static readonly string PatternRealNumber;
    public static readonly string PatternSignedRealNumber;
    public static readonly string PatternSpeciesCodeBase;
    public static readonly Regex RegexRealNumber;
    public static readonly Regex RegexSignedRealNumber;
    public static readonly Regex RegexValidSpeciesCode;
    public static readonly Regex RegexUnitsItem;

    #endregion Fields 

    #region Constructors (2) 

    static GMixTextSource()
    {
      // Matches an unsigned number such as "12", "12.", ".5" or "1.5d+03". The form is digits with
      // an optional fractional part or a leading dot, then an optional e, d or f exponent of one
      // to three digits.
      string reNumericString =
        NormalizePattern(
          @"
            (?:                    
                (?: 
                    (?:\d+\.?\d*) | (?:\.\d+) 
                )                            
                (?:[edf][+-]?\d{1,3})?               
            )
          ");

      string reRealNumber =
        NormalizePattern($@"(?:[+-]?(?:{reNumericString}))");

      // The lookahead rejects a code that starts with the standalone word "m" or "hv". Otherwise a
      // code is a run of parenthesised parts without spaces, hyphen- or comma-joined word
      // characters, or single word characters, ending in any number of "+", e.g. "c2h5+" or
      // "n-c4h10".
      string reSpeciesCodeBase =
        NormalizePattern(
            @"
                        (?:
                            (?!\b(?:m|hv)\b)
                            (?:                       
                                (?: [(] [^\s()]* [)]  | (?:\w[-,])+\w | \w )+
                                \+*
                            )
                        )
                    ");

      string reEnergyUnitsBase =
        NormalizePattern(
          @"(?:
                    (?:k(?:ilo)?)?
                    (?:
                        joul(?:es?)? | cal(?:ories?)? | ergs? | evolts?   
                    )                  
                )");

      string reAmountUnitsBase =
        NormalizePattern(
          @"
                    (?:
                        (?:   (?:k(?:ilo)?)?  mol(?:es?)?    ) | 
                        molec(?:ules?)?
                    )
                ");

      // Alternatives are tried left to right, so "kcal/mole" is taken whole as activationEnergy
      // before the energy branch alone could claim "kcal". Temperature names also fill
      // activationEnergy, and any other non-space run lands in defect.
      string reUnitsItem =
         NormalizePattern(@"
                     (?: (?=\S)
                        (?<activationEnergy> (?<energy>@energy) \s* [%/] \s* (?<amount>@amount) \b) | 
                        (?<energy> \b @energy \b ) | 
                        (?<amount> \b @amount \b ) | 
                        (?<activationEnergy> (?<temperature>kelv(?:ins?)?|cel[cs]ius|fahrenheits?) )|
                        (?<defect> \S+ ) 
                     )
                ".Replace("@energy", reEnergyUnitsBase).Replace("@amount", reAmountUnitsBase));

      string reValidSpeciesCode = NormalizePattern($"^{reSpeciesCodeBase}$");

      PatternEnergyUnitsBase = reEnergyUnitsBase;
      PatternAmountUnitsBase = reAmountUnitsBase;
      PatternUnitsItem = reUnitsItem;

      // Whitespace is stripped only from the two number patterns, after the other Pattern fields
      // were set. None of these regexes use IgnorePatternWhitespace, so any whitespace reaching a
      // compiled pattern would match literally.
      reNumericString = Regex.Replace(reNumericString, @"\s+", string.Empty);
      reRealNumber = Regex.Replace(reRealNumber, @"\s+", string.Empty);

      PatternRealNumber = reNumericString;
      PatternSignedRealNumber = reRealNumber;
      PatternSpeciesCodeBase = reSpeciesCodeBase;

      RegexRealNumber = new Regex(reNumericString, RegexOptions.Compiled);
      RegexSignedRealNumber = new Regex(reRealNumber, RegexOptions.Compiled);
      RegexValidSpeciesCode = new Regex(reValidSpeciesCode, RegexOptions.Compiled);
      RegexUnitsItem = new Regex(
        reUnitsItem, RegexOptions.Multiline | RegexOptions.Compiled);
    }

    public GMixTextSource(string text)
      : base(text)
    {
      this.Initialize();
    }

     #endregion Constructors 

    #region Methods (1) 

    // Protected Methods (1) 

    protected override string CreateAdaptedVersion()
    {
      var text = this.OriginalText;

      // A quoted literal is matched whole before its inside is scanned, so a "!" inside quotes
      // starts no comment. A lone unmatched quote is matched by no alternative and stays as it is.
      var reCommentOrLiteral = new Regex(
          @"
                    (?<literal>"" [^""]* "") | 
                    (?<comment> [!] [^\r\n]* ) |
                    (?: [^""!]+)
                ",
          RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

      // Lower case text if not 'literal' or 'comment'.
      text = reCommentOrLiteral.Replace(text,
        m => (!m.Groups["literal"].Success
          ? (!m.Groups["comment"].Success ? m.Value.ToLowerInvariant() : new string(' ', m.Length))
          : m.Value));

      // Matches "&" followed by one or more line ends, each optionally preceded by spaces or tabs,
      // so blanking it joins the next line onto this one. Comments were blanked first, so an "&"
      // inside a comment is already a space and joins nothing.
      var reContinuationMarkup = new Regex(
        "[&] (?: [^\\S\\r\\n]* [\\r\\n] )+ ",
        RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

      // Blank out line continuations.
      text = reContinuationMarkup.Replace(text, m => new string(' ', m.Length));

      // Blank out tabs.
      text = Regex.Replace(text, "\t+", m => new string(' ', m.Length));

      // The result is a new string; OriginalText itself is not modified.
      return text;
    }

    #endregion Methods 
  }
}
