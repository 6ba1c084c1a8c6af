// Stand-in for the installed launcher (its runner): writes the arguments it was started with, one per
// line, to args.txt beside itself, and exits.
using System;
using System.IO;

namespace Runner
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            File.WriteAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "args.txt"), args);
        }
    }
}
