// Stand-in for the instrument's virtual view manager: remote commands that create, rename, delete and
// select the views (result sets) of the current measurement.
using System;

namespace Agilent.SA.InstInterfaces
{
    public interface IVirtualViewManager
    {
        /// <summary>A user view of that name is to be made from the selected view.</summary>
        event EventHandler<UserViewEventArgs> UserViewCreate;

        /// <summary>The selected user view is to take that name.</summary>
        event EventHandler<UserViewEventArgs> UserViewRename;

        /// <summary>The selected user view is to be deleted.</summary>
        event EventHandler UserViewDelete;

        /// <summary>The view of that name is to be selected.</summary>
        event EventHandler<UserViewEventArgs> ViewSelect;
    }
}
