/*
 * Left-hand keys for mixture items. Most are empty marker types told apart only by type, one for
 * each KnownItemType quantity by name; ILhsComponent and ILhsSpecies, both under
 * ILhsCompositionBase, each carry the name of what they refer to.
 */
using Nature.Data.GMixMarkup;

namespace Nature.Toolkit.GMix {
    public interface ILhs { }
    public interface ILhsCompositionBase : ILhs { }
    public interface ILhsTemperature : ILhs { }
    public interface ILhsTemperatureBase : ILhs { }
    public interface ILhsPressure : ILhs { }
    public interface ILhsPressureBase : ILhs { }
    public interface ILhsCompressionRatio : ILhs { }
    public interface ILhsMachNumber : ILhs { }
    public interface ILhsEquivalenceRatio : ILhs { }
    public interface ILhsMixtureFraction : ILhs { }

    public interface ILhsComponent : ILhsCompositionBase {
        string ComponentName { get; }
    }


    public interface ILhsSpecies : ILhsCompositionBase {
        string SpeciesId { get; }
    }
}
