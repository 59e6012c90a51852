/*
 * A serializable component of a mixture expression that maps left-hand sides (species, other
 * components, temperature, pressure and similar conditions) to right-hand sides. A right-hand side
 * is either a single optional value or a named enumeration of doubles used as a parameter. Species
 * and component keys are matched by id or name ignoring case, so setting "CH4" after "ch4"
 * replaces the entry instead of adding one. Each condition setter reuses an existing key of its
 * kind before creating a new one. Units start as the owning expression's Units.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Nature.Toolkit.GMix.Generic
{
    [DebuggerDisplay("{ComponentName}")]
    [System.Serializable]
    public abstract class GenericComponent : IComponent
    {
        /// <summary>
        /// Insertion and replacement go through the Set and Remove methods; readers see only LhsSet
        /// and the indexer.
        /// </summary>
        private Dictionary<ILhs, IRhs> m_items = new Dictionary<ILhs, IRhs>();
        private GenericExpression m_expression;
        private UnitsSet m_units;

        protected GenericComponent(GenericExpression expression, string componentName, bool isRoot)
        {
            this.m_expression = expression;

            this.ComponentName = componentName;
            this.DisplayName = componentName;
            this.IsRoot = isRoot;

            this.m_units = expression.Units;
        }



        /// <summary>
        /// These unit properties read and write fields of the current m_units; assigning
        /// ActualUnits replaces it for this component.
        /// </summary>
        public TemperatureUnits TemperatureUnits { get { return m_units.TemperatureUnits; } set { m_units.TemperatureUnits = value; } }
        public PressureUnits PressureUnits { get { return m_units.PressureUnits; } set { m_units.PressureUnits = value; } }
        public Boolean IsMassBased { get { return m_units.IsMassBased; } set { m_units.IsMassBased = value; } }
        public Double? CompositionScale { get { return m_units.CompositionScale; } set { m_units.CompositionScale = value; } }
        public UnitsSet ActualUnits { get { return m_units; } set { m_units = value; } }


        public String ComponentName { get; private set; }
        public String DisplayName { get; private set; }
        public Boolean IsRoot { get; private set; }
        public IEnumerable<ILhs> LhsSet { get { return m_items.Keys; } }
        /// <summary>
        /// Throws KeyNotFoundException for a key not in LhsSet.
        /// </summary>
        public IRhs this[ILhs lhs] { get { return m_items[lhs]; } }
        /// <summary>
        /// Equality is by reference: two components with the same name and contents are not equal.
        /// </summary>
        public Boolean Equals(IComponent other) { return Object.ReferenceEquals(this, other); }




        private ILhsSpecies FindLhsSpecies(string speciesID)
        {
            speciesID = speciesID.ToLower();
            // SingleOrDefault throws if more than one key matches ignoring case; the Set methods
            // reuse the found key, so they never add such a second key.
            return m_items.Keys.OfType<ILhsSpecies>().SingleOrDefault(i => i.SpeciesId.ToLower() == speciesID);
        }
        private ILhsComponent FindLhsComponent(string componentName)
        {
            componentName = componentName.ToLower();
            return m_items.Keys.OfType<ILhsComponent>().SingleOrDefault(i => i.ComponentName.ToLower() == componentName);
        }


        /// <summary>
        /// Removing an id that is not present does nothing.
        /// </summary>
        public void RemoveSpecies(string speciesID)
        {
            var lhs = FindLhsSpecies(speciesID);

            if (lhs != null)
                m_items.Remove(lhs);
        }

        public void RemoveComponent(string componentName)
        {
            var lhs = FindLhsComponent(componentName);

            if (lhs != null)
                m_items.Remove(lhs);
        }

        public void SetSpecies(string speciesId, Double? value)
        {
            // A new key keeps the id as passed, original case included; a found key is reused so
            // the entry is replaced rather than duplicated.
            var lhs = FindLhsSpecies(speciesId) ?? Lhs.Species(speciesId);
            var rhs = Rhs.Value(value);

            m_items[lhs] = rhs;
        }

        public void SetComponent(string componentName, Double? value)
        {
            var lhs = FindLhsComponent(componentName) ?? Lhs.Component(componentName);
            var rhs = Rhs.Value(value);

            m_items[lhs] = rhs;
        }

        /// <summary>
        /// Stores a named data series instead of a single value; the parameter name is what
        /// ExpressionInfo indexes.
        /// </summary>
        public void SetSpecies(string speciesId, string parameterName, IEnumerable<double> data)
        {
            var lhs = FindLhsSpecies(speciesId) ?? Lhs.Species(speciesId);
            var rhs = Rhs.Enumerable(parameterName, data);

            m_items[lhs] = rhs;
        }

        public void SetComponent(string componentName, string parameterName, IEnumerable<double> data)
        {
            var lhs = FindLhsComponent(componentName) ?? Lhs.Component(componentName);
            var rhs = Rhs.Enumerable(parameterName, data);

            m_items[lhs] = rhs;
        }

        public void SetTemperature(double? rhs)
        {
            // Any existing temperature key is overwritten; only when none is found is
            // Lhs.Temperature added.
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsTemperature);
            if (lhs != null)
                m_items[lhs] = Rhs.Value(rhs);
            else
                m_items.Add(Lhs.Temperature, Rhs.Value(rhs));
        }

        public void SetTemperature(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsTemperature);
            if (lhs != null)
                m_items[lhs] = Rhs.Enumerable(parameterName, data);
            else
                m_items.Add(Lhs.Temperature, Rhs.Enumerable(parameterName, data));
        }
        public void SetTemperatureBase(double? rhs)
        {
            // Same outcome as SetTemperature but written with a fallback key and indexer
            // assignment.
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsTemperatureBase) ?? Lhs.TemperatureBase;
            m_items[lhs] = Rhs.Value(rhs);
        }
        public void SetTemperatureBase(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsTemperatureBase) ?? Lhs.TemperatureBase;
            m_items[lhs] = Rhs.Enumerable(parameterName, data);
        }

        public void SetPressure(double? rhs)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsPressure);
            if (lhs != null)
                m_items[lhs] = Rhs.Value(rhs);
            else
                m_items.Add(Lhs.Pressure, Rhs.Value(rhs));
        }

        public void SetPressure(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsPressure);
            if (lhs != null)
                m_items[lhs] = Rhs.Enumerable(parameterName, data);
            else
                m_items.Add(Lhs.Pressure, Rhs.Enumerable(parameterName, data));
        }
        public void SetPressureBase(double? rhs)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsPressureBase) ?? Lhs.PressureBase;
            m_items[lhs] = Rhs.Value(rhs);
        }
        public void SetPressureBase(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsPressureBase) ?? Lhs.PressureBase;
            m_items[lhs] = Rhs.Enumerable(parameterName, data);
        }

        public void SetCompressionRatio(double? rhs)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsCompressionRatio);
            if (lhs != null)
                m_items[lhs] = Rhs.Value(rhs);
            else
                m_items.Add(Lhs.CompressionRatio, Rhs.Value(rhs));
        }
        /// <summary>
        /// The value overload uses the Add pattern, this one the fallback-key pattern.
        /// </summary>
        public void SetCompressionRatio(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsCompressionRatio) ?? Lhs.CompressionRatio;
            m_items[lhs] = Rhs.Enumerable(parameterName, data);
        }

        public void SetMachNumber(double? rhs)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsMachNumber) ?? Lhs.MachNumber;
            m_items[lhs] = Rhs.Value(rhs);
        }
        public void SetMachNumber(string parameterName, IEnumerable<double> data)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsMachNumber) ?? Lhs.MachNumber;
            m_items[lhs] = Rhs.Enumerable(parameterName, data);
        }

        /// <summary>
        /// Passing null removes an existing equivalence-ratio entry; with no entry found, null is
        /// stored as Rhs.Value(null).
        /// </summary>
        public void SetEquivalenceRatio(double? value)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsEquivalenceRatio) ?? Lhs.EquivalenceRatio;

            if (m_items.ContainsKey(lhs) && value == null)
                m_items.Remove(lhs);
            else
                m_items[lhs] = Rhs.Value(value);
        }

        /// <summary>
        /// Takes a non-nullable value, so this overload cannot clear or null the mixture fraction.
        /// </summary>
        public void SetMixtureFraction(double value)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsMixtureFraction) ?? Lhs.MixtureFraction;
            m_items[lhs] = Rhs.Value(value);
        }

        public void SetMixtureFraction(string parameterName, IEnumerable<double> values)
        {
            var lhs = m_items.Keys.FirstOrDefault(i => i is ILhsMixtureFraction) ?? Lhs.MixtureFraction;
            m_items[lhs] = Rhs.Enumerable(parameterName, values);
        }
    }
}
