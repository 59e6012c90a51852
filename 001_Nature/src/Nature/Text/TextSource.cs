/*
 * Stores input text with every line break normalized to CRLF, an adapted copy of the same length
 * made by CreateAdaptedVersion, and a line and column for each character. The constructor
 * normalizes the text and starts a background task that computes the positions. A derived class
 * must call Initialize after construction, and AdaptedText throws until it does. The indexer waits
 * for the task and returns a PositionView whose char conversion reads the adapted text, which is
 * why Initialize requires both copies to have equal length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Nature.Text
{
	[Serializable]
	[DebuggerDisplay("Length: {Length}")]
	public class TextSource : IDeserializationCallback, IEnumerable<TextSource.PositionView>
	{
		[NonSerialized]
		private Task<Position[]> m_calcPositionsTask;
		private string m_adaptedText;

		public TextSource(string text)
		{
			PreInitialize(text);
			// Only a plain TextSource initializes here. A derived class calls Initialize from its
			// own constructor once that constructor has run.
			if (GetType() == typeof(TextSource))
			{
				Initialize();
			}
		}

		protected void Initialize()
		{
			m_adaptedText = CreateAdaptedVersion();
			// OriginalText and AdaptedText share the same indexes, so any adaptation must keep the
			// length.
			if (m_adaptedText.Length != OriginalText.Length)
				throw new InvalidOperationException();
		}

		protected virtual string CreateAdaptedVersion()
		{
			return OriginalText;
		}

		protected virtual string ToAdopted(string dataField)
		{
			return dataField;
		}

		public static string NormalizePattern(string pattern)
		{
			// Removes all whitespace, and removes '#' comments up to the line end unless the '#'
			// is escaped, so patterns can be laid out over several lines. Whitespace to be matched
			// has to be written as an escape such as \s.
			return RegexWhiteSpace.Replace(pattern, string.Empty);
		}

		private void PreInitialize(string text)
		{
			text = Normalize(text);
			OriginalText = text;
			m_calcPositionsTask = Task.Factory.StartNew(() =>
			{
				var positions = new Position[OriginalText.Length];
				for (int i = 0; i < positions.Length; i++)
				{
					// Lines count from 1 and printable characters from column 1. A '\r' starts the
					// next line with column -1, and a '\n' sets column 0. So 'ab\r\ncd' gives
					// (1,1) (1,2) (2,-1) (2,0) (2,1) (2,2). Counting lines on '\r' works because
					// Normalize makes every break CRLF.
					Position previous = i == 0 ? new Position { line = 1, column = 0 } : positions[i - 1];
					char ch = OriginalText[i];
					bool isLineBreak = ch == '\r' || ch == '\n';
					positions[i] = new Position
					{
						line = previous.line + (isLineBreak && ch == '\r' ? 1 : 0),
						column = isLineBreak ? (ch == '\n' ? 0 : -1) : previous.column + 1
					};
				}
				return positions;
			});
		}

		private static string Normalize(string text)
		{
			// Turns a lone '\n' or a lone '\r' into '\r\n', so 'a\nb\rc' becomes 'a\r\nb\r\nc'.
			// All indexes then refer to the normalized text.
			var regex = new Regex(@"(?=\n)(?<!\r)\n|\r(?!\n)", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
			text = regex.Replace(text, m => "\r\n");
			return text;
		}

		public string OriginalText { get; private set; }

		public string AdaptedText
		{
			get
			{
				if (m_adaptedText == null)
					throw new InvalidOperationException(string.Format("TextSource of the {0} type has not been initialized", GetType().FullName));
				return m_adaptedText;
			}
		}

		public int Length
		{
			get { return OriginalText.Length; }
		}

		public string Value
		{
			get { return AdaptedText; }
		}

		public PositionView this[int index]
		{
			get
			{
				if (index < 0 || index >= this.Length)
					throw new ArgumentOutOfRangeException();
				// Blocks until the background position task has finished.
				Position position = m_calcPositionsTask.Result[index];
				return new PositionView(this, position.line, position.column) { Index = index };
			}
		}

		public string GetLine(int lineNumber)
		{
			// In multiline mode '.' still matches '\r', so each match ends with it and the '\r' is
			// trimmed off. lineNumber counts from 1, and past the last line the result is null.
			var regex = new Regex("^.*$", RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
			int count = 0;
			for (Match m = regex.Match(OriginalText); m.Success; m = m.NextMatch())
			{
				if (++count == lineNumber)
					return m.Value.TrimEnd('\r');
			}
			return null;
		}

		public override string ToString()
		{
			return OriginalText;
		}

		void IDeserializationCallback.OnDeserialization(object sender)
		{
			// The position task is not serialized, so it is rebuilt here.
			PreInitialize(OriginalText);
		}

		IEnumerator<PositionView> IEnumerable<PositionView>.GetEnumerator()
		{
			for (int i = 0; i < Length; i++)
				yield return this[i];
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			for (int i = 0; i < Length; i++)
				yield return this[i];
		}

		public static readonly Regex RegexPrintableFieldsOnly = new Regex(@"^\S+$");
		public static readonly Regex RegexSinglePrintableField = new Regex(@"^\s*(\S+)\s*$");
		private static readonly Regex RegexWhiteSpace = new Regex(@"\s+|(?=\#)(?<!\\)\#[^\r\n]*\s*");

		[DebuggerDisplay("Line: {Line}, Column {Column}")]
		public struct PositionView
		{
			private TextSource m_source;

			public int Index { get; set; }

			public int Line { get; set; }

			public int Column { get; set; }

			internal PositionView(TextSource source, int line, int column)
				: this()
			{
				m_source = source;
				Line = line;
				Column = column;
			}

			public static implicit operator char(PositionView view)
			{
				return view.m_source.AdaptedText[view.Index];
			}

			public override string ToString()
			{
				return ToString('.');
			}

			public string ToString(char filler)
			{
				// Line-break characters have column -1 or 0 and produce no text.
				if (Column < 1)
					return string.Empty;
				string line = m_source.GetLine(Line);
				string pattern = string.Format("^.{0}{1}{2}", "{", Column, "}");
				// Masks the first Column characters, so 'abcdef' at column 3 with '.' gives
				// '...def'.
				line = Regex.Replace(line, pattern, new string(filler, Column));
				return line;
			}

			public string ToString(char filler, char pointer)
			{
				if (Column < 1)
					return string.Empty;
				string line = m_source.GetLine(Line);
				// Prints the line, then on the next line Column-1 fillers and the pointer. At
				// column 3 with '.' and '^', '..^' appears under 'abcdef'.
				return string.Format("{0}\r\n{1}{2}", line, new string(filler, Column - 1), pointer);
			}
		}

		[DebuggerDisplay("line: {line}, column {column}")]
		private struct Position
		{
			public int line;
			public int column;
		}
	}
}
