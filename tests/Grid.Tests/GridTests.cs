using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Grid.Tests
{
    /// <summary>
    /// Grid's jobs and the rules they rest on, run against the Windows stand-in on Xvfb. The tests
    /// share Grid's statics, so each one gets a fresh settings file and a folder of its own on
    /// PATH, and Dispose puts back what the program's own code sets along the way.
    /// </summary>
    public class GridTests : IDisposable
    {
        [DllImport("libwin32.so")]
        private static extern int Pump();

        private const string Global = FormMain.Section;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "grid-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Field initializers run before the constructor body, so this is the PATH from before dir
        /// is prepended, and Dispose restores it.
        /// </summary>
        private readonly string path = Environment.GetEnvironmentVariable("PATH");
        private readonly string profile = FormMain.PathProfile;
        private readonly List<string> keys = new List<string>();

        public GridTests()
        {
            Directory.CreateDirectory(dir);
            // ":" is the Unix separator. dir comes first so the test scripts win over any program
            // of the same name.
            Environment.SetEnvironmentVariable("PATH", dir + ":" + path);
            // PathProfile is static and shared, so each test points it at a file in its own
            // folder.
            FormMain.PathProfile = Path.Combine(dir, "Mouse+.ini");
            FormMain.StartState = true;
        }

        public void Dispose()
        {
            // Statics the program or a test changes are reset here, so no test sees another's
            // toggles, exclusions or main form.
            FormCustom.StateImage = FormCustom.StateRight = FormCustom.StateMiddle = false;
            FormMain.Exclude = "";
            Hook.ProcessName = "";
            Program.MainForm = null;
            FormMain.StartState = false;
            FormMain.PathProfile = profile;
            Environment.SetEnvironmentVariable("PATH", path);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Writes the settings file as LoadProfile would, UTF-16.
        /// </summary>
        private static void Ini(params string[] lines)
        {
            // Encoding.Unicode writes the FF FE byte order mark before the UTF-16 LE text. Lines
            // end in CRLF.
            File.WriteAllText(FormMain.PathProfile, string.Join("\r\n", lines) + "\r\n", Encoding.Unicode);
        }

        private static void Wait(Func<bool> done, int ms = 3000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // A timeout returns silently and the caller's assert reports it. Wait(() => false, ms)
            // is a plain delay that keeps pumping.
            while (!done() && watch.ElapsedMilliseconds < ms)
            {
                // Pumping is needed because timers, boxes and input for these forms are handled on
                // this thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// A program on PATH that leaves name.ran in the test's folder; returns that file.
        /// </summary>
        private string Script(string name)
        {
            // $0 is the script's own path, so the marker lands in dir beside it.
            File.WriteAllText(Path.Combine(dir, name), "#!/bin/sh\ntouch \"$0.ran\"\n");
            // Without the execute bit a PATH lookup cannot start the script.
            Process.Start("chmod", "+x " + Path.Combine(dir, name)).WaitForExit();
            return Path.Combine(dir, name + ".ran");
        }

        private static void Xdotool(string arguments)
        {
            Process.Start("xdotool", arguments).WaitForExit();
        }

        /// <summary>
        /// A window of this process holding the X focus, so it is the foreground window; its key
        /// events go to keys.
        /// </summary>
        private Form Focused()
        {
            Form form = new Form { KeyPreview = true, Text = "Grid.Tests" };
            form.KeyDown += (s, e) => keys.Add("+" + e.KeyCode);
            form.KeyUp += (s, e) => keys.Add("-" + e.KeyCode);
            form.Show();
            // Retried because the focus request can fail until the window is mapped.
            Wait(() => Tool.SetForegroundWindow(form.Handle));
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// The ring form as Program builds it (started with -s); its mouse hook is not needed here.
        /// </summary>
        private static FormMain MainForm()
        {
            FormMain main = new FormMain();
            // The hook is removed so the test's real pointer activity does not drive the program.
            Hook.UnInstallMouseHook();
            return main;
        }

        /// <summary>
        /// The settings window, shown once so that its Load wires the labels.
        /// </summary>
        private static FormCustom Editor()
        {
            FormCustom editor = new FormCustom();
            editor.Show();
            Application.DoEvents();
            return editor;
        }

        private static Control Find(Form form, string name)
        {
            // The search covers nested controls. A missing name throws because the result is
            // empty.
            return form.Controls.Find(name, true)[0];
        }

        private static void Click(Form form, string name)
        {
            Click(Find(form, name));
        }

        private static void Click(Control control)
        {
            // OnClick is protected, so it is reached by reflection. It raises Click without moving
            // the pointer.
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
        }

        /// <summary>
        /// Runs the action, answering OK to the 是否确认 box that it shows.
        /// </summary>
        private static void Confirm(Action action)
        {
            // The timer ticks on this thread while the modal box runs its own message loop.
            // Setting DialogResult closes the box.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.Text == "是否确认").ToList().ForEach(box => box.DialogResult = DialogResult.OK);
                timer.Start();
                action();
            }
        }

        /// <summary>
        /// Raises the form's FormClosing for this reason; returns whether it was cancelled.
        /// </summary>
        private static bool Closing(Form form, CloseReason reason)
        {
            // Cancel starts false, so a true result means a handler cancelled the close.
            FormClosingEventArgs e = new FormClosingEventArgs(reason, false);
            typeof(Form).GetMethod("OnFormClosing", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { e });
            return e.Cancel;
        }

        [Fact]
        public void Start_CreatesDefaultProfileAsUtf16AndFillsTheRingFromItsGlobalSection()
        {
            MainForm();

            byte[] bytes = File.ReadAllBytes(FormMain.PathProfile);
            Assert.Equal(new byte[] { 0xFF, 0xFE }, bytes.Take(2));
            Assert.Equal(Properties.Resources.MousePlus, Encoding.Unicode.GetString(bytes, 2, bytes.Length - 2));
            // Captions 0 to 7 stay empty. The 16 PieCode slots fill captions 8 to 23, so slot i is
            // caption i + 8.
            Assert.All(FormMain.Circle.Caption.Take(8), caption => Assert.Equal("", caption.name));
            for (int i = 0; i < 16; i++)
            {
                Assert.Equal(Tool.ReadContentValue(Global, FormCustom.PieCode[i] + "name", FormMain.PathProfile), FormMain.Circle.Caption[i + 8].name);
            }
            Assert.Equal("置顶", FormMain.Circle.Caption[8].name);
            Assert.NotNull(FormMain.Circle.Caption[8].image);
        }

        [Fact]
        public void Ring_ProcessSlotsOverrideGlobalOnesAndStateMinusOneBlanksThem()
        {
            // The process section is spelled differently from ProcessName, so matching must ignore
            // case. ↗state=-1 blanks slot 9 although the global section names it G2.
            Ini("[mouse+.exe]", "↑name=G1", "↗name=G2", "→name=G3", "[Notepad.EXE]", "↑name=P1", "↗state=-1");
            FormMain.LoadProfile();

            Hook.ProcessName = "notepad.exe";
            FormMain.ReloadPie();
            Assert.Equal("P1", FormMain.Circle.Caption[8].name);
            Assert.Equal("", FormMain.Circle.Caption[9].name);
            Assert.Null(FormMain.Circle.Caption[9].cell);
            // → has no process entry, so it falls back to the global G3.
            Assert.Equal("G3", FormMain.Circle.Caption[10].name);

            // With no process name only the global section applies.
            Hook.ProcessName = "";
            FormMain.ReloadPie();
            Assert.Equal("G1", FormMain.Circle.Caption[8].name);
            Assert.Equal("G2", FormMain.Circle.Caption[9].name);
        }

        [Fact]
        public void Ring_HookSwallowsRightPressOnlyWhenOnAltUpAndNotExcludedUnlessShift()
        {
            string self = Path.GetFileName(Process.GetCurrentProcess().MainModule.FileName).ToLower();
            // A return of 1 means the hook swallowed the message.
            Func<bool> swallowed = () => Hook.MouseHookCallback(0, (IntPtr)WM_MOUSE.WM_RBUTTONDOWN, IntPtr.Zero) == (IntPtr)1;
            using (Focused())
            {
                FormCustom.StateRight = true;
                Assert.True(swallowed());
                // A swallowed press records the foreground window's process name.
                Assert.Equal(self, Hook.ProcessName);

                FormCustom.StateRight = false;
                Assert.False(swallowed());
                FormCustom.StateRight = true;

                // The exclusion list is comma-separated and compared ignoring case.
                FormMain.Exclude = "Other.exe," + self.ToUpper();
                Assert.False(swallowed());
                try
                {
                    // Holding Shift overrides the exclusion.
                    Xdotool("keydown shift");
                    Assert.True(swallowed());
                }
                finally
                {
                    // Released in finally so a failed assert does not leave Shift held for later
                    // tests.
                    Xdotool("keyup shift");
                }

                FormMain.Exclude = "";
                try
                {
                    // Holding Alt stops the hook from swallowing even with no exclusion.
                    Xdotool("keydown alt");
                    Assert.False(swallowed());
                }
                finally
                {
                    Xdotool("keyup alt");
                }
            }
        }

        [Fact]
        public void Ring_PointerOverCirclesSelectsTheSectorsCaption()
        {
            Ini("[mouse+.exe]", "↘name=SE", "→→name=EE");
            Program.MainForm = MainForm();
            FormMain.ShowCircle(new Point(640, 400));
            try
            {
                // Mono follows the window's EnterNotify with a move to where the pointer was when
                // the ring opened (its centre); let that pass first.
                Wait(() => false, 300);
                // 105 px down-right of the centre: the inner ring's third sector clockwise from the
                // top, caption 11 (PieCode "↘").
                Xdotool("mousemove 714 474");
                // -1 means nothing is selected yet.
                Wait(() => FormMain.Circle.LastSelect != -1);
                Assert.Equal(11, FormMain.Circle.LastSelect);
                Assert.Equal("SE", FormMain.Circle.Caption[FormMain.Circle.LastSelect].name);

                // 175 px to the right: the outer ring's "→→", caption 18.
                Xdotool("mousemove 815 400");
                Wait(() => FormMain.Circle.LastSelect != 11);
                Assert.Equal("EE", FormMain.Circle.Caption[FormMain.Circle.LastSelect].name);
            }
            finally
            {
                // Hidden in finally so a failure does not leave the ring up.
                Program.MainForm.Hide();
            }
        }

        [Fact]
        public void Ring_AttackRunsRunKeyAndMethodSlotsAndNothingForAnEmptyOne()
        {
            string ran = Script("gridring");
            Ini("[mouse+.exe]", "↑name=run", "↑type=run", "↑code=gridring", "↗name=key", "↗type=key", "↗code=A",
                "→name=half", "→type=method", "→code=非透明度50%");
            FormMain main = MainForm();
            using (Form form = Focused())
            {
                // Slot 12 has no entry in this file, so Attack must do nothing: no marker, no keys
                // and the opacity reading stays 0.
                FormMain.Circle.LastSelect = 12;
                main.Attack();
                // This pause gives a wrongly started process time to leave its marker.
                Wait(() => false, 300);
                Assert.False(File.Exists(ran));
                Assert.Empty(keys);
                Assert.Equal(0, Tool.GetOpacity(form.Handle));

                FormMain.Circle.LastSelect = 8;
                main.Attack();
                Wait(() => File.Exists(ran));
                Assert.True(File.Exists(ran));

                FormMain.Circle.LastSelect = 9;
                main.Attack();
                // A key slot sends a press and its release.
                Wait(() => keys.Count == 2);
                Assert.Equal(new[] { "+A", "-A" }, keys);

                FormMain.Circle.LastSelect = 10;
                main.Attack();
                // Method slots act at once, so the opacity is read without waiting.
                Assert.Equal(128, Tool.GetOpacity(form.Handle));
            }
        }

        [Fact]
        public void Pad_ReloadReadsPadSlotsAndAttackRunsTheMatchingOne()
        {
            string left = Script("gridleft");
            string right = Script("gridright");
            Ini("[mouse+.exe]", "#↖左键name=L", "#↖左键type=run", "#↖左键code=gridleft",
                "#↖右键name=R", "#↖右键type=run", "#↖右键code=gridright");

            FormCustom.SquareUser.Reload();
            // Reload makes one entry per SquareCode, including codes missing from the file.
            Assert.Equal(UserSquare.SquareCode.Length, UserSquare.ListSquare.Count);
            // SquareCode order puts #↖左键 at index 2 and #↖右键 at 3.
            Assert.Equal("L", UserSquare.ListSquare[2].Name);
            Assert.Equal("gridright", UserSquare.ListSquare[3].Code);

            Program.SquareForm.Attack("#↖左键");
            Wait(() => File.Exists(left));
            Assert.True(File.Exists(left));
            // This pause gives a wrong run of gridright time to show.
            Wait(() => false, 300);
            Assert.False(File.Exists(right));
        }

        [Fact]
        public void Settings_SaveWritesTheSlotsFiveKeysInTheProcessSection()
        {
            FormCustom editor = Editor();
            // The slot selected before had an image; the one selected now has none.
            editor.CircleForm = "Notepad.exe";
            editor.CircleCode = "↑";
            editor.CellData = new FormMain.CellProfile { Form = "notepad.exe", Name = "旧", Type = "run", Code = "x", Image = "Blue", State = "1", Index = 0 };
            editor.CircleCode = "→→";
            // PieCode index 10 is →→, which is caption 10 + 8 = 18.
            editor.CellData = new FormMain.CellProfile { Form = "notepad.exe", Name = "", Type = "", Code = "", Image = "", State = "1", Index = 10 };
            Find(editor, "TextBoxName").Text = "编辑";
            Click(editor, "LabelRun");
            Find(editor, "TextBoxRun").Text = "gedit";
            Click(editor, "LabelSave");
            editor.Close();

            string ini = FormMain.PathProfile;
            // Only the lower-case process section exists, though CircleForm was set as
            // Notepad.exe.
            Assert.Equal(new[] { "notepad.exe" }, Tool.ReadIniAllSectionName(ini));
            Assert.Equal("编辑", Tool.ReadContentValue("notepad.exe", "→→name", ini));
            Assert.Equal("run", Tool.ReadContentValue("notepad.exe", "→→type", ini));
            Assert.Equal("gedit", Tool.ReadContentValue("notepad.exe", "→→code", ini));
            // The earlier slot's image Blue must not carry over.
            Assert.Equal("", Tool.ReadContentValue("notepad.exe", "→→image", ini));
            Assert.Equal("1", Tool.ReadContentValue("notepad.exe", "→→state", ini));
            // Exactly five →→ lines, so saving overwrites keys rather than adding duplicates.
            Assert.Equal(5, File.ReadAllLines(ini).Count(line => line.StartsWith("→→")));
            Assert.Contains(FormMain.ListProfile, cell => cell.Form == "notepad.exe" && cell.Name == "编辑" && cell.Index == 10);
            Assert.Equal("编辑", editor.Circle.Caption[18].name);
        }

        [Fact]
        public void Settings_PadCodeSavesToTheGlobalSectionAndReloadsThePad()
        {
            FormCustom editor = Editor();
            // A process is filled in, yet a # pad code still saves to the global section.
            Find(editor, "TextBoxForm").Text = "notepad.exe";
            editor.CircleCode = "#↑左键";
            Find(editor, "TextBoxName").Text = "设置";
            Click(editor, "LabelMethod");
            Find(editor, "TextBoxMethod").Text = "打开设置";
            Click(editor, "LabelSave");
            editor.Close();

            Assert.Equal(new[] { Global }, Tool.ReadIniAllSectionName(FormMain.PathProfile));
            Assert.Equal("method", Tool.ReadContentValue(Global, "#↑左键type", FormMain.PathProfile));
            Assert.Equal("打开设置", Tool.ReadContentValue(Global, "#↑左键code", FormMain.PathProfile));
            // #↑左键 is pad entry 6, refreshed by the save.
            Assert.Equal("设置", UserSquare.ListSquare[6].Name);
        }

        [Fact]
        public void Settings_SaveRefusesAnEmptySlotCode()
        {
            Ini("[mouse+.exe]", "↑name=G1");
            byte[] before = File.ReadAllBytes(FormMain.PathProfile);
            FormCustom editor = Editor();
            editor.CircleCode = "";
            Find(editor, "TextBoxName").Text = "x";
            Click(editor, "LabelRun");
            Find(editor, "TextBoxRun").Text = "gedit";

            int shown = 0;
            // The refusal shows a 提示 box. The timer counts and closes each one, so exactly one
            // must appear.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Text == "提示").ToList())
                    {
                        shown++;
                        box.Close();
                    }
                };
                timer.Start();
                Click(editor, "LabelSave");
            }
            editor.Close();

            Assert.Equal(1, shown);
            // The refused save leaves the file byte for byte as before.
            Assert.Equal(before, File.ReadAllBytes(FormMain.PathProfile));
        }

        [Fact]
        public void Settings_TogglesPersistAndCustomReadsThemBack()
        {
            string[] names = { "StateImage", "StateRight", "StateMiddle" };
            Func<string[]> stored = () => names.Select(name => Tool.ReadContentValue(Global, name, FormMain.PathProfile)).ToArray();
            Func<bool[]> custom = () =>
            {
                // Cleared before each read so the result comes only from Custom.
                FormCustom.StateImage = FormCustom.StateRight = FormCustom.StateMiddle = false;
                FormMain.Custom();
                return new[] { FormCustom.StateImage, FormCustom.StateRight, FormCustom.StateMiddle };
            };

            // No file yet: Load's FormMain.Custom counts the missing keys as on.
            FormCustom editor = Editor();
            Click(editor, "LabelSimple");
            Click(editor, "LabelRight");
            // StateMiddle was never written, so its value reads as empty.
            Assert.Equal(new[] { "False", "False", "" }, stored());
            // Custom treats the missing key as on and the stored False as off.
            Assert.Equal(new[] { false, false, true }, custom());

            // A second click turns StateRight back on.
            Click(editor, "LabelRight");
            Click(editor, "LabelMiddle");
            editor.Close();
            Assert.Equal(new[] { "False", "True", "False" }, stored());
            Assert.Equal(new[] { false, true, false }, custom());
        }

        [Fact]
        public void Settings_ExcludeToggleAndProcessDropRemoveOnlyThatProgramsEntry()
        {
            Ini("[mouse+.exe]", "Exclude=notepad.exe,pad.exe", "[pad.exe]", "↑name=P1");
            FormCustom editor = Editor();
            // Selects pad.exe in the list of programs.
            Click(Find(editor, "FlowForm").Controls.Cast<Control>().Single(label => label.Text == "pad.exe"));
            // pad.exe is also the tail of notepad.exe, so only the exact list entry may go.
            Confirm(() => Click(editor, "LabelExclude"));
            Assert.Equal("notepad.exe", Tool.ReadContentValue(Global, "Exclude", FormMain.PathProfile));

            // Dropping the process removes its section and leaves Exclude unchanged.
            Confirm(() => Click(editor, "LabelDrop"));
            editor.Close();
            Assert.Equal(new[] { Global }, Tool.ReadIniAllSectionName(FormMain.PathProfile));
            Assert.Equal("notepad.exe", Tool.ReadContentValue(Global, "Exclude", FormMain.PathProfile));
        }

        [Fact]
        public void Forms_AUsersCloseIsCancelledAndAnApplicationExitGoesThrough()
        {
            Ini("[mouse+.exe]");
            using (FormMenu menu = new FormMenu())
            {
                FormCustom editor = Editor();
                FormMain main = MainForm();
                menu.Show();
                // A user's close is cancelled and the window is hidden instead.
                Assert.True(Closing(menu, CloseReason.UserClosing));
                Assert.False(menu.Visible);
                Assert.True(Closing(editor, CloseReason.UserClosing));
                Assert.False(editor.Visible);
                Assert.True(Closing(main, CloseReason.UserClosing));

                // Application exit and shutdown must not be cancelled, or the program could never
                // end.
                Assert.False(Closing(menu, CloseReason.ApplicationExitCall));
                Assert.False(Closing(editor, CloseReason.WindowsShutDown));
                Assert.False(Closing(main, CloseReason.ApplicationExitCall));
            }
        }

        [Fact]
        public void Tray_RestoringOneOfTwoHiddenWindowsLeavesTheOtherHandleForTheNextStart()
        {
            Ini("[mouse+.exe]");
            // ListNotify is private static, so it is reached by reflection.
            FieldInfo field = typeof(FormMain).GetField("ListNotify", BindingFlags.NonPublic | BindingFlags.Static);
            Func<List<NotifyIcon>> icons = () => (List<NotifyIcon>)field.GetValue(null);
            Action<NotifyIcon> click = icon => typeof(NotifyIcon).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(icon, new object[] { EventArgs.Empty });
            using (Form first = new Form { Text = "first" })
            using (Form second = new Form { Text = "second" })
            {
                first.Show();
                second.Show();
                Application.DoEvents();
                try
                {
                    FormMain.HideToTray(first.Handle);
                    FormMain.HideToTray(second.Handle);
                    // Handle lists the hidden windows comma-joined, in the order they were hidden.
                    Assert.Equal(first.Handle + "," + second.Handle, Tool.ReadContentValue(Global, "Handle", FormMain.PathProfile));

                    click(icons().Single(icon => (IntPtr)icon.Tag == first.Handle));
                    // Clicking an icon restores only its own window and removes that handle from
                    // Handle.
                    Assert.False(Tool.IsIconic(first.Handle));
                    Assert.True(Tool.IsIconic(second.Handle));
                    Assert.Equal(second.Handle.ToString(), Tool.ReadContentValue(Global, "Handle", FormMain.PathProfile));

                    // The next start hides the second window again behind a new icon.
                    icons().ForEach(icon => icon.Dispose());
                    icons().Clear();
                    // A new FormMain reads Handle and hides the listed window again.
                    MainForm();
                    Assert.Equal(second.Handle, (IntPtr)icons().Single().Tag);
                }
                finally
                {
                    // Copied first because each click changes the list. Clicking restores every
                    // window before the forms are disposed.
                    foreach (NotifyIcon icon in icons().ToList())
                    {
                        click(icon);
                    }
                }
            }
        }

        [Fact]
        public void Menu_FocusedEntryIsSkyBlueAndTheOthersWhite()
        {
            using (FormMenu menu = new FormMenu())
            {
                menu.Show();
                Application.DoEvents();
                List<Control> entries = Find(menu, "FlowParent").Controls.Cast<Control>().ToList();
                entries[0].Focus();
                Assert.Equal(Color.SkyBlue, entries[0].BackColor);
                entries[1].Focus();
                Assert.Equal(Color.SkyBlue, entries[1].BackColor);
                Assert.Equal(Color.White, entries[0].BackColor);
            }
        }

        [Fact]
        public void Reward_AClickDisposesIt()
        {
            FormReward reward = new FormReward();
            reward.Show();
            Wait(() => false, 300);
            // xdotool needs screen coordinates, so the client centre is converted.
            Point centre = reward.PointToScreen(new Point(reward.ClientSize.Width / 2, reward.ClientSize.Height / 2));
            Xdotool("mousemove " + centre.X + " " + centre.Y + " click 1");
            Wait(() => reward.IsDisposed);
            Assert.True(reward.IsDisposed);
        }

        [Fact]
        public void Tool_SettingsFileRules()
        {
            string ini = FormMain.PathProfile;
            // A missing file reads as an empty value and no sections.
            Assert.Equal("", Tool.ReadContentValue("a", "k", ini));
            Assert.Empty(Tool.ReadIniAllSectionName(ini));

            Tool.WriteContentValue("Sec", "Key", "v1", ini);
            // The first write creates the file as UTF-16 LE with its byte order mark.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, File.ReadAllBytes(ini).Take(2));
            // Section and key names ignore case. An overwrite keeps the first spelling, Sec.
            Tool.WriteContentValue("SEC", "KEY", "v2", ini);
            Tool.WriteContentValue("B", "k", "b", ini);
            Tool.WriteContentValue("sec", "k2", "v3", ini);
            Assert.Equal("v2", Tool.ReadContentValue("sEc", "kEy", ini));
            Assert.Equal("v3", Tool.ReadContentValue("Sec", "k2", ini));
            Assert.Equal("", Tool.ReadContentValue("B", "k2", ini));
            // Sections come back in the order first written, spelled as first written.
            Assert.Equal(new[] { "Sec", "B" }, Tool.ReadIniAllSectionName(ini));

            // Deletion also ignores case. Keys of other sections stay apart, so Sec has no k.
            Tool.DeleteSection("b", ini);
            Assert.Equal(new[] { "Sec" }, Tool.ReadIniAllSectionName(ini));
            Assert.Equal("", Tool.ReadContentValue("Sec", "k", ini));
            Assert.Equal("v3", Tool.ReadContentValue("Sec", "k2", ini));

            // A file without a byte order mark stays UTF-8 without one, and the rewrite ends each
            // line in CRLF.
            File.WriteAllText(ini, "[s]\nk=中\n", new UTF8Encoding(false));
            Tool.WriteContentValue("s", "k2", "文", ini);
            Assert.Equal("[s]\r\nk=中\r\nk2=文\r\n", File.ReadAllText(ini, new UTF8Encoding(false)));
            Assert.Equal((byte)'[', File.ReadAllBytes(ini)[0]);
        }

        [Fact]
        public void Tool_KeyEventPressesInOrderAndReleasesInReverse()
        {
            using (Focused())
            {
                // Keys in the comma list are pressed left to right and released right to left.
                Tool.KeyEvent("A,B");
                Wait(() => keys.Count == 4);
            }
            Assert.Equal(new[] { "+A", "+B", "-B", "-A" }, keys);
        }

        [Fact]
        public void Tool_SplitsAndUrlEncodeAsRunUsesThem()
        {
            // Run starts sp[0] + ".exe" with the rest as arguments only when a ".exe " splits.
            Assert.Equal(new[] { "notepad", "a.txt" }, Tool.Splits("notepad.exe a.txt", ".exe "));
            Assert.Equal(new[] { "explorer.exe" }, Tool.Splits("explorer.exe", ".exe "));
            // Every ".exe " splits, so three programs give three parts.
            Assert.Equal(new[] { "a", "b", "c" }, Tool.Splits("a.exe b.exe c", ".exe "));
            // Percent-encoding is UTF-8 based, and a space becomes %20, not +.
            Assert.Equal("a%20b%26%E4%B8%AD", Tool.UrlEncode("a b&中"));
        }

        [Fact]
        public void FormBar_SpeedDisplayStepsBy1024()
        {
            // 51200 / 1024 = 50. 1024 * 1024 stays in K, so M starts only above 1024K. 1572864 /
            // 1048576 = 1.5.
            Assert.Equal("50K/s", FormBar.SpeedDisplay(51200));
            Assert.Equal("1024K/s", FormBar.SpeedDisplay(1024 * 1024));
            Assert.Equal("1.5M/s", FormBar.SpeedDisplay(1572864));
        }

        [Fact]
        public void FormCircle_ResizeImageFitsInsideAndKeepsTheAspect()
        {
            using (Bitmap wide = new Bitmap(900, 600))
            using (Bitmap tall = new Bitmap(600, 900))
            {
                // The scale is min(450/900, 450/600) = 0.5, so 900x600 becomes 450x300.
                Assert.Equal(new Size(450, 300), FormCircle.ResizeImage(wide, new Size(450, 450)).Size);
                Assert.Equal(new Size(300, 450), FormCircle.ResizeImage(tall, new Size(450, 450)).Size);
            }
        }

        [Fact]
        public void Hook_KeyboardHookRaisesKeyDownUntilUninstalled()
        {
            KeyEventHandler down = (s, e) => keys.Add("+" + e.KeyCode);
            Hook.OnKeyDown += down;
            try
            {
                Hook.InstallKeyboardHook();
                // Pump is also called on each poll so that queued input reaches the hook.
                Pump();
                Xdotool("keydown x");
                Wait(() => Pump() >= 0 && keys.Count > 0);
                Assert.Equal(new[] { "+X" }, keys);
                Xdotool("keyup x");

                // True here means the installed hook was removed.
                Assert.True(Hook.UnInstallKeyboardHook());
                Xdotool("key y");
                Wait(() => Pump() < 0, 300);
                Assert.Equal(new[] { "+X" }, keys);
            }
            finally
            {
                Hook.OnKeyDown -= down;
                // Uninstalled again in case an assert failed first. The result is ignored here.
                Hook.UnInstallKeyboardHook();
            }
        }
    }
}
