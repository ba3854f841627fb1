// Stand-in for the application's message texts (English).
namespace Agilent.SA.Application
{
    public static class MessageResource
    {
        public static string MsgUserViewNameCannotbeEmpty { get { return "User view name cannot be empty"; } }
    }
}
