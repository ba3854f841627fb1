/*
 * A UI instigator that can also report whether it contains a given instigator object.
 */
using Agilent.SA.InstInterfaces;

namespace Xsa.Presentation
{
    public interface IMultiUiInstigators : IUiInstigator
    {
        bool Contains(object instigator);
    }
}
