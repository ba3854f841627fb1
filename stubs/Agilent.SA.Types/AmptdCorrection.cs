// Stand-in for the instrument's amplitude correction slots.
namespace Agilent.SA.Types
{
    public enum AmptdCorrection
    {
        Correction0,
        Correction1,
        Correction2,
        Correction3,
        Correction4,
        Correction5,
        Correction6,
        Correction7
    }
}
