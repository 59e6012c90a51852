using Nature.Data.GMixMarkup;

namespace Nature.Toolkit.GMix {
    public interface ILhsComponent : ILhsCompositionBase {
        string ComponentName { get; }
    }


    public interface ILhsSpecies : ILhsCompositionBase {
        string SpeciesId { get; }
    }
}
