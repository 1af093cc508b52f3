/*
 * Runs a radial menu that pops up around the cursor, driven by a global mouse hook, and carries
 * out actions read from an INI profile. The constructor loads the profile into ListProfile and the
 * bitmap resources into ListImage. HomeLoad wires up the hook, the tray icon and the Circles
 * control, and ReloadPie then fills the menu's 24 caption slots. When the hook reports movement,
 * CircleShow places and shows the form; hiding it with a left click raises VisibleChanged, which
 * runs Attack on the slot last selected. The class can also hide other windows behind tray icons,
 * storing their handles under the "Handle" key so the next start hides them again.
 */
namespace Grid
{
    using Properties;
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// A borderless, topmost, non-activating window whose own surface is transparent. The
    /// positioning methods move it through Program.MainForm, and Seat keeps Program.CircleForm
    /// aligned with it.
    /// </summary>
    public class FormMain : Form
    {
        /// <summary>
        /// Names both the INI section holding the global settings and the Form value that marks
        /// default menu entries; ReloadPie compares lowercased section names against it.
        /// </summary>
        public const string Section = "mouse+.exe";
        /// <summary>
        /// Milliseconds Run waits after Tool.Copy before it reads the clipboard.
        /// </summary>
        public const int CopyDelay = 100;
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int SW_HIDE = 0;
        private const int SW_SHOWNORMAL = 1;
        private const int SW_MINIMIZE = 6;
        private const int SW_RESTORE = 9;
        private IContainer components;
        /// <summary>
        /// Pixel gap CircleShow leaves between the menu and a screen edge when it pushes the menu
        /// back inside.
        /// </summary>
        private int margin = 4;

        public FormMain()
        {
            this.InitializeComponent();
            this.StyleLoad();
            // LoadProfile and ImageLoad must run before ReloadPie, because ReloadPie reads
            // ListProfile and GetImage searches ListImage.
            LoadProfile();
            this.ImageLoad();
            this.HomeLoad();

            ReloadPie();
            Custom();
        }

        /// <summary>
        /// Reads Exclude and three switches from the Section entry. Any value other than "false"
        /// (in any case), an empty one included, turns a switch on. A "false" value leaves the
        /// FormCustom flag as it was and does not clear it.
        /// </summary>
        public static void Custom()
        {
            Exclude = Tool.ReadContentValue(Section, "Exclude", PathProfile);
            if (Tool.ReadContentValue(Section, "StateImage", PathProfile).ToLower() != "false")
            {
                FormCustom.StateImage = true;
            }
            if (Tool.ReadContentValue(Section, "StateRight", PathProfile).ToLower() != "false")
            {
                FormCustom.StateRight = true;
            }
            if (Tool.ReadContentValue(Section, "StateMiddle", PathProfile).ToLower() != "false")
            {
                FormCustom.StateMiddle = true;
            }
        }

        /// <summary>
        /// Rebuilds ListProfile from every section of the INI file, first writing the bundled
        /// default profile if the file does not exist. In each section every code in
        /// FormCustom.PieCode is looked up with the suffixes name, type, code, image and state.
        /// Index is the code's position in PieCode and counts entries that are skipped as well.
        /// </summary>
        public static void LoadProfile()
        {
            if (!File.Exists(PathProfile))
            {
                File.WriteAllText(PathProfile, Resources.MousePlus, System.Text.Encoding.Unicode);
            }

            ListProfile.Clear();

            foreach (string section in Tool.ReadIniAllSectionName(PathProfile))
            {
                int i = 0;
                foreach (string _Code in FormCustom.PieCode)
                {
                    string name = Tool.ReadContentValue(section, _Code + "name", PathProfile);
                    string type = Tool.ReadContentValue(section, _Code + "type", PathProfile);
                    string code = Tool.ReadContentValue(section, _Code + "code", PathProfile);
                    string image = Tool.ReadContentValue(section, _Code + "image", PathProfile);
                    String state = Tool.ReadContentValue(section, _Code + "state", PathProfile);
                    // Keeps an entry that has a name or an image, or whose state is "-1".
                    // ReloadPie uses that state to blank a slot for one process.
                    if (state == "-1" || name != "" || image != "")
                    {
                        ListProfile.Add(new CellProfile { Form = section, Name = name, Type = type, Code = code, Image = image, State = state, Index = i });
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Pairs a resource property name with its bitmap for lookup by GetImage.
        /// </summary>
        public class CellImage
        {
            public String Name { get; set; }
            public Bitmap Image { get; set; }
        }

        /// <summary>
        /// One menu entry. Form is the INI section it came from (a process name or Section), and
        /// Index is its position in FormCustom.PieCode.
        /// </summary>
        public class CellProfile
        {
            public String Form { get; set; }

            public String Name { get; set; }

            public String Type { get; set; }

            public String Code { get; set; }

            public String Image { get; set; }

            public String State { get; set; }

            public Int32 Index { get; set; }
        }

        /// <summary>
        /// Linear search by exact, case-sensitive name. Returns the first match, or null when no
        /// collected resource has that name.
        /// </summary>
        public static Bitmap GetImage(string name)
        {
            foreach (CellImage _CellImage in ListImage)
            {
                if (_CellImage.Name == name)
                {
                    return _CellImage.Image;
                }
            }
            return null;
        }
        public static string Token = "Mouse+(support@mail.example)";
        public static string Code = "Mouse+";
        public static string Version = "2.0.3";
        public static Boolean FirstInstance = false;
        public static FormBar BarForm = new FormBar();
        public static Point _Point = new Point();
        /// <summary>
        /// Reference point CircleShow measures cursor travel from before it opens the menu.
        /// </summary>
        public static Point LastPoint = new Point();
        public static String PathProfile = AppDomain.CurrentDomain.BaseDirectory + Code + ".ini";
        /// <summary>
        /// Tray icons made by HideToTray; each icon's Tag holds the handle of the window it hides.
        /// </summary>
        private static List<NotifyIcon> ListNotify = new List<NotifyIcon>();
        public static NotifyIcon Notify = new NotifyIcon();
        public static string Exclude = "";
        public static int Total = 0;
        public static Circles Circle = new Circles();
        public static List<CellImage> ListImage = new List<CellImage>();
        public static List<CellProfile> ListProfile = new List<CellProfile>();
        public static FormCustom CustomForm = new FormCustom();
        public static bool StartState = false;

        /// <summary>
        /// Resets Circle.Caption to 24 empty slots and fills it in two passes, so entries for the
        /// hooked process override the defaults. The slot is Index + 8; for example, PieCode
        /// position 3 lands in slot 11. Slots 0–7 stay empty, matching Attack, which ignores
        /// selections below 8.
        /// </summary>
        public static void ReloadPie()
        {
            Circle.SuspendLayout();
            Circle.Caption.Clear();
            for (int i = 1; i <= 24; i++)
            {
                Circle.Caption.Add(new Circles.CellCaption { name = "", cell = null });
            }

            foreach (CellProfile cell in ListProfile)
            {
                int index = cell.Index + 8;
                if (Section == cell.Form.ToLower())
                {
                    Circle.Caption[index] = new Circles.CellCaption { name = cell.Name, image = GetImage(cell.Image), cell = cell };
                }
            }

            // Second pass for entries whose section matches Hook.ProcessName. A "-1" state clears
            // the slot even if the first pass filled it, which removes that default for this
            // process only.
            foreach (CellProfile cell in ListProfile)
            {
                int index = cell.Index + 8;
                if (Hook.ProcessName == cell.Form.ToLower())
                {
                    if (cell.State == "-1")
                    {
                        Circle.Caption[index] = new Circles.CellCaption { name = "", image = null, cell = null };
                    }
                    else
                    {
                        Circle.Caption[index] = new Circles.CellCaption { name = cell.Name, image = GetImage(cell.Image), cell = cell };
                    }
                }
            }

            // Invalidate forces a repaint so the new captions show.
            Circle.ResumeLayout();
            Circle.Invalidate();
        }

        /// <summary>
        /// Collects every Bitmap-typed property of Resources whose name has no underscore, keyed by
        /// the property name, so names such as _Reward are left out. It then shows the settings
        /// form unless StartState is set.
        /// </summary>
        private void ImageLoad()
        {
            foreach (PropertyInfo _PropertyInfo in typeof(Resources).GetProperties(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                if (_PropertyInfo.PropertyType.Name.ToLower() == "bitmap" && _PropertyInfo.Name.IndexOf('_') < 0)
                {
                    ListImage.Add(new CellImage { Image = (Bitmap)_PropertyInfo.GetValue(null), Name = _PropertyInfo.Name });
                }
            }

            CustomForm.Visible = !FormMain.StartState;
            CustomForm.Activate();
        }

        private void StyleLoad()
        {
            DoubleBuffered = true;
            StartPosition = FormStartPosition.Manual;
            Opacity = 1;
            ShowInTaskbar = false;
            BackColor = Color.WhiteSmoke;
            // Because the background colour is also the transparency key, the form's own surface
            // is see-through and only what Circle draws is visible.
            TransparencyKey = Color.WhiteSmoke;
            TopMost = true;
            ShowInTaskbar = false;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            Text = Token;
        }

        /// <summary>
        /// Fills with the background colour only, which the transparency key makes invisible.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            e.Dispose();
        }
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _CreateParams = base.CreateParams;
                // WS_EX_NOACTIVATE keeps the window from taking activation when it is shown or
                // clicked.
                _CreateParams.ExStyle |= WS_EX_NOACTIVATE;
                return _CreateParams;
            }
        }

        /// <summary>
        /// Centres the form on the point by subtracting half its size. For example, a
        /// 422-pixel-wide form at X 1000 gets Left 789. Seat then realigns CircleForm.
        /// </summary>
        public static void ShowCircle(Point point)
        {
            CustomForm.Hide();
            Program.MainForm.Left = point.X - Program.MainForm.Width / 2;
            Program.MainForm.Top = point.Y - Program.MainForm.Height / 2;
            Program.MainForm.Show();
            Program.MainForm.TopMost = true;
            Seat();
        }

        /// <summary>
        /// Passes CircleShow's result back to the hook.
        /// </summary>
        private bool Hook_MouseMoveAction()
        {
            return CircleShow();
        }

        /// <summary>
        /// A user's close is cancelled; shutdown, logoff and an application exit go through. Every
        /// window hidden to the tray is shown again, its icon disposed, and the stored list emptied.
        /// </summary>
        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = e.CloseReason == CloseReason.UserClosing;
            foreach (NotifyIcon _Notify in ListNotify)
            {
                Tool.ShowWindow((IntPtr)_Notify.Tag, SW_SHOWNORMAL);
                _Notify.Dispose();
            }
            ListNotify.Clear();
            // Clears the stored handle list so the next start does not hide these windows again.
            Tool.WriteContentValue(Section, "Handle", "", PathProfile);
        }

        /// <summary>
        /// Acts on Circle.LastSelect; slots below 8 never act. With Shift held it opens the editor
        /// for that slot instead, using the hooked process as the form: LastSelect - 8 maps back to
        /// the PieCode position, so slot 10 gives PieCode[2]. Otherwise the entry's Type chooses
        /// sending keys, calling a named built-in action, or running a command. Other types and
        /// empty slots do nothing.
        /// </summary>
        public void Attack()
        {
            if (Circle.LastSelect >= 8)
            {
                CellProfile Cell = Circle.Caption[Circle.LastSelect].cell;
                if (Tool.GetPressState(Tool.VK_SHIFT))
                {
                    // The editor may have been closed and disposed, so a new instance replaces the
                    // static reference before ShowCustom uses it.
                    if (CustomForm.IsDisposed)
                    {
                        CustomForm = new FormCustom();
                    }
                    int index = Circle.LastSelect - 8;
                    ShowCustom(FormCustom.PieCode[index], Hook.ProcessName, Cell);
                    return;
                }

                if (Cell != null && (Cell.Name != "" || Cell.Image != ""))
                {
                    switch (Cell.Type.ToLower())
                    {
                        case "key":
                            Tool.KeyEvent(Cell.Code);
                            break;
                        case "method":
                            Support(Cell.Code);
                            break;
                        case "run":
                            Run(Cell.Code);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Hiding the menu is what triggers the action: Attack runs when the form becomes
        /// invisible, then Seat copies the new visibility to CircleForm.
        /// </summary>
        private void FormMain_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
            {
                Attack();
            }
            Seat();
        }

        /// <summary>
        /// Keeps CircleForm 33 pixels left of and 31 pixels above MainForm, with the same
        /// visibility, and asserts both as topmost. Call it after any move of MainForm.
        /// </summary>
        public static void Seat()
        {
            Program.CircleForm.TopMost = true;
            Program.CircleForm.Left = Program.MainForm.Left - 33;
            Program.CircleForm.Top = Program.MainForm.Top - 31;
            Program.CircleForm.Visible = Program.MainForm.Visible;
            Program.MainForm.TopMost = true;
        }

        /// <summary>
        /// If the command contains the placeholder token, it copies the selection first and waits
        /// CopyDelay milliseconds, then replaces the token with clipboard text. A failure is
        /// reported in a message box that shows the command.
        /// </summary>
        public static void Run(string code)
        {
            if (code.IndexOf("{剪切板}") >= 0)
            {
                Tool.Copy();
                Thread.Sleep(CopyDelay);
            }
            string _Code = code.Replace("{剪切板}", "");

            try
            {
                // The prefix test runs on the command with the placeholder removed. For links the
                // clipboard text is URL-encoded before it is substituted, and the result is handed
                // to the shell.
                if (_Code.IndexOf("http:") == 0 || _Code.IndexOf("https:") == 0 || _Code.IndexOf("www.") == 0)
                {
                    code = code.Replace("{剪切板}", Tool.UrlEncode(Clipboard.GetText()));
                    Process.Start(code);
                }
                else
                {
                    String[] parts = Tool.Splits(code, ".exe ");
                    // When Tool.Splits returns more than one part, parts[0] plus ".exe" is the
                    // executable path. The arguments are the whole command with that path removed,
                    // and the clipboard text goes in without encoding.
                    if (parts.Length > 1)
                    {
                        string path = parts[0] + ".exe";
                        string arguments = code.Replace(path, "").Replace("{剪切板}", Clipboard.GetText());
                        Console.WriteLine(arguments);
                        Process _Process = new System.Diagnostics.Process();
                        // Quotes the path as one file name and starts it directly rather than
                        // through the shell.
                        _Process.StartInfo.FileName = "\"" + path + "\"";
                        _Process.StartInfo.Arguments = arguments;
                        _Process.StartInfo.UseShellExecute = false;
                        // Only the bare names taskkill.exe and shutdown.exe, with no directory,
                        // run without a console window.
                        if (path == "taskkill.exe" || path == "shutdown.exe")
                        {
                            _Process.StartInfo.CreateNoWindow = true;
                        }
                        _Process.Start();
                    }
                    else
                    {
                        code = code.Replace("{剪切板}", Clipboard.GetText());
                        Process.Start(code);
                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\n\n命令：" + code, "执行失败");
            }
        }

        /// <summary>
        /// Points the editor at a pie code and a form section. A null Cell leaves its earlier
        /// CellData in place. A minimised editor is restored before Show and Activate.
        /// </summary>
        public static void ShowCustom(String code = "", string name = FormMain.Section, CellProfile Cell = null)
        {
            CustomForm.CircleCode = code;
            CustomForm.CircleForm = name;
            if (Cell != null)
            {
                CustomForm.CellData = Cell;
            }
            if (Tool.IsIconic(CustomForm.Handle))
            {
                Tool.ShowWindow(CustomForm.Handle, SW_RESTORE);
            }
            CustomForm.Show();
            CustomForm.Activate();
        }

        /// <summary>
        /// A tray click opens the editor on the default section, recreating it first if it was
        /// disposed.
        /// </summary>
        private void Notify_Click(object sender, EventArgs e)
        {
            if (CustomForm.IsDisposed)
            {
                CustomForm = new FormCustom();
            }
            ShowCustom("", FormMain.Section, null);
        }

        /// <summary>
        /// Hook movement handler; it returns false only once the form is disposed. While the menu
        /// is hidden, it opens at the cursor only after the Manhattan distance from LastPoint
        /// exceeds 20. For example, (100,100) to (112,110) is 22 and opens the menu, while
        /// (105,105) is 10 and does not.
        /// </summary>
        public bool CircleShow()
        {
            Program.SquareForm.Hide();

            if (Program.MainForm.IsDisposed)
            {
                return false;
            }
            _Point = Cursor.Position;
            if (!Program.MainForm.Visible)
            {
                if (Math.Abs(LastPoint.X - _Point.X) + Math.Abs(LastPoint.Y - _Point.Y) > 20)
                {
                    ReloadPie();
                    ShowCircle(_Point);
                }
            }
            else
            {
                // While the menu is visible and the cursor is within margin of a screen edge, the
                // menu moves to that edge unless it is already there. Only one edge is handled per
                // call, checked bottom, top, left, right. With bottom 1080, height 422 and margin
                // 4, Top becomes 654.
                Rectangle ScreenBounds = Screen.FromPoint(Cursor.Position).Bounds;
                if (_Point.Y > ScreenBounds.Bottom - margin && Program.MainForm.Top != ScreenBounds.Bottom - Program.MainForm.Height - margin)
                {
                    Program.MainForm.Top = ScreenBounds.Bottom - Program.MainForm.Height - margin;
                    Seat();
                    return true;
                }
                if (_Point.Y <= ScreenBounds.Top + margin && Program.MainForm.Top != ScreenBounds.Top + margin)
                {
                    Program.MainForm.Top = ScreenBounds.Top + margin;
                    Seat();
                    return true;
                }
                if (_Point.X <= ScreenBounds.Left + margin && Program.MainForm.Left != ScreenBounds.Left + margin)
                {
                    Program.MainForm.Left = ScreenBounds.Left + margin;
                    Seat();
                    return true;
                }
                if (_Point.X > ScreenBounds.Right - margin && Program.MainForm.Left != ScreenBounds.Right - Program.MainForm.Width - margin)
                {
                    Program.MainForm.Left = ScreenBounds.Right - Program.MainForm.Width - margin;
                    Seat();
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Toggles the square window centred on the cursor, after hiding the editor. It does
        /// nothing while the radial menu is visible and recreates the square if it was disposed.
        /// </summary>
        public static void SquareShow()
        {
            CustomForm.Hide();
            if (Program.MainForm.Visible)
            {
                return;
            }
            if (Program.SquareForm.IsDisposed)
            {
                Program.SquareForm = new FormSquare();
            }
            Program.SquareForm.Top = Cursor.Position.Y - FormSquare.FormSize.Height / 2;
            Program.SquareForm.Left = Cursor.Position.X - FormSquare.FormSize.Width / 2;
            Program.SquareForm.Visible = !Program.SquareForm.Visible;
            Program.SquareForm.TopMost = true;
        }

        /// <summary>
        /// Invokes every FormCustom.ListAuto entry whose Name matches exactly. With no match
        /// nothing runs; with duplicate names all of them run.
        /// </summary>
        public static void Support(String order)
        {
            foreach (FormCustom.CellAuto _CellAuto in FormCustom.ListAuto)
            {
                if (_CellAuto.Name == order)
                {
                    _CellAuto.Method.Invoke();
                }
            }
        }

        /// <summary>
        /// Hides a window behind a tray icon of its own. Taskbar and shell window classes are
        /// refused, and so is a window with no resolvable path; refused windows get their icon
        /// disposed. The tooltip is the window title, read with a limit of 64.
        /// </summary>
        public static void HideToTray(IntPtr _Handle)
        {
            NotifyIcon Notify = new NotifyIcon();
            Notify.Tag = _Handle;
            string className = Tool.GetClassName(_Handle);
            if (className == "Shell_TrayWnd" || className == "NotifyIconOverflowWindow" || className == "Windows.UI.Core.CoreWindow")
            {
                Notify.Dispose();
                return;
            }
            String path = Tool.GetPathFromHandle(_Handle, true);

            if (String.IsNullOrEmpty(path))
            {
                Notify.Dispose();
                return;
            }
            Notify.Icon = Icon.ExtractAssociatedIcon(path);
            Notify.Text = Tool.GetWindowText(_Handle, 64);
            Notify.Click += new EventHandler(_Notify_Click);
            Notify.Visible = true;

            // The window is minimised, then hidden.
            Tool.ShowWindow(_Handle, SW_MINIMIZE);
            Tool.ShowWindow(_Handle, SW_HIDE);
            ListNotify.Add(Notify);

            // Rewrites the whole stored list from ListNotify, comma-joined; for example, handles
            // 1000 and 2000 give "1000,2000".
            string _Handles = "";
            foreach (NotifyIcon _Notify in ListNotify)
            {
                _Handles += "," + _Notify.Tag;
            }
            _Handles = _Handles.Trim(',');

            Tool.WriteContentValue(Section, "Handle", _Handles, PathProfile);
        }

        private static void _Notify_Click(object sender, EventArgs e)
        {
            NotifyIcon _NotifyIcon = sender as NotifyIcon;
            Tool.ShowWindow((IntPtr)_NotifyIcon.Tag, SW_RESTORE);
            Tool.SetForegroundWindow((IntPtr)_NotifyIcon.Tag);
            ListNotify.Remove(_NotifyIcon);
            _NotifyIcon.Visible = false;
            _NotifyIcon.Dispose();

            // For stored "11,22,33" and tag 22, the steps below give ",11,33," and then "11,33".
            string _Handles = Tool.ReadContentValue(Section, "Handle", PathProfile);
            // Removes this handle's whole entry from the stored list, collapses the doubled comma
            // left behind and trims a comma left at either end.
            _Handles = ("," + _Handles + ",").Replace("," + _NotifyIcon.Tag + ",", ",");
            _Handles = _Handles.Replace(",,", ",");
            _Handles = _Handles.Trim(',');
            Tool.WriteContentValue(Section, "Handle", _Handles, PathProfile);
        }

        /// <summary>
        /// Hides again the windows whose handles were stored by earlier calls. It then sets up the
        /// tray icon, the working directory and the Circle control, and installs the mouse hook.
        /// </summary>
        private void HomeLoad()
        {

            string _Handles = Tool.ReadContentValue(Section, "Handle", PathProfile);
            if (!String.IsNullOrEmpty(_Handles))
            {
                foreach (String _Handle in _Handles.Split(','))
                {
                    // Each stored entry is parsed as a 32-bit handle.
                    FormMain.HideToTray(new IntPtr(Int32.Parse(_Handle)));
                }
            }
            Notify.Icon = Icon;
            Notify.Click += new System.EventHandler(this.Notify_Click);
            Notify.Visible = true;
            Notify.Text = Token;
            // Relative paths in Run commands resolve against the program folder.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;

            Circle.Size = new Size(422, 422 );
            Circle.Location = new Point(0, 0);
            Controls.Add(Circle);
            // Eight pieces on three rings give the 24 slots that ReloadPie fills.
            Circle.PieceCount = 8;
            Circle.CircleCount = 3;
            Circle.CircleCustom = true;
            Circle.Font = new Font("微软雅黑", 10);

            Circle.MouseClick += new MouseEventHandler(Circle_MouseClick);
            Size = Circle.Size;
            VisibleChanged += new EventHandler(this.FormMain_VisibleChanged);
            FormClosing += new FormClosingEventHandler(this.FormMain_FormClosing);
            Hook.InstallMouseHook();
            Hook.MouseMoveAction += new Hook.MouseMoveActionHandler(this.Hook_MouseMoveAction);
            
        }

        /// <summary>
        /// A left click hides the form, which raises VisibleChanged and so runs Attack; other
        /// buttons leave the menu open.
        /// </summary>
        private void Circle_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(420, 420);
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            Name = "FormMain";
            Text = "Grid";
            ResumeLayout(false);
        }
    }
}
