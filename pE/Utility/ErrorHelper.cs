using System.Runtime.CompilerServices;

namespace pE.Utility
{
    public static class ErrorHelper
    {
        /// <summary>
        /// The message with where it happened: "message (method, File.cs:line)". Left out, the
        /// method, file and line are the caller's.
        /// </summary>
        public static string GetErrorContext(string message,
            [CallerMemberName] string method = "",
            [CallerFilePath] string file = "",
            [CallerLineNumber] int line = 0)
        {
            return $"{message} ({method}, {file.Split('\\', '/').Last()}:{line})";
        }
    }
}
