/*
 * The first Value access starts the async factory through Task.Factory.StartNew and unwraps the
 * nested task. Every later access returns that same Task<T>.
 */
using System;
using System.Threading.Tasks;

namespace Lansato.Launcher.Installer.Framework
{
    public sealed class AsyncLazy<T> : Lazy<Task<T>>
    {
        public AsyncLazy(Func<Task<T>> taskFactory) :
            base(() => Task.Factory.StartNew(taskFactory).Unwrap())
        { }
    }
}
