/*
 * Applies a change to an IdealGasMixture; the effect is visible only through the mixture passed
 * in.
 */
namespace Nature
{
    public interface IIdealGasMixtureTransform
    {
        void Transform(IdealGasMixture mixture);
    }
}
