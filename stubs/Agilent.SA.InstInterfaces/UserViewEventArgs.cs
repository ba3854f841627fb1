// Stand-in for the instrument's view command: the name of the view it concerns.
using System;

namespace Agilent.SA.InstInterfaces
{
    public class UserViewEventArgs : EventArgs
    {
        public UserViewEventArgs(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
