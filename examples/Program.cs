using System;
using System.Collections.Generic;
using System.Linq;

namespace Examples
{
    public static class Program
    {
        private static readonly Dictionary<string, Func<string[], int>> examples = new Dictionary<string, Func<string[], int>>
        {
            { "ascii", AsciiExample.Run },
            { "login", LoginExample.Run },
            { "odbc-point", OdbcPointExample.Run },
            { "cui", CuiExample.Run },
            { "ribbon", RibbonExample.Run },
        };

        [STAThread]
        public static int Main(string[] args)
        {
            Func<string[], int> example;
            if (args.Length == 0 || !examples.TryGetValue(args[0], out example))
            {
                Console.Error.WriteLine("usage: Examples.exe <" + string.Join("|", examples.Keys) + "> [args]");
                return 2;
            }
            return example(args.Skip(1).ToArray());
        }
    }
}
