/*
 * Lets a Regex be matched against a text fragment, packs diagnostic messages into event args for a
 * listener, and shortens TraceSource calls at the verbose and error levels.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Nature.Text
{
	public static class Extensions
	{
		public static Match Match(this Regex regex, TextFragment fragment)
		{
			return fragment.Match(regex);
		}

		public static bool IsMatch(this Regex regex, TextFragment fragment)
		{
			return fragment.Match(regex).Success;
		}

		public static void Submit(this ITextInfoEventListener listener, TextInfoType infoType, string message, TextFragment fragment)
		{
			listener.Submit(new TextInfoEventArgs(infoType, message, fragment));
		}

		/// <summary>
		/// A regex capture becomes a fragment of its source through the private CaptureFragment,
		/// then goes through the fragment overload above.
		/// </summary>
		public static void Submit(this ITextInfoEventListener listener, TextInfoType infoType, string message, TextSource source, Capture capture)
		{
			listener.Submit(infoType, message, new CaptureFragment(source, capture));
		}

		/// <summary>
		/// These trace helpers pass event id 0 in every call.
		/// </summary>
		public static void Verbose(this TraceSource trace)
		{
			trace.TraceEvent(TraceEventType.Verbose, 0);
		}

		public static void Verbose(this TraceSource trace, object data)
		{
			trace.TraceData(TraceEventType.Verbose, 0, data);
		}

		public static void Error(this TraceSource trace, object data)
		{
			trace.TraceData(TraceEventType.Error, 0, data);
		}

		private sealed class CaptureFragment : TextFragment
		{
			internal CaptureFragment(TextSource source, Capture capture) : base(source, capture) { }
		}
	}
}
