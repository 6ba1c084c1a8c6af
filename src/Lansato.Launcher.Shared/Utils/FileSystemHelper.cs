using System;
using System.IO;

namespace Lansato.Launcher.Shared.Utils
{
    public static class FileSystemHelper
    {
        public static string GetProgramFilesX86Folder() => Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);

        public static void DeleteDirectoryIfExists(string path, bool recursive)
        {
            if (Directory.Exists(path))
                Directory.Delete(path, recursive);
        }

        /// <summary>
        /// Free bytes on the drive of the path; 0 when the path has no usable drive.
        /// </summary>
        public static long GetFreeSpace(string path)
        {
            try
            {
                return new DriveInfo(Path.GetPathRoot(path)).AvailableFreeSpace;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Non-blank, rooted and free of invalid characters; with checkRootExists its root must exist too.
        /// </summary>
        public static bool IsValidPath(string path, bool checkRootExists)
        {
            if (string.IsNullOrWhiteSpace(path) || path.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Path.IsPathRooted(path))
                return false;
            return !checkRootExists || Directory.Exists(Path.GetPathRoot(path));
        }

        public static string GetDefaultGameInstallPath(string gameName) => Path.Combine(GetProgramFilesX86Folder(), "Games", gameName);

        /// <summary>
        /// The path itself or its nearest existing ancestor; null when none exists or the path is not valid.
        /// </summary>
        public static string FindExistingDirectoryInPath(string path)
        {
            if (!IsValidPath(path, false))
                return null;
            while (path != null && !Directory.Exists(path))
                path = Path.GetDirectoryName(path);
            return path;
        }
    }
}
