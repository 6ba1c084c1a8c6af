using System.IO;
using Lansato.Launcher.Shared.Services.Interfaces;

namespace Lansato.Launcher.Shared.Services
{
    /// <summary>
    /// The layout of one installation under BaseDirectory: the binaries folder with the launcher in it,
    /// a temp update folder, and the runner at the root.
    /// </summary>
    public class LauncherStructureProvider : ILauncherStructureProvider
    {
        private const string RunnerFileName = "Runner.exe";

        public string BaseDirectory { get; set; }

        public string GetBinaryFolderPath() => Path.Combine(BaseDirectory, "bin");

        public string GetLauncherExeFilePath() => Path.Combine(GetBinaryFolderPath(), "Launcher.exe");

        public string GetLauncherTempUpdateFolderPath() => Path.Combine(BaseDirectory, "update");

        public string GetRunnerExeFilePath() => Path.Combine(BaseDirectory, RunnerFileName);

        public string GetRunnerFromUpdateExeFileName() => RunnerFileName;
    }
}
