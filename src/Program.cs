/*
 * Keeps one running instance. The first process builds the main form, adds a message filter and
 * runs a message loop. A later launch posts a thread message to the running copies and exits, and
 * MsgFilter catches that message to open the custom form.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace Grid
{
    internal static class Program
    {
        public static FormMain MainForm;
        public static FormCircle CircleForm = new FormCircle();
        public static FormSquare SquareForm = new FormSquare();

        /// <summary>
        /// FirstInstance is true only in the first process to create the named mutex. The static
        /// field keeps the mutex alive for the whole process.
        /// </summary>
        public static Mutex mutex = new Mutex(true, FormMain.Token, out FormMain.FirstInstance);

        [STAThread]
        private static void Main(string[] args)
        {
            // The -s switch only sets FormMain.StartState, before any form is built.
            if (args.Contains("-s")) FormMain.StartState = true;
            if (FormMain.FirstInstance)
            {
                MainForm = new FormMain();
                Application.AddMessageFilter(new MsgFilter());
                Application.EnableVisualStyles();
                FormCustom.SquareUser.Reload();
                // Run without a form keeps the loop going until the application exits, and the
                // using block then disposes the main form.
                using (Program.MainForm) Application.Run();
            }
            else
            {
                // Stripping .exe matches the names GetProcessesByName returns; the message goes to
                // the first listed thread of each matching process.
                foreach (Process process in Process.GetProcessesByName(Path.GetFileName(Application.ExecutablePath).Replace(".exe", "")))
                {
                    API.PostThreadMessage(process.Threads[0].Id, 33008u, IntPtr.Zero, IntPtr.Zero);
                }
                Application.Exit();
            }
        }
    }
    class MsgFilter : IMessageFilter
    {
        public bool PreFilterMessage(ref Message m)
        {
            // Returning true consumes the message so it is not dispatched further.
            if (m.Msg == 33008)
            {
                FormMain.ShowCustom("", "mouse+.exe");
                return true;
            }
            return false;
        }
    }
}
