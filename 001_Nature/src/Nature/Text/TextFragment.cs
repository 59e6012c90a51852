using System;
using System.Text.RegularExpressions;

namespace Nature.Text
{
	/// <summary>
	/// A part of a <see cref="TextSource"/>: its position and length in the whole text.
	/// </summary>
	public abstract class TextFragment : IComparable
	{
		protected TextFragment(TextSource source) : this(source, 0, source.Length) { }

		/// <summary>
		/// Capture indexes must be positions in the source's adapted text.
		/// </summary>
		protected TextFragment(TextSource source, Capture capture) : this(source, capture.Index, capture.Length) { }

		protected TextFragment(TextSource source, int index, int length)
		{
			Source = source;
			Index = index;
			Length = length;
		}

		public TextSource Source { get; private set; }

		public int Index { get; private set; }

		public int Length { get; private set; }

		/// <summary>The (adapted) text of this fragment.</summary>
		public string Value { get { return Source.AdaptedText.Substring(Index, Length); } }

		/// <summary>Searches this fragment; the capture indexes are positions in the whole text.</summary>
		public Match Match(Regex regex)
		{
			return regex.Match(Source.AdaptedText, Index, Length);
		}

		/// <summary>
		/// Orders by start index only; fragments starting at the same index compare equal whatever
		/// their lengths.
		/// </summary>
		public int CompareTo(object obj)
		{
			return Index.CompareTo(((TextFragment)obj).Index);
		}
	}
}
