using System;
using System.Linq;
using System.Reflection;

namespace Examples
{
    /// <summary>
    /// Starts the example named on the command line: "Examples.exe NAME [args]" calls Examples.NAME.Run(args).
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            var names = typeof(Program).Assembly.GetTypes()
                .Where(t => t.Namespace == "Examples" && !t.IsNested && t.GetMethod("Run", BindingFlags.Public | BindingFlags.Static) != null)
                .ToDictionary(t => t.Name, StringComparer.OrdinalIgnoreCase);
            if (args.Length == 0 || !names.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: Examples.exe NAME [args]; NAME is one of: " + string.Join(", ", names.Keys.OrderBy(n => n)));
                return 2;
            }
            names[args[0]].GetMethod("Run").Invoke(null, new object[] { args.Skip(1).ToArray() });
            return 0;
        }
    }
}
