using System;
using System.Linq;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    public class CommandLineArgsProvider : ICommandLineArgsProvider
    {
        /// <summary>
        /// The process's arguments without its own path.
        /// </summary>
        public string[] GetCommandLineArgs() => Environment.GetCommandLineArgs().Skip(1).ToArray();
    }
}
