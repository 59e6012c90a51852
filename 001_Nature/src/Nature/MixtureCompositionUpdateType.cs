/*
 * Two composition update modes, HP and UV.
 */
namespace Nature
{
    public enum MixtureCompositionUpdateType
    {
        HP,
        UV
    }
}
