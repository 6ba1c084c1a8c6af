/*
 * Contract for the launcher's file layout: a settable base directory and the paths of its
 * executables and folders.
 */
namespace Lansato.Launcher.Shared.Services.Interfaces
{
    public interface ILauncherStructureProvider
    {
        string BaseDirectory { get; set; }
        string GetBinaryFolderPath();
        string GetLauncherExeFilePath();
        string GetLauncherTempUpdateFolderPath();
        string GetRunnerExeFilePath();
        string GetRunnerFromUpdateExeFileName();
    }
}
