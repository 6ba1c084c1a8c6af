/*
 * Contract pairing a Die call with a TimeToDie event that subscribers handle.
 */
using System;

namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ILifetimeManager
    {
        event EventHandler TimeToDie;
        void Die();
    }
}
