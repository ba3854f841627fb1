/*
 * Holds one IParameter with stop-update, enable and undo flags, attach and detach calls with an
 * IsAttached query, and cloning onto another IParamOwner.
 */
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;

namespace Xsa.Presentation
{
    public interface IParamProvider : IRefCountDiag
    {
        IParameter Parameter { get; }

        bool StopUpdate { get; set; }

        bool UseParamEnabled { get; set; }

        bool Undoable { get; set; }


        bool IsAttached { get; }

        void AttachParam();
        void DetachParam();

        IParamProvider Clone(IParamOwner owner);

    }
}
