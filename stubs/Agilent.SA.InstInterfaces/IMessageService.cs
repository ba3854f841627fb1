// Stand-in for the instrument's message line (advisories and errors shown to the user).
namespace Agilent.SA.InstInterfaces
{
    public interface IMessageService
    {
        void PostAdvisoryMsg(string message);
    }
}
