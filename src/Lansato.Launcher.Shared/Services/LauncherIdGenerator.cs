/*
 * Produces a new launcher id as a random GUID in its default hyphenated form.
 */
using System;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    public class LauncherIdGenerator : ILauncherIdGenerator
    {
        public string GenegateNewId() => Guid.NewGuid().ToString();
    }
}
