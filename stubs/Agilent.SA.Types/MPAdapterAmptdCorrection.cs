// Stand-in for the instrument's multiport-adapter correction slots.
namespace Agilent.SA.Types
{
    public enum MPAdapterAmptdCorrection
    {
        Correction0,
        Correction1,
        Correction2,
        Correction3,
        Correction4,
        Correction5,
        Correction6,
        Correction7,
        Correction8,
        Correction9,
        Correction10,
        Correction11,
        Correction12,
        Correction13,
        Correction14,
        Correction15
    }
}
