using System;
using System.Collections.Generic;
using System.Linq;

namespace Nature.Text
{
	/// <summary>
	/// The text does not follow its format; carries the errors found, with their positions.
	/// </summary>
	public class TextFormatException : FormatException
	{
		/// <summary>
		/// errors is enumerated twice, once for the message and once for the snapshot, so it must
		/// yield the same items each time.
		/// </summary>
		public TextFormatException(IEnumerable<TextInfoEventArgs> errors)
			: base(string.Join(Environment.NewLine, errors.Select(e => e.ToString())))
		{
			Errors = errors.ToArray();
		}

		public IReadOnlyList<TextInfoEventArgs> Errors { get; private set; }
	}
}
