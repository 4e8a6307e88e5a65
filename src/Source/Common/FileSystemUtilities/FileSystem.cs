using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common.FileSystemUtilities
{
    public static class FileSystem
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetShortPathName(string longPath, StringBuilder shortPath, uint bufferSize);

        /// <summary>
        /// Gets the 8.3 form of a path on Windows; elsewhere, where file
        /// systems keep no 8.3 names, the path unchanged
        /// </summary>
        public static string MakeShortPath(string path)
        {
            if (!OperatingSystem.IsWindows())
            {
                return path;
            }

            uint length = GetShortPathName(path, null, 0);
            if (length == 0)
            {
                return path;
            }

            StringBuilder shortPath = new StringBuilder((int)length);
            GetShortPathName(path, shortPath, length);
            return shortPath.ToString();
        }
    }
}
