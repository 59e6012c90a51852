/*
 * A serializable container of components that share one starting UnitsSet. Components are created
 * only through CreateComponent, which both builds and attaches them. Clone makes a deep copy by a
 * binary serialization round trip in memory. The parameterless constructor uses mole-based
 * composition, scale 1, atmospheres and kelvin.
 */
using System;
using System.Collections.Generic;



namespace Nature.Toolkit.GMix.Generic
{
    [Serializable]
    public class GenericExpression : IExpression, ICloneable
    {
        private List<IComponent> m_components = new List<IComponent>();

        public GenericExpression()
        {
            this.Units = new UnitsSet { IsMassBased = false, CompositionScale = 1, PressureUnits = PressureUnits.Atmosphere, TemperatureUnits = TemperatureUnits.Kelvin };
        }
        public GenericExpression(UnitsSet unitsSet)
        {
            this.Units = unitsSet;
        }

        public UnitsSet Units { get; private set; }
        public IEnumerable<IComponent> Components { get { return m_components; } }


        [Serializable]
        private class LinkedComponent : GenericComponent
        {
            public LinkedComponent(GenericExpression expression, string componentName, Boolean isRoot)
                : base(expression, componentName, isRoot) { }
        }

        /// <summary>
        /// Every object reachable from this expression must be serializable. Because the whole
        /// graph is copied, cloned components refer to the cloned expression.
        /// </summary>
        public GenericExpression Clone()
        {
            using (var ms = new System.IO.MemoryStream())
            {
                var formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                formatter.Serialize(ms, this);

                ms.Flush();
                // Rewinding is needed because serialization leaves the stream position at its end.
                ms.Seek(0, System.IO.SeekOrigin.Begin);

                return (GenericExpression) formatter.Deserialize(ms);
            }
        }

        /// <summary>
        /// Duplicate names are not checked here; ExpressionInfo later throws when two names match
        /// ignoring case.
        /// </summary>
        public GenericComponent CreateComponent(string componentName, bool isRoot = false)
        {
            var result = new LinkedComponent(this, componentName, isRoot);
            m_components.Add(result);

            return result;
        }


        object ICloneable.Clone() { return Clone(); }
    }
}
