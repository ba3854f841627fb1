// Stand-in for the framework's UI service provider (services of a view, such as its dispatcher), by type.
using System;

namespace Keysight.XFramework.Common
{
    public interface IUiServiceProvider : IServiceProvider
    {
    }
}
