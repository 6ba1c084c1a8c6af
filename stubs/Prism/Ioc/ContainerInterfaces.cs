// Stand-in for Prism's container abstraction (Prism.Ioc): only the members that this program calls.
namespace Prism.Ioc
{
    public interface IContainerRegistry
    {
        IContainerRegistry Register<TFrom, TTo>() where TTo : TFrom;
        IContainerRegistry Register<T>();
        IContainerRegistry RegisterSingleton<TFrom, TTo>() where TTo : TFrom;
        IContainerRegistry RegisterSingleton<T>();
        IContainerRegistry RegisterInstance<T>(T instance);
    }

    public interface IContainerProvider
    {
        T Resolve<T>();
        object Resolve(System.Type type);
    }

    public interface IContainerExtension : IContainerRegistry, IContainerProvider
    {
    }
}
