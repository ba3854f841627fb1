// Stand-in for the instrument's message line (advisories and errors shown to the user).
using System;

namespace Agilent.SA.InstInterfaces
{
    public interface IMessageService
    {
        void PostAdvisoryMsg(string message);

        /// <summary>Posts an error with its SCPI error number.</summary>
        void PostErrorMsg(Enum code, string message);
    }
}
