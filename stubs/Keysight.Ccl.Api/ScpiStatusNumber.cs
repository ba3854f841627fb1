// Stand-in for the instrument's SCPI error numbers posted with a message.
namespace Keysight.Ccl.Api
{
    public enum ScpiStatusNumber
    {
        ExtendedStatus_DataTypeError = -104,
        SyntaxErrorNotAllowed = -221,
        MassStorageError = -250
    }
}
