// Stand-in for the host CAD program: it does the host's part for one job per verb
// (creates the class the host creates, hands in what the host hands in, calls the entry point)
// and prints the result. Each verb is a public static int method of the partial class Verbs,
// named as the verb with '-' written as '_': `mono HostStandIn.exe see-project` runs Verbs.see_project.
using System;
using System.Linq;
using System.Reflection;

namespace HostStandIn
{
    public static partial class Verbs
    {
    }

    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            MethodInfo[] verbs = typeof(Verbs).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .Where(m => m.ReturnType == typeof(int)).OrderBy(m => m.Name).ToArray();
            MethodInfo verb = args.Length == 0 ? null
                : verbs.FirstOrDefault(m => m.Name == args[0].Replace('-', '_'));
            if (verb == null)
            {
                Console.Error.WriteLine("usage: HostStandIn <verb> [args]\nverbs: "
                    + string.Join(", ", verbs.Select(m => m.Name.Replace('_', '-'))));
                return 2;
            }
            try
            {
                return (int)verb.Invoke(null, new object[] { args.Skip(1).ToArray() });
            }
            catch (TargetInvocationException ex)
            {
                Console.Error.WriteLine(ex.InnerException);
                return 1;
            }
        }
    }
}
