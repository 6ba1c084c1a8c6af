/*
 * Contract supplying the current time in UTC.
 */
using System;

namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ITimeProvider
    {
        DateTime UtcNow { get; }
    }
}
