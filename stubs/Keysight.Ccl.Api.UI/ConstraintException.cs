// Stand-in for the instrument's refusal of a value that breaks a parameter's constraints.
using System;

namespace Keysight.Ccl.Api.UI
{
    public class ConstraintException : Exception
    {
        public ConstraintException(string message)
            : base(message)
        {
        }
    }
}
