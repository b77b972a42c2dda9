// Stand-in for Windows' explorer.exe, found on PATH: it starts the program named by its whole
// command line (its arguments joined with spaces, as Windows hands explorer one line and the path
// may hold spaces) and returns at once. This machine has no elevation levels, so the program runs
// as the same user; the DeElevate flag is what stops a relaunched launcher from relaunching again.
using System;
using System.Diagnostics;

static class Explorer
{
    static void Main(string[] args)
    {
        Process.Start(new ProcessStartInfo(String.Join(" ", args)) { UseShellExecute = false }).Dispose();
    }
}
