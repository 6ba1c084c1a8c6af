namespace Lansato.Launcher.Shared.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Doubles each quote, so the text can stand inside a quoted part of a cmd.exe command line.
        /// </summary>
        public static string EscapeCmdInQuotesPart(this string text) => text.Replace("\"", "\"\"");
    }
}
