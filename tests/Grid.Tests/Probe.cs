using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Xunit.Abstractions;

namespace Grid.Tests
{
    public class Probe
    {
        [DllImport("libwin32.so")] static extern int Pump();
        ITestOutputHelper o;
        public Probe(ITestOutputHelper o) { this.o = o; }

        static void Wait(Func<bool> ok) { var sw = Stopwatch.StartNew(); while (!ok() && sw.ElapsedMilliseconds < 3000) { Application.DoEvents(); Thread.Sleep(20); } }

        [Fact]
        public void P1()
        {
            var f = new Form { KeyPreview = true, Text = "probe" };
            var log = new List<string>();
            f.KeyDown += (s, e) => log.Add("d" + e.KeyCode);
            f.KeyUp += (s, e) => log.Add("u" + e.KeyCode);
            f.Show();
            Application.DoEvents();
            o.WriteLine("handle " + f.Handle + " fg before " + Tool.GetForegroundWindow());
            Tool.SetForegroundWindow(f.Handle);
            Wait(() => false == true);
            o.WriteLine("fg after " + Tool.GetForegroundWindow() + " path " + Tool.GetPathFromHandle(Tool.GetForegroundWindow()) + " main " + Process.GetCurrentProcess().MainModule.FileName);
            Tool.KeyEvent("A,B");
            Wait(() => log.Count >= 4);
            o.WriteLine(string.Join(" ", log));
            o.WriteLine("cwd " + Environment.CurrentDirectory + " exe " + Application.ExecutablePath);
            var t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) => { foreach (Form x in new List<Form>(Application.OpenForms.Cast<Form>())) o.WriteLine("open " + x.Text + " " + x.GetType()); foreach (Form x in Application.OpenForms.Cast<Form>().ToList()) if (x.Text == "提示") x.Close(); };
            t.Start();
            MessageBox.Show("hello", "提示");
            t.Stop();
            o.WriteLine("mb closed");
            Directory.CreateDirectory("/tmp/probe/bin");
            File.WriteAllText("/tmp/probe/bin/gridmark", "#!/bin/sh\ntouch \"$0.ran\"\n");
            Process.Start("chmod", "+x /tmp/probe/bin/gridmark").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", "/tmp/probe/bin:" + Environment.GetEnvironmentVariable("PATH"));
            Process.Start("gridmark");
            Wait(() => File.Exists("/tmp/probe/bin/gridmark.ran"));
            o.WriteLine("ran " + File.Exists("/tmp/probe/bin/gridmark.ran"));
            int n = 0;
            Hook.OnKeyDown += (s, e) => { n++; o.WriteLine("hook " + e.KeyCode); };
            Hook.InstallKeyboardHook();
            Pump();
            Process.Start("xdotool", "key x").WaitForExit();
            Wait(() => { Pump(); return n > 0; });
            o.WriteLine("n " + n); Assert.True(false);
        }
    }
}
