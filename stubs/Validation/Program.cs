// Stand-in for Validation.exe, the licence validation program that checks the licence against the
// vendor's validation server. That server can't be had, so this stand-in always refuses: whatever
// its arguments, it answers "isValid:False" and "*Invalid*". It makes no key and has no setting,
// switch or file that passes the check.
using System;

namespace Validation
{
    static class Program
    {
        static int Main(string[] args)
        {
            Console.Error.WriteLine("Validation stand-in called with: " + string.Join(" ", args));
            Console.WriteLine("isValid:False");
            Console.WriteLine("*Invalid*");
            return 0;
        }
    }
}
