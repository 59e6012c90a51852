/*
 * Defers parsing until first lookup, then for a component name yields, ignoring case, the matching
 * composition objects from what Extensions.AsEnumerable produces for the parsed expression and the
 * entities heap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;


namespace Nature.Toolkit.GMix
{
	public abstract class ExpressionAdapter
	{
		private Lazy<IExpression> m_expression;
		private IEnumerable m_entitiesHeap;

		protected abstract IExpression Parse(string expressionString);

		public ExpressionAdapter(string expressionString, IEnumerable entitiesHeap)
		{
			m_expression = new Lazy<IExpression>(() => Parse(expressionString));
			m_entitiesHeap = entitiesHeap;
		}

		public IEnumerable<CompositionObject> this[string componentName]
		{
			get
			{
				return
					from p in Extensions.AsEnumerable(m_expression.Value, m_entitiesHeap)
					from c in p.CompositionObjects
					where 0 == StringComparer.InvariantCultureIgnoreCase.Compare(c.ComponentName, componentName)
					select c;
			}
		}
	}
}
