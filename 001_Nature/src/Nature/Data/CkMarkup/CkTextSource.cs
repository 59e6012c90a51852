/*
 * Holds ChemKin-style input text and provides the regex building blocks that the markup fragments
 * use: real numbers, species codes, and energy and amount units. CreateAdaptedVersion returns a
 * copy of the text with the same length. In that copy '!' comments are blanked, continuation
 * markers and tabs become spaces, text outside quoted literals is lowercased, and Fortran 'd'
 * exponents are rewritten. Because the length is kept, an index into the original text points at
 * the matching character of the adapted one.
 */
using System;
using System.Text.RegularExpressions;

using Nature.Text;
using System.Dynamic;

namespace Nature.Data.CkMarkup
{
	/// <summary>
	/// Источник для хранения входного текста в формате ChemKin
	/// </summary>
	[Serializable]
	public class CkTextSource : TextSource
	{
		#region data fields
		/// <summary>
		/// Matches an unsigned number with an optional fraction and an optional e, d or f exponent
		/// of up to three digits, such as '12', '.5' or '1.5e+03'. Static fields initialize in
		/// textual order, so patterns built from this one must stay below it.
		/// </summary>
		public static readonly string PatternRealNumber = NormalizePattern (
                @"
                    (?:                    
                        (?: 
                            (?:\d+\.?\d*) | (?:\.\d+) 
                        )                            
                        (?:[edf][+-]?\d{1,3})?               
                    )
                ");

		public static readonly string PatternSignedRealNumber = NormalizePattern (
			string.Format (
				@"(?:[+-]?(?:{0}))",
				PatternRealNumber
			)
		);

		/// <summary>
		/// Rejects the standalone words 'm' and 'hv'. It then accepts parenthesized chunks, hyphen-
		/// or comma-joined word characters, or single word characters, with optional trailing '+'.
		/// Examples are 'ch2(s)' and 'n-c3h7'.
		/// </summary>
		public static readonly string PatternSpeciesCodeBase = NormalizePattern (
				@"
                        (?:
                            (?!\b(?:m|hv)\b)
                            (?:                       
                                (?: [(] [^\s()]* [)]  | (?:\w[-,])+\w | \w )+
                                \+*
                            )
                        )
                    "
			);

		public static readonly string PatternEnergyUnitsBase = NormalizePattern(
				@"(?:
                    (?:k(?:ilo)?)?
                    (?:
                        joul(?:es?)? | cal(?:ories?)? | ergs? | evolts?   
                    )                  
                )");

		public static readonly string PatternAmountUnitsBase = NormalizePattern(
				@"
                    (?:
                        (?:   (?:k(?:ilo)?)?  mol(?:es?)?    ) | 
                        molec(?:ules?)?
                    )
                ");

		/// <summary>
		/// Alternatives are tried in order, so 'kcal/mole' is read as an activation energy before
		/// energy alone can match. Temperature names also count as activation energy, and any other
		/// token is captured as defect.
		/// </summary>
		public static readonly string PatternUnitsItem = CkTextSource.NormalizePattern (@"
                     (?: (?=\S)
                        (?<activationEnergy> (?<energy>@energy) \s* [%/] \s* (?<amount>@amount) \b) | 
                        (?<energy> \b @energy \b ) | 
                        (?<amount> \b @amount \b ) | 
                        (?<activationEnergy> (?<temperature>kelv(?:ins?)?|celcius|fahrenheits?) )|
                        (?<defect> \S+ ) 
                     )
                ".Replace("@energy",CkTextSource.PatternEnergyUnitsBase).Replace("@amount",CkTextSource.PatternAmountUnitsBase));

		public static readonly Regex RegexRealNumber = new Regex (PatternRealNumber, RegexOptions.Compiled);

		public static readonly Regex RegexSignedRealNumber = new Regex (PatternSignedRealNumber, RegexOptions.Compiled);

		public static readonly Regex RegexValidSpeciesCode = new Regex (
			NormalizePattern (string.Format ("^{0}$", PatternSpeciesCodeBase)),
			RegexOptions.Compiled);

		public static readonly Regex RegexUnitsItem = new Regex (PatternUnitsItem, RegexOptions.Multiline | RegexOptions.Compiled);
		#endregion data fields

		#region public region

		/// <summary>
		/// Создает источник из входного текста
		/// </summary>              
		/// <param name="text">входной текст</param>
		public CkTextSource (string text) : base(text)
		{
            // This call is needed because the base constructor initializes only a plain
            // TextSource, and this override must run.
            Initialize();
		}
	
		#endregion public region

		#region protected region

		protected override string CreateAdaptedVersion ()
		{
			string text = OriginalText;

			var regex = new Regex (@"
                    (?<literal>"" [^""]* "") | 
                    (?<comment> [!] [^\r\n]* ) |
                    (?: [^""!]+)
                ", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);

			// Quoted literals are kept as they are, and '!' comments become the same number of
			// spaces. All other text is lowercased, so patterns used on AdaptedText need only
			// lowercase. A quote with no closing quote matches nothing and is left in place.
			text = regex.Replace (text, m =>
				m.Groups["literal"].Success ? m.Value :
				m.Groups["comment"].Success ? new string (' ', m.Length) :
				m.Value.ToLowerInvariant ());

			// An '&' followed by line breaks is blanked together with those breaks, which joins
			// the continuation onto one logical line.
			regex = new Regex (@"[&] (?: [^\S\r\n]* [\r\n] )+ ", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
			text = regex.Replace (text, m => new string (' ', m.Length));

			text = Regex.Replace (text, "\t+", m => new string (' ', m.Length));

			// Fortran double precision exponents: 1.0d+03 reads as 1.0e+03
			text = Regex.Replace (text, @"(?<=(?<![\w.])[+-]?(?:\d+\.?\d*|\.\d+))d(?=[+-]?\d)", "e");

			return text;
		}

		#endregion protected  region
	}
}
