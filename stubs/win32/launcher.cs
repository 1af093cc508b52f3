// Stands in for the Windows shell starting Grid: runs Grid.exe in an AppDomain based in Grid's own
// folder and, on the same thread, pumps libwin32's low-level hooks with a WinForms timer (Windows
// calls such hooks on the installing thread; under Mono only managed code can reach it).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

public class Launcher : MarshalByRefObject
{
    [DllImport("libwin32.so")]
    static extern int Pump();

    static Timer timer; // one per AppDomain; the one in Grid's domain ticks in Grid's message loop

    // Called in Grid's domain: the timer must belong to the message loop that Grid runs there.
    public void StartPump()
    {
        Pump(); // loads the library (found next to this file) before Grid's first call into it
        timer = new Timer();
        timer.Interval = 10;
        timer.Tick += delegate { Pump(); };
        timer.Start();
    }

    [STAThread]
    static int Main(string[] args)
    {
        string self = typeof(Launcher).Assembly.Location;
        string exe = Environment.GetEnvironmentVariable("GRID_EXE");
        if (string.IsNullOrEmpty(exe))
            exe = Path.Combine(Path.GetDirectoryName(self), "../../src/bin/Debug/net48/Grid.exe");
        exe = Path.GetFullPath(exe);
        if (!File.Exists(exe))
        {
            Console.Error.WriteLine("launcher: no Grid.exe at " + exe + " (build src/ or set GRID_EXE)");
            return 1;
        }
        // A copy started by Grid's restart (no arguments, maybe another folder) finds the same Grid.
        Environment.SetEnvironmentVariable("GRID_EXE", exe);

        AppDomainSetup setup = new AppDomainSetup();
        setup.ApplicationBase = Path.GetDirectoryName(exe) + Path.DirectorySeparatorChar;
        setup.ConfigurationFile = exe + ".config";
        AppDomain domain = AppDomain.CreateDomain("Grid", null, setup);
        Launcher inGrid = (Launcher)domain.CreateInstanceFromAndUnwrap(self, typeof(Launcher).FullName);
        inGrid.StartPump();
        return domain.ExecuteAssembly(exe, args);
    }
}
