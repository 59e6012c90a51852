/*
 * Parses a text fragment holding one 'id / value /' pair into ReagentID and Coefficient, which
 * GetEfficiency later looks up by species ID. Every constructor leads to Initialize. Initialize
 * matches the whole fragment against StructureRegex and reports format errors to the listener
 * instead of throwing. The internal constructors reuse the caller's progress argument, so nested
 * parsing pushes onto the same stack and reports to the same listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Globalization;
using System.Diagnostics;

using Nature.Text;

namespace Nature.Data.CkMarkup
{ 
	public class CkEnhanced : CkTextFragment
	{
		private void Initialize (TextProgressArg arg)
		{
			var listener = arg.Listener; 

			// The name stays on the shared stack while this fragment is parsed. The finally block
			// pops it on every exit, including the early return on a bad format.
			arg.Stack.Push ("CkEnhanced");          

			try {
				TextTrace.Switch.ShouldTrace (TraceEventType.Verbose);
	
				// StructureRegex is anchored at both ends, so the whole fragment must be one pair.
				// For example, ' h2o / 6.0 / ' gives id 'h2o' and value '6.0'.
				Match m = StructureRegex.Match (this);
				
				if (m.Success == false) {
					listener.Submit (TextInfoType.Error, "Invalid format", this);
					var c = arg.Source [this.Index];
					TextTrace.Switch.ShouldTrace (TraceEventType.Error);
					return;
				}

				for (int i = 0; i < m.Groups["id"].Captures.Count; i++) {
					var c = m.Groups["id"].Captures [i];

					if (i > 0) {
						listener.Submit (TextInfoType.Error, "Duplicate entry", Source, c);
					}

					// The ID passes through arg.MapString before it is stored, and a later capture
					// overwrites an earlier one.
					this.ReagentID = arg.MapString (c.Value);
				}

				for (int i = 0; i < m.Groups["value"].Captures.Count; i++) {
					var c = m.Groups ["value"].Captures [i];

					if (i > 0) {
						listener.Submit (TextInfoType.Error, "Duplicate entry", Source, m);
					}
	
					double n = 0.0;
	
					// Invariant culture keeps '.' as the decimal separator whatever the machine
					// locale. If parsing fails, the error is reported and Coefficient keeps its
					// earlier value, which is 0 for a new instance.
					if (Double.TryParse (c.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out n))
						Coefficient = n;
					else
						listener.Submit(TextInfoType.Error, "Expected real number", Source, m.Groups["value"]);
				}
			} catch (Exception e) {
				throw e;
			} finally {
				arg.Stack.Pop ();
				TextTrace.Switch.ShouldTrace (TraceEventType.Verbose);
			}
		}

		public static CkEnhanced Parse(string text)
		{
			var ser = new TextSerializer();

			return ser.Deserialize<CkEnhanced>(text );
		}

		/// <summary>
		/// This public constructor creates a fresh progress argument, so parsing starts with its
		/// own stack and the given listener.
		/// </summary>
		public CkEnhanced(CkTextSource source, ITextInfoEventListener listener)
			: base(source) {
			Initialize(new CkTextFragment.TextProgressArg(source, listener));
		}

		internal CkEnhanced (TextProgressArg arg, Capture capture)
			: base(arg.Source, capture) {
			Initialize(arg);
		}

		internal CkEnhanced(TextProgressArg arg, int index, int length) : base(arg.Source, index, length) {
			Initialize(arg);
		}

		public string ReagentID { get; private set; }  

		public double Coefficient { get; private set; }

		/// <summary>
		/// Accepts any text, line breaks included, because (?s) lets '.' match them.
		/// </summary>
		public static readonly Regex ScopeRegex = new Regex (
			                                          @"^(?:(?s).*)$",
			                                          RegexOptions.Compiled);

		public static readonly Regex StructureRegex  = new Regex (
			                                               @"^" + 
			                                               @"(?:" + 
			                                               @"\s*" +
			                                               @"(?>" +
			                                               @"(?<id>[^\s/]+)" +
			                                               @"\s*" +
			                                               @"[/]" +
			                                               @"\s*" +
			                                               @"(?<value>[^\s/]+)" +
			                                               @"\s*" +
			                                               @"[/]" +
			                                               @")" +
			                                               @"\s*" +
			                                               @")" +
			                                               @"$",
			                                               RegexOptions.Compiled);
	}
}
