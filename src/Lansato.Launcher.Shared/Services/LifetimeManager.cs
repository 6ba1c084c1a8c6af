/*
 * Die raises TimeToDie synchronously on the caller's thread; with no subscriber it does nothing.
 */
using System;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    public class LifetimeManager : ILifetimeManager
    {
        public event EventHandler TimeToDie;

        public void Die() => TimeToDie?.Invoke(this, EventArgs.Empty);
    }
}
