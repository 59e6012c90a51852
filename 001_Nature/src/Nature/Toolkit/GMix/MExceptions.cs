/*
 * Exceptions for mix configuration: two carry no data, one keeps the component cycle found in a
 * reference chain, and one keeps an out-of-range value with its context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Nature.Toolkit.GMix
{
	#region Mix Configuration-related exceptions
	public class MixBadConditionedCompositionException : Exception
	{
		public MixBadConditionedCompositionException()
		{
		}
	}
	
	public class MixCompositionScaleViolationException : Exception
	{
		public MixCompositionScaleViolationException()
		{
		}
	}
	
	public class MixCycleReferenceException : Exception
	{
		List<ComponentInfo> m_cycle;

		internal MixCycleReferenceException(Stack<ComponentInfo> stack)
		{
			m_cycle = new List<ComponentInfo>(stack.Reverse());
			// A stack pushed A, B, C, B reverses to A, B, C, B; the last item B first appears at
			// index 1, so GetRange keeps indices 1 to 3 (B, C, B) and drops the path that led into
			// the cycle.
			var first = m_cycle.First(i => i == m_cycle.Last());
			var last = m_cycle.Last();
			m_cycle = m_cycle.GetRange(m_cycle.IndexOf(first), m_cycle.LastIndexOf(last) - m_cycle.IndexOf(first) + 1);
		}

		internal ComponentInfo[] CycledSequence
		{
			get { return m_cycle.ToArray(); }
		}

		/// <summary>
		/// Skip(1) places the delimiter only between names, so B, C, B with " -&gt; " gives B -&gt;
		/// C -&gt; B.
		/// </summary>
		public string Display(string delimiter)
		{
			var sb = new StringBuilder(m_cycle.First().DisplayName);

			foreach (var i in m_cycle.Skip(1))
			{
				sb.AppendFormat("{0}{1}", delimiter, i.DisplayName);
			}

			return sb.ToString();
		}
	}

	public class MixImplicitFractionValueOutOfRangeException : Exception
	{
		public MixImplicitFractionValueOutOfRangeException(
			IComponent component, ILhs lhs, MixProjection context, double value)
		{
			Component = component;
			Lhs = lhs;
			Context = context;
			Value = value;
		}

		public IComponent Component
		{
			get;
			private set;
		}

		public ILhs Lhs
		{
			get;
			private set;
		}

		public MixProjection Context
		{
			get;
			private set;
		}

		public double Value
		{
			get;
			private set;
		}
	}
	#endregion
}
