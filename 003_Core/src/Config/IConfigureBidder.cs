using Prism.Ioc;

namespace Core.Config
{
    /// <summary>
    /// Registers a platform module's client and services in the program's container.
    /// </summary>
    public interface IConfigureBidder
    {
        void Configure(IContainerRegistry containerRegistry);
    }
}
