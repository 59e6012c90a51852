/*
 * Defines the left-hand-side keys used to address parts of a component. The static Lhs class
 * offers preset factories. LhsComponent and LhsSpecies carry a name or species id. The remaining
 * classes are empty markers whose only content is the interface they implement, which consumers
 * test with OfType or is. Every class is Serializable and shows a label in the debugger.
 */
using Nature.Toolkit.GMix;
using System;
using System.Diagnostics;

namespace Nature.Toolkit.GMix.Generic
{
    /// <summary>
    /// Each preset property builds a new instance on every get, so two reads of the same preset are
    /// never the same reference.
    /// </summary>
    public static class Lhs
    {
        #region Presets

        public static LhsSpecies Species(string speciesId)
        { return new LhsSpecies(speciesId); }

        public static LhsComponent Component(string name)
        { return new LhsComponent(name); }

        public static LhsTemperature Temperature
        { get { return new LhsTemperature(); } }
        public static LhsTemperatureBase TemperatureBase
        { get { return new LhsTemperatureBase(); } }
        public static LhsPressure Pressure
        { get { return new LhsPressure(); } }
        public static LhsPressureBase PressureBase
        { get { return new LhsPressureBase(); } }

        public static LhsCompressionRatio CompressionRatio
        { get { return new LhsCompressionRatio(); } }

        public static LhsMachNumber MachNumber
        { get { return new LhsMachNumber(); } }

        public static LhsEquivalenceRatio EquivalenceRatio
        { get { return new LhsEquivalenceRatio(); } }

        public static LhsMixtureFraction MixtureFraction
        { get { return new LhsMixtureFraction(); } }

        #endregion
    }

    [Serializable]
    [DebuggerDisplay("{ComponentName}")]
    public class LhsComponent : ILhsComponent
    {
        public LhsComponent(string name)
        {
            ComponentName = name;
        }

        /// <summary>
        /// Lets a plain string stand where an LhsComponent is expected; for example, "Air" becomes
        /// new LhsComponent("Air").
        /// </summary>
        public static implicit operator LhsComponent(string name)
        {
            return new LhsComponent(name);
        }

        /// <summary>
        /// The private setter fixes the name at construction. The constructor does not reject null.
        /// </summary>
        public string ComponentName { get; private set; }
    }

    [Serializable]
    [DebuggerDisplay("{SpeciesId}")]
    public class LhsSpecies : ILhsSpecies
    {
        public LhsSpecies(string speciesId)
        {
            SpeciesId = speciesId;
        }

        /// <summary>
        /// Same conversion as LhsComponent: a string becomes a new LhsSpecies holding it as
        /// SpeciesId.
        /// </summary>
        public static implicit operator LhsSpecies(string speciesId)
        {
            return new LhsSpecies(speciesId);
        }

        public string SpeciesId { get; private set; }
    }

    /// <summary>
    /// This marker and the ones below have no members, so their interface type alone identifies
    /// what they address.
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Equivalence Ratio")]
    public class LhsEquivalenceRatio : ILhsEquivalenceRatio
    { }

    [Serializable]
    [DebuggerDisplay("Mixture Fraction")]
    public class LhsMixtureFraction : ILhsMixtureFraction
    { }

    [Serializable]
    [DebuggerDisplay("Pressure")]
    public class LhsPressure : ILhsPressure
    { }

    [Serializable]
    [DebuggerDisplay("Base Pressure")]
    public class LhsPressureBase : ILhsPressureBase
    { }

    [Serializable]
    [DebuggerDisplay("Temperature")]
    public class LhsTemperature : ILhsTemperature
    { }

    [Serializable]
    [DebuggerDisplay("Base Temperature")]
    public class LhsTemperatureBase : ILhsTemperatureBase
    { }

    [Serializable]
    [DebuggerDisplay("Compression Ratio")]
    public class LhsCompressionRatio : ILhsCompressionRatio
    { }

    [Serializable]
    [DebuggerDisplay("Mach Number (U / C)")]
    public class LhsMachNumber : ILhsMachNumber
    { }
}
