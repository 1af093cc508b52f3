/*
 * Builds and runs the settings window of a mouse-gesture tool. It lets the user pick a process
 * name, a slot on a two-ring action wheel and an icon, and attach a shell command, a built-in
 * method or a key sequence to that slot. LabelSave_Click writes these values into the per-process
 * section of the profile INI file. Editing state is kept in control properties rather than
 * separate fields: TextBoxForm and TextBoxCircle hold the target, CodeType picks the code box,
 * ImageBox.Name holds the icon name, and LabelDrop.Name acts as a disabled flag. Callers set
 * CircleCode and CircleForm before assigning CellData. The class also holds the static action
 * methods listed in ListAuto and the shared toggles written to the "mouse+.exe" section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using Grid;
using Microsoft.Win32;

namespace Grid
{
    /// <summary>
    /// One instance is built by the constructor, wired up in Load, and hidden rather than closed
    /// when the user closes it, so its lists and handlers survive between openings.
    /// </summary>
    public class FormCustom : Form
    {
        #region 变量
        /// <summary>
        /// Holds the profile entry passed in through CellData. The rest of the form works from the
        /// text boxes, so this value is only returned by the getter.
        /// </summary>
        private FormMain.CellProfile cellprofile = null;
        /// <summary>
        /// Help text shown by LabelMore_Click in a message box; public and static so it can be read
        /// without an instance.
        /// </summary>
        public static string Hint = "1、mouse+.exe进程代表全局窗口的默认动作，会被进程专属动作覆盖。\r\n\r\n2、按住鼠标右键再滑动显示动作轮盘，松开右键执行选中动作。\r\n\r\n3、如果滑动选择了一个动作时按住Shift键不松开，松开右键则不执行该动作，而是将当前活动窗口进程绑定到该动作。\r\n\r\n4、方框功能为全局功能，没有单独进程绑定，一共32个触发器，点击选择方框按钮可以查看对应功能。\r\n\r\n5、软件更新地址https://mouseplus.example/releases";
        /// <summary>
        /// Every section name from the profile file, plus any excluded process names that
        /// ReloadForm("进程") merges in; each entry becomes one clickable label in FlowForm.
        /// </summary>
        private List<string> ListForm = new List<string>();
        /// <summary>
        /// The wheel control. Style sizes it to 420×420, ReloadPie fills its Caption list, and its
        /// SectorClick event drives slot selection through Circle_SectorClick.
        /// </summary>
        public Circles Circle = new Circles();
        /// <summary>
        /// One of "run", "method" or "key". It is set by the three mode labels or by ReloadCode,
        /// and it decides which text box LabelSave_Click reads as the code. If it is empty, the
        /// saved code is an empty string.
        /// </summary>
        private string CodeType = "";
        /// <summary>
        /// These two texts also serve as state: LabelExclude_Click compares the label's current
        /// text with ExcludeDisable to decide whether to add or remove the process.
        /// </summary>
        private string ExcludeDisable = "排除当前进程的触发";
        private string ExcludeEnable = "包含当前进程的触发";
        #endregion
        #region 配置信息
        /// <summary>
        /// Background of the form. In the list panels, a label set to this color counts as chosen,
        /// and the hover handlers leave it alone.
        /// </summary>
        public static Color ColorGray = Color.FromArgb(245, 245, 245);
        /// <summary>
        /// Resting color of the buttons styled by LabelShow, and of LabelExclude when the process
        /// is not excluded.
        /// </summary>
        public static Color ColorBlue = Color.FromArgb(80,160,255);
        #endregion
        #region public属性
        #region 动作轮盘编码
        /// <summary>
        /// Sixteen slot codes. Index 0–7 are single arrows on ring 1 and index 8–15 are doubled
        /// arrows on ring 2. Wheel sector n (n ≥ 8) maps to PieCode[n - 8], and a profile entry's
        /// Index maps to caption Index + 8.
        /// </summary>
        public static string[] PieCode = new string[] { "↑", "↗", "→", "↘", "↓", "↙", "←", "↖",
            "↑↑", "↗↗", "→→", "↘↘", "↓↓", "↙↙", "←←", "↖↖" };
        /// <summary>
        /// Backed directly by TextBoxCircle, so reading it gives whatever slot code the box
        /// currently shows; it is also the key prefix LabelSave_Click writes under.
        /// </summary>
        public string CircleCode { get => TextBoxCircle.Text; set => TextBoxCircle.Text = value; }
        /// <summary>
        /// Process name that the CellData setter copies into TextBoxForm. It must be set before
        /// CellData is assigned.
        /// </summary>
        public string CircleForm { get;  set; }
        #endregion
        #region 更新地址
        /// <summary>
        /// Address opened by LabelUpdate_Click through Process.Start.
        /// </summary>
        public static string Github = "https://mouseplus.example/releases";
        #endregion

        #region 常用运行命令
        /// <summary>
        /// Preset commands listed in FlowRun. Clicking one copies its value verbatim into
        /// TextBoxRun and puts up to five characters of its name into TextBoxName.
        /// </summary>
        public static List<Cell> ListRun = new List<Cell>() {
            new Cell(){name="60秒后关机",value="shutdown.exe -s -t 60"},
            new Cell(){name="重启电脑",value="shutdown.exe -r"},
            new Cell(){name="取消关机",value="shutdown.exe -a" },
            new Cell(){name="记事本",value="notepad" },
            new Cell(){name="计算器",value="calc" },
            new Cell(){name="资源管理器",value="explorer" },
            new Cell(){name="任务管理器",value="taskmgr" },
            new Cell(){name="任务计划",value="taskschd.msc" },
            new Cell(){name="注册表",value="regedit" },
            new Cell(){name="本地服务管理",value="services.msc" },
            new Cell(){name="设备管理器",value="devmgmt.msc" },
            new Cell(){name="系统配置",value="msconfig.exe" },
            new Cell(){name="画图板",value="mspaint" },
            new Cell(){name="远程桌面连接",value="mstsc" },
            new Cell(){name="计算机管理",value="compmgmt.msc" },
            new Cell(){name="屏幕键盘",value="osk" },
            new Cell(){name="电脑状态",value="cmd.exe /k systeminfo" },
            new Cell(){name="启动资源管理器",value="explorer.exe" },
            new Cell(){name="结束资源管理器",value="taskkill.exe /f /im explorer.exe" },
            new Cell(){name="打开配置文件",value=" .\\Mouse+.ini" },
            new Cell(){name="锁屏",value="rundll32.exe user32.dll LockWorkStation" },
            new Cell(){ name="系统账户管理",value="RunDll32.exe shell32.dll Control_RunDLL nusrmgr.cpl"},
            new Cell(){name="鼠标设置",value="main.cpl" },
            new Cell(){ name="键盘设置",value="main.cpl @1"},
            new Cell(){name="系统目录",value="%windir%" },
            new Cell(){name="缓存目录",value="%temp%" },
            new Cell(){name="结束Everything",value="taskkill.exe /f /im everything.exe" },
            new Cell(){name="百度翻译",value="https://fanyi.baidu.com/#zh/en/{剪切板}"},
            new Cell(){name="谷歌翻译",value="https://translate.google.cn/?sl=auto&tl=zh-CN&text={剪切板}"},
            new Cell(){name="B站搜索", value="https://search.bilibili.com/all?keyword={剪切板}" },
            new Cell(){name="QQ邮箱",value="https://mail.qq.com/" },
            new Cell(){name="指定搜索",value="C:\\Program Files (x86)\\Microsoft\\Edge\\Application\\msedge.exe https://www.baidu.com/s?wd={剪切板}" },
            new Cell(){name="百度搜索",value="https://www.baidu.com/s?wd={剪切板}" },
            new Cell(){name="Everything搜索",value="C:\\Program Files\\Everything\\Everything.exe -search \"{剪切板}\"" },
        };
        #endregion

        #region 支持的方法
        /// <summary>
        /// Built-in actions listed in FlowMethod. Label_Click copies the Name, not the delegate,
        /// into TextBoxMethod, so the stored code for a method action is this Name text, and
        /// renaming an entry changes what gets saved.
        /// </summary>
        public static readonly List<CellAuto> ListAuto = new List<CellAuto>()
        {
            new CellAuto(){ Name = "打开方框", Method=Square},
            new CellAuto(){ Name = "打开设置", Method=ShowCustom},
            new CellAuto(){ Name = "窗口定位", Method=Locate},
            new CellAuto(){ Name = "置顶窗口", Method=TopmostTrue},
            new CellAuto(){ Name = "取消置顶窗口", Method=TopmostFalse},
            new CellAuto(){ Name = "置顶或取消置顶窗口", Method=SetTopmost},
            new CellAuto(){ Name = "关闭显示器", Method=Tool.MonitorOff},
            new CellAuto(){ Name = "隐藏到托盘", Method=HideToTaskbar},
            new CellAuto(){ Name = "隐藏或显示任务栏", Method=Tool.ControlTaskbar},
            new CellAuto(){ Name = "显示或关闭网速", Method=ShowFormBar},
            new CellAuto(){ Name = "复制窗口路径", Method=CopyFormPath},
            new CellAuto(){ Name = "放大镜开关", Method=Zoom},
            new CellAuto(){ Name = "上个窗口", Method=Tool.PreviousForm},
            new CellAuto(){ Name = "下个窗口", Method=Tool.NextForm},
            new CellAuto(){ Name = "最大化窗口", Method=Tool.MaxForm},
            new CellAuto(){ Name = "最小化窗口", Method=Tool.MinForm},
            new CellAuto(){ Name = "非透明度100%", Method=Opacity100},
            new CellAuto(){ Name = "非透明度90%", Method=Opacity90},
            new CellAuto(){ Name = "非透明度80%", Method=Opacity80},
            new CellAuto(){ Name = "非透明度70%", Method=Opacity70},
            new CellAuto(){ Name = "非透明度60%", Method=Opacity60},
            new CellAuto(){ Name = "非透明度50%", Method=Opacity50},
            new CellAuto(){ Name = "非透明度40%", Method=Opacity40},
            new CellAuto(){ Name = "非透明度30%", Method=Opacity30},
            new CellAuto(){ Name = "非透明度20%", Method=Opacity20},
            new CellAuto(){ Name = "非透明度10%", Method=Opacity10},
            new CellAuto(){ Name = "提高非透明度", Method=Tool.OpacityUp},
            new CellAuto(){ Name = "降低非透明度", Method=Tool.OpacityDown}
        };
        #endregion

        #region 常用的按键组合
        /// <summary>
        /// Preset key sequences written as comma-separated Keys names, the same form
        /// TextBoxKey_KeyUp builds. The "清空" entry has an empty value: choosing it clears
        /// TextBoxKey and leaves the name box alone.
        /// </summary>
        public static List<Cell> ListKey = new List<Cell>() {
            new Cell(){name="清空",value="" },
            new Cell(){name="播放上一首",value="MediaPreviousTrack" },
            new Cell(){name="播放下一首",value="MediaNextTrack" },
            new Cell(){name="暂停或继续播放",value="MediaPlayPause" },
            new Cell(){name="调高音量",value="VolumeUp" },
            new Cell(){name="调低音量",value="VolumeDown" },
            new Cell(){name="静音或取消静音",value="VolumeMute" },
            new Cell(){name="关闭窗口",value="Menu,F4" },
            new Cell(){name="任务视图",value="ControlKey,Menu,Tab" },
            new Cell(){name="上个桌面",value="ControlKey,LWin,Left" },
            new Cell(){name="下个桌面",value="ControlKey,LWin,Right" },
            new Cell(){name="显示桌面",value="LWin,D" },
            new Cell(){name="所有桌面",value="LWin,Tab" },
            new Cell(){name="新建桌面",value="ControlKey,LWin,D" },
            new Cell(){name="删除桌面",value="ControlKey,LWin,F4" },
            new Cell(){name="上个标签",value="ControlKey,ShiftKey,Tab" },
            new Cell(){name="下个标签",value="ControlKey,Tab" },
            new Cell(){name="新建标签",value="ControlKey,T" },
            new Cell(){name="关闭标签",value="ControlKey,W" },
            new Cell(){name="恢复标签",value="ControlKey,ShiftKey,T" },
            new Cell(){name="向上翻页",value="PageUp" },
            new Cell(){name="向下翻页",value="PageDown" },
            new Cell(){name="翻到顶部",value="ControlKey,Home" },
            new Cell(){name="翻到底部",value="ControlKey,End" },
            new Cell(){name="浏览器后退",value="BrowserBack" },
            new Cell(){name="浏览器前进",value="BrowserForward" },
            new Cell(){name="浏览器刷新",value="BrowserRefresh" },
            new Cell(){name="VS前进",value="LControlKey,OemMinus" },
            new Cell(){name="VS后退",value="LControlKey,LShiftKey,OemMinus" },
            new Cell(){name="VS代码注释",value="LControlKey,K,C" },
            new Cell(){name="VS取消注释",value="LControlKey,K,U" },
            new Cell(){name="VS格式化",value="LControlKey,E,D" },
            new Cell(){name="VS全部折叠",value="ControlKey,M,O" },
            new Cell(){name="VS全部展开",value="ControlKey,M,L" },
            new Cell(){name="VS折叠或展开当前方法",value="ControlKey,M,M" },
            new Cell(){name="VS查看引用",value="LShiftKey,F12" },
            new Cell(){name="VS转到引用",value="F12" },
            new Cell(){name="资源管理器后退",value="LMenu,Left" },
            new Cell(){name="资源管理器前进",value="LMenu,Right" },
            new Cell(){name="Excel顶端对齐",value="Menu,H,A,T" },
            new Cell(){name="Excel垂直居中",value="Menu,H,A,X" },
            new Cell(){name="Excel低端对齐",value="Menu,H,A,B" },
            new Cell(){name="Excel左对齐",value="Menu,H,A,L" },
            new Cell(){name="Excel水平居中",value="Menu,H,A,C" },
            new Cell(){name="Excel右居中",value="Menu,H,A,R" },
            new Cell(){name="Excel两端对齐",value="Menu,H,A,J" },
            new Cell(){name="Excel分段对齐",value="Menu,H,A,R" },
            new Cell(){name="Excel合并单元格",value="Menu,H,M,M" },
            new Cell(){name="PS反选",value="ControlKey,ShiftKey,I"},
            new Cell(){name="PS切换移动工具",value="V"},
            new Cell(){name="PS切换椭圆选择工具",value="M"},
            new Cell(){name="复制",value="ControlKey,C" },
            new Cell(){name="粘贴",value="ControlKey,V"},
            new Cell(){name="剪切",value="ControlKey,X"},
            new Cell(){name="粘贴并回车",value="ControlKey,V,Return"},

        };
        #endregion
        #region 函数用的变量
        /// <summary>
        /// Shared toggles read by other code. The click handlers flip them and write "True" or
        /// "False" under the "mouse+.exe" section of the profile.
        /// </summary>
        public static bool StateImage=false;
        public static bool StateMiddle = false;
        public static bool StateRight = false;


        #endregion
        #endregion
        #region 套装
        /// <summary>
        /// A single shared square panel. FormCustom_Load places it in FlowSquare, and
        /// LabelSave_Click calls Reload on it after saving a code that contains "#".
        /// </summary>
        public static  UserSquare SquareUser = new UserSquare();
        #endregion
        #region 数据类型
        /// <summary>
        /// Pairs a display name with a parameterless action for the ListAuto table.
        /// </summary>
        public class CellAuto
        {
            public AutoDelegate Method { get; set; }
            public string Name { get; set; }
        }
        /// <summary>
        /// Name/value pair for the command and key tables; the value ends up in a label's Tag.
        /// </summary>
        public class Cell
        {
            public string name { get; set; }
            public string value { get; set; }
        }
        public delegate void AutoDelegate();
        [Flags]
        public enum PurchaseMethod
        {
            /// <summary>
            /// With -1 every bit is set, so All includes every other flag.
            /// </summary>
            All = -1,
            None = 0,
            Cash = 1,
            Check = 2,
            CreditCard = 4,
        }
        #endregion
        #region 构造函数
        /// <summary>
        /// Order matters here: InitializeComponent must create the controls before anything below
        /// touches them, and Style runs last because it hides panels and calls Change, which needs
        /// the controls in place.
        /// </summary>
        public FormCustom()
        {
            InitializeComponent();
            // UserPaint, AllPaintingInWmPaint and DoubleBuffer together make WinForms paint the
            // form through an off-screen buffer, which cuts flicker when panels are shown and
            // hidden.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            //窗体属性
            this.FormBorderStyle = FormBorderStyle.Sizable;
            this.StartPosition = FormStartPosition.CenterScreen;
            // Uses the running executable's own icon, so the window icon matches the program file.
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            FlowImage.AutoScroll = true;
            this.BackColor = ColorGray;
            // ImageBox.Name carries the chosen icon's name into the saved profile, so it starts
            // empty, meaning no icon.
            ImageBox.Name = "";
            LabelUpdate.Text = "更新" + FormMain.Version;
            this.Text = FormMain.Code;
            ImageBox.Hide();

            // Load wires the remaining handlers, so the label buttons only respond once the form
            // has loaded.
            this.Load += FormCustom_Load;
            this.FormClosing += FormCustom_FormClosing;
            FlowCircle.Resize += FlowCircle_Resize;
            FlowSquare.Resize += FlowSquare_Resize;
            // Rebuilding the wheel whenever FlowCircle becomes visible keeps it in step with edits
            // made while another panel was showing.
            FlowCircle.VisibleChanged += FlowCircle_VisibleChanged;
            Circle.SectorClick += Circle_SectorClick;
            



            Style();
        }
        #endregion
        #region 设计函数
        /// <summary>
        /// Applies one-time visual setup and hides every list panel, then shows the wheel view
        /// through Change("circle"). It runs once, from the constructor.
        /// </summary>
        private void Style()
        {
            //文本框按键
            TextBoxRun.KeyDown += TextBox_KeyDown;
            TextBoxMethod.KeyDown += TextBox_KeyDown;
            TextBoxKey.KeyDown += TextBox_KeyDown;
            TextBoxForm.KeyDown += TextBox_KeyDown;
            TextBoxName.KeyDown += TextBox_KeyDown;

            // Each of these becomes a blue button that turns gray while the mouse button is held
            // down.
            LabelShow(LabelExit);
            LabelShow(LabelSave);
            LabelShow(LabelRestart);
            LabelShow(LabelUpdate);
            LabelShow(LabelStart);
            LabelShow(LabelImage);
            LabelShow(LabelKey);
            LabelShow(LabelMethod);
            LabelShow(LabelRun);
            LabelShow(LabelCircle);
            LabelShow(LabelForm);
            LabelShow(LabelDrop);
            LabelShow(LabelDelete);
            LabelShow(LabelDisable);
            LabelShow(LabelExclude);
            LabelShow(LabelRight);
            LabelShow(LabelMiddle);
            LabelShow(LabelSimple);


            // The code boxes and their underline tags start hidden; ReloadCode or the mode labels
            // show the one that applies.
            TextBoxMethod.Hide();
            TextBoxRun.Hide();
            TextBoxKey.Hide();
            FlowMethod.Hide();
            FlowRun.Hide();
            FlowKey.Hide();
            FlowCircle.Hide();
            FlowForm.Hide();




            LabelMethodTag.Hide();
            LabelRunTag.Hide();
            LabelKeyTag.Hide();

            // Opening on the wheel view also shows the three trigger buttons (reset, disable,
            // delete).
            Change("circle");

            // SuspendLayout/ResumeLayout groups the size, position and count changes into one
            // layout pass.
            Circle.SuspendLayout();
            Circle.BackColor = Color.WhiteSmoke;
            Circle.Bed = false;
            Circle.Size = new Size(420,420);
            Circle.Location = new Point(0, 0);
            FlowCircle.Controls.Add(Circle);
            // 8 pieces × 3 rings = 24 sectors, the same number of captions ReloadPie creates.
            Circle.PieceCount = 8;
            Circle.CircleCount = 3;
            Circle.CircleCustom = true;
            Circle.Font = new Font("微软雅黑", 10);
            // Centers the wheel with a left and top margin. For example, a 930-pixel-wide panel
            // gives (930 - 420) / 2 = 255. FlowCircle_Resize repeats this calculation whenever the
            // panel's size changes.
            Circle.Margin = new Padding((FlowCircle.Width - Circle.Width) / 2, (FlowCircle.Height - Circle.Height) / 2, 0, 0);
            Circle.ResumeLayout();
            
            
            // Same centering for the square panel, repeated in FlowSquare_Resize.
            SquareUser.Margin = new Padding((FlowSquare.Width - SquareUser.Width) / 2, (FlowSquare.Height - SquareUser.Height) / 2, 0, 0);

        }
        /// <summary>
        /// Rebuilds the 24 wheel captions from FormMain.ListProfile for the process in TextBoxForm.
        /// It first blanks every slot, then fills only the entries whose form matches, so slots
        /// with no entry for this process stay empty.
        /// </summary>
        public void ReloadPie()
        {

            Circle.SuspendLayout();
            Circle.Caption.Clear();
            // The list is rebuilt from scratch, so the later index assignments always have 24
            // positions to write into.
            for (int s = 1; s <= 24; s++)
            {
                Circle.Caption.Add(new Circles.CellCaption { name = "", cell = null });
            }


            // If two entries share the same form and Index, the later one in ListProfile
            // overwrites the earlier.
            foreach (FormMain.CellProfile cell in FormMain.ListProfile)
            {
                // Profile indexes start at the second ring. Index 3, for example, lands on caption
                // 11, the sector that Circle_SectorClick maps back to PieCode[3]. Index must stay
                // within 0–15 so the slot stays within 0–23.
                int index = cell.Index + 8;
                // The process name is compared without regard to case, so "Notepad.exe" in the box
                // matches an entry stored as "notepad.exe".
                if (TextBoxForm.Text.ToLower() == cell.Form.ToLower())
                {
                    // State "-1" marks a disabled trigger. It is drawn as "×" with no cell
                    // attached, so clicking it loads no code.
                    if (cell.State == "-1")
                    {
                       Circle.Caption[index] = new Circles.CellCaption { name = "×", image = null, cell = null };
                    }
                    else
                    {
                        Circle.Caption[index] = new Circles.CellCaption { name = cell.Name, image = FormMain.GetImage(cell.Image), cell = cell };
                    }

                }

            }
            // Invalidate forces a repaint, because changing the Caption list alone does not redraw
            // the control.
            Circle.ResumeLayout();
            Circle.Invalidate();
        }
        /// <summary>
        /// Replaces ListForm with the section names currently in the profile file. ReloadForm("进程")
        /// must run afterwards for the labels to reflect the change.
        /// </summary>
        public void LoadProfile()
        {
            ListForm.Clear();
            foreach (string s in Tool.ReadIniAllSectionName(FormMain.PathProfile))
            {
                ListForm.Add(s);
            }
        }
        /// <summary>
        /// Fills the editor from one profile entry. All fields and tags are cleared first, so
        /// values from the previously selected slot never carry over.
        /// </summary>
        public void ReloadCode(FormMain.CellProfile cell)
        {

            ImageBox.Image = null;
            ImageBox.Name = "";
            TextBoxName.Text = "";
            CodeType = "";
            TextBoxMethod.Text = "";
            TextBoxRun.Text = "";
            TextBoxKey.Text = "";
            LabelMethodTag.Hide();
            LabelRunTag.Hide();
            LabelKeyTag.Hide();

            // CodeType is taken as stored, while the switch below lowercases it. A type stored as
            // "Run" therefore shows the run box, but LabelSave_Click then reads none of the three
            // boxes, because it compares CodeType exactly.
            CodeType = cell.Type;
            TextBoxName.Text = cell.Name;
            // ImageBox.Name is set only when the image resolves, so a missing icon saves back as
            // an empty name.
            Bitmap bmp = FormMain.GetImage(cell.Image);
            if (bmp != null)
            {
                ImageBox.Image = bmp;
                ImageBox.Name = cell.Image;
                ImageBox.Show();
            }



            // Types other than method, run or key leave every code box empty and every tag hidden.
            switch (cell.Type.ToLower())
            {
                case "method":
                    TextBoxMethod.Text = cell.Code;
                    TextBoxMethod.Show();
                    LabelMethodTag.Show();
                    TextBoxKey.Hide();
                    LabelKeyTag.Hide();
                    TextBoxRun.Hide();
                    LabelRunTag.Hide();
                    break;
                case "run":
                    TextBoxRun.Text = cell.Code;
                    TextBoxMethod.Hide();
                    LabelMethodTag.Hide();
                    TextBoxKey.Hide();
                    LabelKeyTag.Hide();
                    TextBoxRun.Show();
                    LabelRunTag.Show();
                    break;
                case "key":
                    TextBoxKey.Text = cell.Code;
                    TextBoxMethod.Hide();
                    LabelMethodTag.Hide();
                    TextBoxKey.Show();
                    LabelKeyTag.Show();
                    TextBoxRun.Hide();
                    LabelRunTag.Hide();
                    break;
            }


        }
        /// <summary>
        /// Switches the lower area between the list panels. The style strings are "image", "form",
        /// "circle", "square", "method", "run" and "key". An empty string shows the trigger buttons
        /// like "circle" but matches no case, so the visible panel stays as it was.
        /// </summary>
        public void Change(string style)
        {


            // The three trigger buttons act on the selected wheel slot, so they appear only in the
            // wheel view.
            if (style == "circle" || style == "")
            {
                LabelDelete.Show();
                LabelDrop.Show();
                LabelDisable.Show();
            }
            else
            {
                LabelDelete.Hide();
                LabelDrop.Hide();
                LabelDisable.Hide();
            }
            // The process box can only be typed into in the process view; everywhere else it just
            // shows the current target.
            if(style== "form")
            {
                TextBoxForm.Enabled = true;
            }
            else
            {
                TextBoxForm.Enabled = false;
            }
            // All three code boxes are disabled first, and the matching case below re-enables only
            // the one being edited.
            TextBoxRun.Enabled = false;
            TextBoxKey.Enabled = false;
            TextBoxMethod.Enabled = false;
            // The hint is reset to hidden on a white background; each case that needs a hint sets
            // its own text and shows it.
            LabelFormHint.BackColor = Color.White;
            LabelFormHint.Hide();
            switch (style)
            {
                case "image":
                    FlowImage.Show();
                    FlowMethod.Hide();
                    FlowRun.Hide();
                    FlowKey.Hide();
                    FlowForm.Hide();
                    FlowCircle.Hide();
                    FlowSquare.Hide();
                    break;
                case "form":
                    FlowImage.Show();
                    FlowMethod.Hide();
                    FlowRun.Hide();
                    FlowKey.Hide();
                    FlowForm.Show();
                    FlowCircle.Hide();
                    TextBoxForm.Focus();
                    LabelFormHint.Text = "没有出现的进程，自己在输入框手动添加即可，或者执行动作前按住Shift就是取消执行而自动绑定窗口";
                    LabelFormHint.Show();
                    FlowSquare.Hide();
                    break;
                case "circle":
                    FlowImage.Show();
                    FlowMethod.Hide();
                    FlowRun.Hide();
                    FlowKey.Hide();
                    FlowForm.Hide();
                    FlowCircle.Show();
                    TextBoxCircle.Focus();
                    LabelFormHint.BackColor = Color.Transparent;
                    LabelFormHint.Text = "按住鼠标右键不松开，滑动鼠标触发轮盘";
                    LabelFormHint.Show();
                    FlowSquare.Hide();
                    break;
                case "square":
                    FlowImage.Show();
                    FlowMethod.Hide();
                    FlowRun.Hide();
                    FlowKey.Hide();
                    FlowForm.Hide();
                    FlowCircle.Hide();
                    TextBoxCircle.Focus();
                    FlowSquare.Show();                   
                    break;    
                case "method":
                    FlowImage.Hide();
                    FlowMethod.Show();
                    TextBoxMethod.Show();
                    LabelMethodTag.Show();
                    TextBoxRun.Hide();
                    FlowRun.Hide();
                    LabelRunTag.Hide();
                    TextBoxKey.Hide();
                    FlowKey.Hide();
                    LabelKeyTag.Hide();
                    FlowForm.Hide();
                    FlowCircle.Hide();
                    TextBoxMethod.Enabled = true;
                    TextBoxMethod.Focus();
                    FlowSquare.Hide();
                    break;
                case "run":
                    FlowImage.Hide();
                    FlowMethod.Hide();
                    TextBoxMethod.Hide();
                    LabelMethodTag.Hide();
                    TextBoxRun.Show();
                    FlowRun.Show();
                    LabelRunTag.Show();
                    TextBoxKey.Hide();
                    FlowKey.Hide();
                    LabelKeyTag.Hide();
                    FlowForm.Hide();
                    FlowCircle.Hide();
                    TextBoxRun.Enabled = true;
                    TextBoxRun.Focus();
                    LabelFormHint.Text = "输入框可以填入AHK脚本地址，调用脚本，而且是支持相对路径的，例如配置文件相对地址为.\\Mouse+.ini";
                    LabelFormHint.Show();
                    FlowSquare.Hide();
                    break;
                case "key":
                    FlowImage.Hide();
                    FlowMethod.Hide();
                    TextBoxMethod.Hide();
                    LabelMethodTag.Hide();
                    TextBoxRun.Hide();
                    FlowRun.Hide();
                    LabelRunTag.Hide();
                    TextBoxKey.Show();
                    FlowKey.Show();
                    LabelKeyTag.Show();
                    FlowForm.Hide();
                    FlowCircle.Hide();
                    TextBoxKey.Enabled = true;
                    TextBoxKey.Focus();
                    LabelFormHint.Text = "在输入框依次按下组合键的每一个键，不要一起按";
                    LabelFormHint.Show();
                    FlowSquare.Hide();
                    break;
            }

        }
        /// <summary>
        /// Fills one of the list panels with clickable entries chosen by the style string: "图片"
        /// icons, "进程" processes, "命令" commands, "按键" keys or "方法" methods. Only the "进程" branch
        /// clears its panel first, so the others must be built only once, as FormCustom_Load does.
        /// </summary>
        private void ReloadForm(string style)
        {
            // The Graphics object is used only for MeasureString to size labels, and it is
            // disposed once at the end.
            Graphics graphics = this.CreateGraphics();
            switch (style)
            {
                case "图片":
                    foreach (FormMain.CellImage image in FormMain.ListImage)
                    {
                        //生成panel容器，用于容纳image
                        Panel element = new Panel();
                        element.Margin = new Padding(0);
                        element.Padding = new Padding(0);
                        element.Size = new Size(60, 60);
                        //生成picturebox，然后装入panel
                        PictureBox pic = new PictureBox();
                        pic.Image = image.Image;
                        pic.Size = new Size(40, 40);
                        pic.SizeMode = PictureBoxSizeMode.Zoom;
                        pic.Location = new Point(10, 10);
                        pic.Enabled = false;
                        // Tag holds the bitmap and Name holds the image name. ImagePanel_Click
                        // copies both into ImageBox.
                        element.Tag = pic.Image;
                        element.Name = image.Name;
                        element.Controls.Add(pic);
                        FlowImage.Controls.Add(element);
                        element.MouseEnter += ImagePanel_MouseEnter;
                        element.MouseLeave += ImagePanel_MouseLeave;
                        element.Click += ImagePanel_Click;
                    }
                    break;
                case "进程":

                    // The old labels and their fonts are released before the list is rebuilt.
                    foreach (Control old in FlowForm.Controls.Cast<Control>().ToList()) { old.Dispose(); old.Font.Dispose(); }
                    FlowForm.Controls.Clear();

                    // Excluded processes are merged into ListForm so they can be picked even
                    // without a profile section. When Exclude is empty, Split returns one empty
                    // string, which is added as a blank entry unless one is already listed.
                    string[] excluded = FormMain.Exclude.Trim(',').Split(',');
                    for (int s = 0; s < excluded.Length; s++)
                    {
                        string process = excluded[s];
                        bool listed = false;
                        foreach (string form in ListForm)
                        {
                            if (process == form)
                            {
                                listed = true;
                                break;
                            }
                        }
                        if (!listed)
                        {
                            ListForm.Add(process);
                        }

                    }
                    // One label per process name. Clicking it fills TextBoxForm through
                    // Label_Click case 0.
                    foreach (string name in ListForm)
                    {

                        Label label = new Label();
                        label.AutoSize = true;
                        label.AutoSize = false;
                        label.Margin = new Padding(0);
                        // Measuring with a 13-point font while drawing at 12 gives each label some
                        // spare width around its text.
                        SizeF size = graphics.MeasureString(name, new Font("微软雅黑", 13));
                        label.Height = 30;
                        label.Font = new Font("微软雅黑", 12);
                        label.Width = (int)size.Width;
                        label.TextAlign = ContentAlignment.MiddleCenter;
                        label.Margin = new Padding(4, 4, 0, 0);
                        label.Text = name;
                        label.MouseEnter += Label_MouseEnter;
                        label.MouseLeave += Label_MouseLeave;
                        label.Click += Label_Click;
                        // TabIndex is used here as a category tag, not for tab order: 0 is
                        // process, 2 is method, 3 is key and 4 is run, and Label_Click switches on
                        // it to decide which box to fill.
                        label.TabIndex = 0;
                        FlowForm.Controls.Add(label);
                    }
                    break;
                case "命令":
                    foreach (Cell a in ListRun)
                    {
                        Label labelRun = new Label();
                        labelRun.AutoSize = true;
                        labelRun.AutoSize = false;
                        labelRun.Margin = new Padding(0);
                        SizeF size = graphics.MeasureString(a.name, new Font("微软雅黑", 13));
                        labelRun.Height = 30;
                        labelRun.Font = new Font("微软雅黑", 12);
                        labelRun.Width = (int)size.Width;
                        labelRun.TextAlign = ContentAlignment.MiddleCenter;
                        labelRun.Margin = new Padding(4, 4, 0, 0);
                        labelRun.Text = a.name;
                        // Tag carries the command text; Label_Click case 4 copies it into
                        // TextBoxRun.
                        labelRun.Tag = a.value;
                        labelRun.MouseEnter += Label_MouseEnter;
                        labelRun.MouseLeave += Label_MouseLeave;
                        labelRun.Click += Label_Click;
                        labelRun.TabIndex = 4;
                        FlowRun.Controls.Add(labelRun);
                    }
                    break;
                case "按键":
                    foreach (Cell a in ListKey)
                    {
                        Label labelKey = new Label();
                        labelKey.AutoSize = true;
                        labelKey.AutoSize = false;
                        labelKey.Margin = new Padding(0);
                        SizeF size = graphics.MeasureString(a.name, new Font("微软雅黑", 13));
                        labelKey.Height = 30;
                        labelKey.Font = new Font("微软雅黑", 12);
                        labelKey.Width = (int)size.Width;
                        labelKey.TextAlign = ContentAlignment.MiddleCenter;
                        labelKey.Margin = new Padding(4, 4, 0, 0);
                        labelKey.Text = a.name;
                        // Tag carries the comma-separated key names that Label_Click case 3 copies
                        // into TextBoxKey.
                        labelKey.Tag = a.value;
                        labelKey.MouseEnter += Label_MouseEnter;
                        labelKey.MouseLeave += Label_MouseLeave;
                        labelKey.Click += Label_Click;
                        labelKey.TabIndex = 3;
                        FlowKey.Controls.Add(labelKey);
                    }
                    break;
                case "方法":
                    foreach (CellAuto a in ListAuto)
                    {
                        Label labelMethod = new Label();
                        labelMethod.AutoSize = true;
                        labelMethod.AutoSize = false;
                        labelMethod.Margin = new Padding(0);
                        SizeF size = graphics.MeasureString(a.Name, new Font("微软雅黑", 13));
                        labelMethod.Height = 30;
                        labelMethod.Font = new Font("微软雅黑", 12);
                        labelMethod.Width = (int)size.Width;
                        labelMethod.TextAlign = ContentAlignment.MiddleCenter;
                        labelMethod.Margin = new Padding(4, 4, 0, 0);
                        // Method labels have no Tag; Label_Click uses the label's Text as the
                        // method code.
                        labelMethod.Text = a.Name;
                        labelMethod.MouseEnter += Label_MouseEnter;
                        labelMethod.MouseLeave += Label_MouseLeave;
                        labelMethod.Click += Label_Click;
                        labelMethod.TabIndex = 2;
                        FlowMethod.Controls.Add(labelMethod);
                    }
                    break;

            }
            graphics.Dispose();
        }
        /// <summary>
        /// Assigning this opens the editor on one slot. It reads CircleCode and CircleForm, which
        /// must already be set, redraws the wheel for that process, highlights the slot and, when
        /// the entry belongs to that process, loads its code. The entry may be null, in which case
        /// only the slot and process are shown.
        /// </summary>
        public FormMain.CellProfile CellData
        {
            get => cellprofile;
            set
            {
                TextBoxName.Text = "";            
                // CircleCode reads TextBoxCircle, so this line keeps the box's current text; the
                // slot code must already have been set through CircleCode.
                TextBoxCircle.Text=CircleCode;
                TextBoxForm.Text=CircleForm;
                TextBoxRun.Text = "";
                TextBoxMethod.Text = "";
                TextBoxKey.Text = "";
                ImageBox.Image = null;
                ImageBox.Name = "";


                // ReloadPie runs before the new entry is stored, and it uses the process name just
                // placed in TextBoxForm.
                ReloadPie();
                Point position = new Point(0, 0);
                // Turns the slot code into a ring and sector. For example, "↗↗" is at index 9,
                // which gives (1, 2). A code not found in PieCode gives -1, which is below 8 and
                // so becomes (-1, 1).
                int number = PieCode.ToList<string>().IndexOf(CircleCode);
                if (number < 8)
                {
                    position.X = number;
                    position.Y = 1;
                }
                else
                {
                    // An index of 16 or more cannot occur, because PieCode has 16 entries; in that
                    // case the position would keep its (0, 0) start.
                    if (number < 16)
                    {
                        position.X = number - 8;
                        position.Y = 2;
                    }
                }
                Console.WriteLine(position);
                Circle.SelectedPiecePosition = position;
               

                cellprofile = value;
                // Form is compared with the lowercased box text but is not lowercased itself, so
                // an entry whose Form contains capitals is not loaded here.
                if (cellprofile != null && cellprofile.Form == TextBoxForm.Text.ToLower())
                {
                    ReloadCode(cellprofile);
                }
                // The view returns to the wheel, and the exclude button is refreshed for the new
                // process.
                Change("circle");
                CheckExclude();
            }
        }
        /// <summary>
        /// Sets LabelExclude's text and color from whether TextBoxForm is in FormMain.Exclude. Both
        /// strings are wrapped in commas so only whole entries match: with Exclude "a.exe,b.exe",
        /// ",b.exe," is found, but a plain "b" would not match ",b,".
        /// </summary>
        private void CheckExclude()
        {
            // LabelExclude shows the action a click would take: the "include" text when the
            // process is already an entry of the list, in any case.
            if (("," + FormMain.Exclude.ToLower() + ",").Contains("," + TextBoxForm.Text.ToLower() + ","))
            {
                LabelExclude.Text = ExcludeEnable;
                LabelExclude.BackColor = Color.HotPink;
            }
            else
            {
                LabelExclude.Text = ExcludeDisable;
                LabelExclude.BackColor = ColorBlue;
            }
        }


        #endregion
        #region 事件
        //文本框Ctrl+A全选
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A is handled by hand so it selects all text in these boxes.
            if (e.Control && e.KeyCode == Keys.A)
            {
                (sender as TextBox).SelectAll();
            }
        }
        //Load输入框按键等设置
        private void FormCustom_Load(object sender, EventArgs e)
        {
            FormMain.Custom();
            // Button captions show the action a click would take, so each reads the opposite of
            // the current toggle.
            LabelSimple.Text = StateImage ? "禁用图标" : "启用图标";
            LabelRight.Text = StateRight? "禁用右键滑动触发轮盘" : "启用右键滑动触发轮盘";
            LabelMiddle.Text = StateMiddle? "禁用中键点击触发方框" : "启用中键点击触发方框";
            //输入框针对按键的设置
            
            TextBoxKey.PreviewKeyDown += TextBoxKey_PreviewKeyDown;
            TextBoxKey.KeyUp += TextBoxKey_KeyUp;
            // ReadOnly stops typed characters from being inserted; the text changes only through
            // TextBoxKey_KeyUp or the preset list.
            TextBoxKey.ReadOnly = true;
            TextBoxKey.Text = "";
            TextBoxKey.AcceptsTab = true;
            TextBoxKey.AcceptsReturn = true;
            

            // ListForm must be loaded before ReloadForm("进程") below builds labels from it.
            LoadProfile();
            // The editor starts on the global section "mouse+.exe", and the exclude list is read
            // from that section before CheckExclude compares against it.
            TextBoxForm.Text="mouse+.exe";
            FormMain.Exclude = Tool.ReadContentValue("mouse+.exe", "Exclude", FormMain.PathProfile);
            CheckExclude();

            // The startup caption reflects whether the scheduled task named FormMain.Code exists.
            if (Tool.CheckTask(FormMain.Code))
            {
                LabelStart.Text = "取消开机自启";
            }
            else
            {
                LabelStart.Text = "设置开机自启";
            }

            // All list panels fill the same area, so Change only has to show one and hide the
            // rest.
            FlowImage.Dock = DockStyle.Fill;
            FlowKey.Dock = DockStyle.Fill;
            FlowKey.BackColor = Color.White;
            FlowMethod.Dock = DockStyle.Fill;
            FlowMethod.BackColor = Color.White;
            FlowRun.Dock = DockStyle.Fill;
            FlowRun.BackColor = Color.White;
            FlowForm.Dock = DockStyle.Fill;
            FlowForm.BackColor = Color.White;
            FlowCircle.Dock = DockStyle.Fill;
            FlowCircle.BackColor = Color.WhiteSmoke;
            FlowSquare.Dock = DockStyle.Fill;
            FlowSquare.BackColor = Color.WhiteSmoke;
            LabelSquare.BackColor = Color.HotPink;
            LabelSquare.ForeColor = Color.White;
            FlowKey.AutoScroll = true;
            FlowKey.FlowDirection = FlowDirection.LeftToRight;

            // These handlers are attached here and not in the constructor, so the buttons do
            // nothing until Load has run.
            LabelImage.Click += LabelImage_Click;
            LabelKey.Click += LabelKey_Click;
            LabelKey.ForeColor = Color.White;
            LabelSave.Click += LabelSave_Click;
            LabelRestart.Click += LabelRestart_Click;
            LabelMethod.Click += LabelMethod_Click;
            LabelExit.Click += LabelExit_Click;
            LabelUpdate.Click += LabelUpdate_Click;
            LabelStart.Click += LabelStart_Click;
            LabelRun.Click += LabelRun_Click;
            LabelCircle.Click += LabelCircle_Click;
            LabelForm.Click += LabelForm_Click;
            LabelSquare.Click += LabelSquare_Click;
            LabelDelete.Click += LabelDelete_Click;
            LabelDisable.Click += LabelDisable_Click;
            LabelDrop.Click += LabelDrop_Click;
            LabelExclude.Click += LabelExclude_Click;
            LabelMiddle.Click += LabelMiddle_Click;
            LabelRight.Click += LabelRight_Click;
            LabelMore.Click += LabelMore_Click;
            LabelSimple.Click += LabelSimple_Click;

            // Each list is built once here. Only "进程" is rebuilt later, after saves and deletions,
            // because it is the only one that clears its panel first.
            ReloadForm("图片");
            ReloadForm("命令");
            ReloadForm("按键");
            ReloadForm("进程");
            ReloadForm("方法");

            // The shared square panel is placed inside FlowSquare on every Load; FlowSquare_Resize
            // keeps it centered.
            FlowSquare.Controls.Add(SquareUser);
   
        }
        //窗体大小改变后，轮盘应用程序位置自动改变
        private void FlowCircle_Resize(object sender, EventArgs e)
        {
            // Keeps the 420-pixel wheel centered as the docked panel changes size.
            Circle.Margin = new Padding((FlowCircle.Width - Circle.Width) / 2, (FlowCircle.Height - Circle.Height) / 2, 0, 0);
        }

        private void FlowSquare_Resize(object sender, EventArgs e)
        {
            SquareUser.Margin = new Padding((FlowSquare.Width - SquareUser.Width) / 2, (FlowSquare.Height - SquareUser.Height) / 2, 0, 0);
        }

        /// <summary>
        /// Flips the icon toggle, redraws the wheel so the change shows at once, and saves the new
        /// value as "True" or "False".
        /// </summary>
        private void LabelSimple_Click(object sender, EventArgs e)
        {
            if (StateImage == true)
            {
                LabelSimple.Text = "启用图标";
                StateImage = false;
            }
            else
            {
                LabelSimple.Text = "禁用图标";
                StateImage = true;
            }
            Circle.Invalidate();
            Tool.WriteContentValue("mouse+.exe", "StateImage",StateImage.ToString(), FormMain.PathProfile); 

        }

        /// <summary>
        /// Flips the right-button wheel toggle and saves it to the global section; the caption
        /// shows the opposite action.
        /// </summary>
        private void LabelRight_Click(object sender, EventArgs e)
        {
            if(StateRight)
            {
                StateRight = false;
                LabelRight.Text = "启用右键滑动触发轮盘";
            }
            else
            {
                StateRight = true;
                LabelRight.Text = "禁用右键滑动触发轮盘";
            }
            Tool.WriteContentValue("mouse+.exe", "StateRight", StateRight.ToString(), FormMain.PathProfile);
        }

        /// <summary>
        /// Same pattern for the middle-button square toggle.
        /// </summary>
        private void LabelMiddle_Click(object sender, EventArgs e)
        {
            if (StateMiddle)
            {
                StateMiddle = false;
                LabelMiddle.Text = "启用中键点击触发方框";
            }
            else
            {
                StateMiddle = true;
                LabelMiddle.Text = "禁用中键点击触发方框";
            }
            Tool.WriteContentValue("mouse+.exe", "StateMiddle", StateMiddle.ToString(), FormMain.PathProfile);
        }

        private void LabelMore_Click(object sender, EventArgs e)
        {
            MessageBox.Show(Hint, "软件说明");
        }

        /// <summary>
        /// Adds or removes the current process in the exclude list, decided by the button's current
        /// caption. Each change is saved to the "mouse+.exe" section only after the user confirms.
        /// </summary>
        private void LabelExclude_Click(object sender, EventArgs e)
        {            
            if (LabelExclude.Text==ExcludeDisable)
            {
                if (MessageBox.Show("立即保存，" + ExcludeDisable, "是否确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // The name is appended as typed, and Trim removes the leading comma when the
                    // list was empty: "" becomes ",x" and then "x".
                    FormMain.Exclude = FormMain.Exclude + "," + TextBoxForm.Text;
                    FormMain.Exclude = FormMain.Exclude.Trim(',');
                    Tool.WriteContentValue("mouse+.exe", "Exclude", FormMain.Exclude, FormMain.PathProfile);
                    LabelExclude.Text = ExcludeEnable;
                }
            }
            else
            {
                if (MessageBox.Show("立即保存，" + ExcludeEnable, "是否确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
                {
                    // Remove every entry equal to the name, in any case, and close the gap: "a,b,c"
                    // without b becomes "a,c". A lone comma left over becomes empty.
                    FormMain.Exclude = string.Join(",", FormMain.Exclude.Split(',').Where(s => s.ToLower() != TextBoxForm.Text.ToLower()));
                    FormMain.Exclude = FormMain.Exclude.Replace(",,", ",");
                    if (FormMain.Exclude == ",")
                    {
                        FormMain.Exclude = "";
                    }
                    // After removal the caption is switched back, so the next click adds the
                    // process again.
                    Tool.WriteContentValue("mouse+.exe", "Exclude", FormMain.Exclude, FormMain.PathProfile);
                    LabelExclude.Text = ExcludeDisable;
                }
            }
            
        }
        /// <summary>
        /// Only the transition to visible matters; hiding the panel needs no rebuild.
        /// </summary>
        private void FlowCircle_VisibleChanged(object sender, EventArgs e)
        {
            if (FlowCircle.Visible == true)
            {
                ReloadPie();
            }
        }
        private void FormCustom_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user's close only hides the form, so the instance keeps its fields and handlers;
            // shutdown, logoff and an application exit close it. LabelExit uses Environment.Exit,
            // which does not pass through here.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        #region 标签
        /// <summary>
        /// Gives a label the blue button look and a pressed state. The press colors come from
        /// Label_MouseDown and Label_MouseUp.
        /// </summary>
        private void LabelShow(Label label)
        {
            label.MouseDown += Label_MouseDown;
            label.MouseUp += Label_MouseUp;
            label.ForeColor = Color.White;
            label.BackColor = ColorBlue;
        }

        private void Label_MouseDown(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = Color.Gray;
        }

        private void Label_MouseUp(object sender, MouseEventArgs e)
        {
            (sender as Label).BackColor = ColorBlue;
        }

        /// <summary>
        /// Hover colors for the list labels. A label that Label_Click has turned ColorGray stays
        /// gray, so several picks in one panel can stay marked until the panel is rebuilt.
        /// </summary>
        private void Label_MouseLeave(object sender, EventArgs e)
        {
            var p = sender as Label;
            //灰色不做特殊处理
            if (p.BackColor != ColorGray)
            {
                p.BackColor = Color.White;
            }
        }

        private void Label_MouseEnter(object sender, EventArgs e)
        {
            var p = sender as Label;
            //灰色不做特殊处理
            if (p.BackColor != ColorGray)
            {
                p.BackColor = Color.WhiteSmoke;
            }
        }
        #endregion

        //当按下时，输出键值文字，设置为可以输入
        private void TextBoxKey_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            Console.WriteLine(e.KeyData);
            // Without this, navigation keys would be taken by the form and would never raise KeyUp
            // on the box.
            e.IsInputKey = true;
        }
        //当松开时，然后输入的内容就会保存到文本框
        private void TextBoxKey_KeyUp(object sender, KeyEventArgs e)
        {
            // Each released key appends its Keys name. Pressing Ctrl and then C one at a time
            // yields "ControlKey,C", the same form as the ListKey values. The hint asks for keys
            // one at a time because a chord adds modifier flags to KeyData.
            e.Handled = true;
            if (TextBoxKey.Text == "")
            {
                TextBoxKey.Text = e.KeyData.ToString();
            }
            else
            {
                TextBoxKey.Text = TextBoxKey.Text + "," + e.KeyData.ToString();
            }
        }
        //轮盘的触发与用户操作连接
        private void Circle_SectorClick(object sender, StringEventArgs e)
        {
            // Any new wheel selection clears the disabled flag, so a later plain save stores state
            // 1.
            LabelDrop.Name = "启用";
            // Sectors below 8 have no slot code; selecting one empties TextBoxCircle, which makes
            // LabelSave_Click refuse to save.
            if (e.Index >= 8)
            {
                TextBoxCircle.Text = PieCode[e.Index - 8];
                // Every caption is scanned, and each one whose entry maps to this sector is
                // loaded; when several match, the last one wins.
                for(int i=0;i < (Circle.Caption.Count);i++)
                {
                    FormMain.CellProfile cell = Circle.Caption[i].cell;
                    if (cell!=null && cell.Index + 8 == e.Index)
                    {
                        ReloadCode(cell);
                    }
                }
            }
            else
            {
                TextBoxCircle.Text = "";
            }
        }
        #region 窗体列表事件
        /// <summary>
        /// Dispatches a list click on the TabIndex category set in ReloadForm. The clicked label is
        /// marked ColorGray, and earlier picks keep their gray.
        /// </summary>
        private void Label_Click(object sender, EventArgs e)
        {
            var p = sender as Label;

            switch (p.TabIndex)
            {
                case 0:
                    // Changing the process refreshes the exclude button. The wheel is not redrawn
                    // here; it is rebuilt the next time FlowCircle becomes visible.
                    TextBoxForm.Text = p.Text;
                    p.BackColor = ColorGray;
                    CheckExclude();
                    break;
                case 4:
                    TextBoxRun.Text = p.Tag.ToString();
                    // Names are cut to five characters, the same limit as TextBoxName.MaxLength.
                    TextBoxName.Text = p.Text.Length > 5 ? p.Text.Substring(0, 5) : p.Text;
                    p.BackColor = ColorGray;
                    break;
                case 2:
                    TextBoxMethod.Text = p.Text;
                    TextBoxName.Text = p.Text.Length > 5 ? p.Text.Substring(0, 5) : p.Text;
                    p.BackColor = ColorGray;
                    break;
                case 3:
                    TextBoxKey.Text = p.Tag.ToString();
                    // The clear entry empties the key box but keeps any name already typed.
                    if (p.Text != "清空" && p.Tag.ToString() != "")
                    {
                        TextBoxName.Text = p.Text.Length > 5 ? p.Text.Substring(0, 5) : p.Text;
                    }
                    p.BackColor = ColorGray;
                    break;
            }

        }

        private void LabelForm_Click(object sender, EventArgs e)
        {
            Change("form");
        }

        private void LabelCircle_Click(object sender, EventArgs e)
        {
            Change("circle");
        }
        private void LabelSquare_Click(object sender, EventArgs e)
        {
            Change("square");
        }
        private void LabelRun_Click(object sender, EventArgs e)
        {
            // Each mode label sets CodeType before switching views, so a save right after picking
            // a mode reads that mode's box.
            CodeType = "run";
            Change("run");
        }

        private void LabelMethod_Click(object sender, EventArgs e)
        {
            CodeType = "method";
            Change("method");
        }

        private void LabelKey_Click(object sender, EventArgs e)
        {
            CodeType = "key";
            Change("key");
        }

        /// <summary>
        /// Clearing the image name here makes the next save store no icon unless a new one is
        /// clicked.
        /// </summary>
        private void LabelImage_Click(object sender, EventArgs e)
        {
            ImageBox.Image = null;
            ImageBox.Name = "";
            Change("image");
        }
        //更新地址与开机启动
        private void LabelUpdate_Click(object sender, EventArgs e)
        {
            Process.Start(Github);
        }

        private void LabelStart_Click(object sender, EventArgs e)
        {
            LabelStart.Text = "设置中...";
            // Toggles the startup task relative to its current state, then checks again so the
            // caption reflects the real result.
            Tool.TaskUp(FormMain.Code, !Tool.CheckTask(FormMain.Code));
            if (Tool.CheckTask(FormMain.Code))
            {
                LabelStart.Text = "取消开机自启";
            }
            else
            {
                LabelStart.Text = "设置开机自启";
            }
        }

        /// <summary>
        /// Releases the tray icon and the mouse hook before Environment.Exit, which ends the
        /// process at once.
        /// </summary>
        private void LabelExit_Click(object sender, EventArgs e)
        {
            FormMain.Notify.Dispose();
            Hook.UnInstallMouseHook();
            Environment.Exit(0);
        }

        private void LabelRestart_Click(object sender, EventArgs e)
        {
            // Starts a new copy of the executable after cleanup, then force-exits this one so only
            // the new process keeps running.
            Hook.UnInstallMouseHook();
            FormMain.Notify.Dispose();
            Application.Exit();
            Process.Start(Application.ExecutablePath);
            Environment.Exit(0);
        }
        //保存
        private void LabelSave_Click(object sender, EventArgs e)
        {
            // A slot code is required, because it is the prefix of every key written below.
            if (TextBoxCircle.Text == "")
            {
                MessageBox.Show("3、动作不能为空", "提示");
                return;
            }
            // Only the box matching CodeType is read, so text left in the other boxes is never
            // saved.
            string code = "";
            if (CodeType == "key")
            {
                code = TextBoxKey.Text;
            }
            else if (CodeType == "method")
            {
                code = TextBoxMethod.Text;
            }
            else if (CodeType == "run")
            {
                code = TextBoxRun.Text;
            }

            string state = "1";
            // LabelDrop.Name works as a flag rather than a control name: "禁用" means save as
            // disabled (state -1). LabelDisable_Click sets it only for its own save, and
            // Circle_SectorClick and LabelDelete_Click set it back to "启用".
            if (LabelDrop.Name == "禁用")
            {
                state = "-1";
            }

            // Section names are stored in lowercase, which is how ReloadPie's case-insensitive
            // match finds them again.
            string form = TextBoxForm.Text.ToLower();
            string circle = TextBoxCircle.Text;
            // Codes containing "#" belong to the square panel. They always go to the global
            // section with only name, type and code, and no image or state is written.
            if(TextBoxCircle.Text.IndexOf("#")>-1)
            {
                form= "mouse+.exe";
                Tool.WriteContentValue(form, circle + "name", TextBoxName.Text, FormMain.PathProfile);
                Tool.WriteContentValue(form, circle + "type", CodeType, FormMain.PathProfile);
                Tool.WriteContentValue(form, circle + "code", code, FormMain.PathProfile);
                SquareUser.Reload();
                return;
            }

            Tool.WriteContentValue(form, circle + "name", TextBoxName.Text, FormMain.PathProfile);
            Tool.WriteContentValue(form, circle + "type",CodeType, FormMain.PathProfile);
            Tool.WriteContentValue(form, circle + "code", code, FormMain.PathProfile);
            // ImageBox.Name holds the chosen image's name (set by ImagePanel_Click, cleared by
            // LabelImage_Click), and that name is what gets stored.
            Tool.WriteContentValue(form, circle + "image", ImageBox.Name, FormMain.PathProfile);
            Tool.WriteContentValue(form, circle + "state", state, FormMain.PathProfile);

            // Refresh order matters: the section list and process labels come first, then
            // FormMain.LoadProfile rebuilds ListProfile, which ReloadPie reads.
            LoadProfile();
            ReloadForm("进程");
            FormMain.LoadProfile();
            ReloadPie();
            // Keeps the box in step with the lowercased section just written.
            TextBoxForm.Text = TextBoxForm.Text.ToLower();
        }
        #endregion
        #region 图标选择
        /// <summary>
        /// Copies the panel's bitmap and name into ImageBox; the name is what LabelSave_Click
        /// stores.
        /// </summary>
        private void ImagePanel_Click(object sender, EventArgs e)
        {
            var p = sender as Panel;
            ImageBox.Image = p.Tag as Bitmap;
            ImageBox.Name = p.Name;
            ImageBox.Show();
        }

        private void ImagePanel_MouseLeave(object sender, EventArgs e)
        {
            (sender as Panel).BackColor = Color.White;
        }

        private void ImagePanel_MouseEnter(object sender, EventArgs e)
        {
            (sender as Panel).BackColor = ColorGray;
        }
        #endregion
        #region 当前轮盘调整
        /// <summary>
        /// Saves the current slot as disabled (state -1) with empty fields. The flag is raised only
        /// around the nested save call and reset straight after, so later saves are not affected.
        /// </summary>
        private void LabelDisable_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("立即保存，被禁用的该触发器始终为空，不被全局触发器覆盖", "是否确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ImageBox.Image = null;
                ImageBox.Name = "";
                TextBoxRun.Text = "";
                TextBoxMethod.Text = "";
                TextBoxKey.Text = "";
                TextBoxName.Text = "";
                LabelDrop.Name = "禁用";
                LabelSave_Click(sender, e);
                LabelDrop.Name = "启用";
            }
        }

        /// <summary>
        /// Saves the slot with empty fields and state 1, so it holds no action of its own.
        /// </summary>
        private void LabelDelete_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("立即保存，重置该触发器，该触发器会被对应的全局触发器覆盖", "是否确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                ImageBox.Image = null;
                ImageBox.Name = "";
                TextBoxRun.Text = "";
                TextBoxMethod.Text = "";
                TextBoxKey.Text = "";
                TextBoxName.Text = "";
                LabelDrop.Name = "启用";
                LabelSave_Click(sender, e);
            }
        }

        /// <summary>
        /// Removes the whole section for the current process, rebuilds every list and the wheel,
        /// and drops the process from the exclude list.
        /// </summary>
        private void LabelDrop_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("立即保存，所有触发器将会被全局触发器覆盖", "是否确认", MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                // The section name is lowercased, matching how LabelSave_Click writes it.
                Tool.DeleteSection(TextBoxForm.Text.ToLower(),FormMain.PathProfile);
                LoadProfile();
                ReloadForm("进程");
                FormMain.LoadProfile();
                ReloadPie();
                // Removal here is case-insensitive, like LabelExclude_Click, but unlike that
                // method it does not turn a leftover lone comma into an empty string.
                FormMain.Exclude = string.Join(",", FormMain.Exclude.Split(',').Where(s => s.ToLower() != TextBoxForm.Text.ToLower()));
                FormMain.Exclude = FormMain.Exclude.Replace(",,", ",");
                LabelExclude.BackColor = ColorBlue;
                LabelExclude.Text = ExcludeDisable;
                Tool.WriteContentValue("mouse+.exe", "Exclude", FormMain.Exclude, FormMain.PathProfile);
            }
        }
        #endregion
        #endregion
        #region 功能
        /// <summary>
        /// Toggles the system magnifier: if any "magnify" process is running, the first one is
        /// asked to close its main window; otherwise a new one is started.
        /// </summary>
        public static void Zoom()
        {
            Process[] processes = Process.GetProcessesByName("magnify");
            if (processes.Length > 0)
            {
                processes[0].CloseMainWindow();
            }
            else
            {
                Process.Start("magnify");
            }
        }

        /// <summary>
        /// Moves the bar window to the cursor, fixes its height at 20 and flips its visibility, so
        /// the same action both shows and hides it.
        /// </summary>
        private static void ShowFormBar()
        {
            FormMain.BarForm.Location = Cursor.Position;
            FormMain.BarForm.Height = 20;
            FormMain.BarForm.Visible = !FormMain.BarForm.Visible;
        }

        /// <summary>
        /// These actions all act on whichever window is in the foreground when they run.
        /// </summary>
        public static void HideToTaskbar()
        {
            FormMain.HideToTray(Tool.GetForegroundWindow());
        }

        /// <summary>
        /// The three topmost actions differ only in the mode value passed to Tool.SetTopMost.
        /// </summary>
        public static void TopmostTrue()
        {
            Tool.SetTopMost(Tool.GetForegroundWindow(), 0);
        }

        public static void TopmostFalse()
        {
            Tool.SetTopMost(Tool.GetForegroundWindow(), 1);
        }

        public static void SetTopmost()
        {
            Tool.SetTopMost(Tool.GetForegroundWindow(), -1);
        }

        public static void Square()
        {
            FormMain.SquareShow();
        }

        public static void ShowCustom()
        {
            // Opens the editor on the global section with no slot code and no entry.
            FormMain.ShowCustom("", "mouse+.exe", null);
        }

        /// <summary>
        /// Uses the file path of the foreground window's process, as does CopyFormPath.
        /// </summary>
        public static void Locate()
        {
            Tool.Locate(Tool.GetPathFromHandle(Tool.GetForegroundWindow(),true));
        }
        private static void CopyFormPath()
        {
            Clipboard.SetText(Tool.GetPathFromHandle(Tool.GetForegroundWindow(),true));
        }
        #region 窗体透明度
        /// <summary>
        /// Always restores full opacity, whatever the current value.
        /// </summary>
        public static void Opacity100()
        {
            Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
        }

        /// <summary>
        /// Works as a toggle: when the window reads 0 or 255 it is set to 90%, otherwise it goes
        /// back to 255. The level is 0.9 × 256 = 230.4, rounded to 230. The other percentage
        /// methods follow the same pattern, giving for example 128 at 50% and 26 at 10%.
        /// </summary>
        public static void Opacity90()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.9 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity80()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.8 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity70()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.7 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity60()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.6 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity50()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.5 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity40()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.4 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity30()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.3 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity20()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.2 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }
        public static void Opacity10()
        {
            int opacity = Tool.GetOpacity(Tool.GetForegroundWindow());
            if (opacity == 0 || opacity == 255)
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), (byte)Math.Round(0.1 * 256));
            }
            else
            {
                Tool.SetOpacity(Tool.GetForegroundWindow(), 255);
            }
        }

        #endregion



        #endregion
        #region 窗体样式
        /// <summary>
        /// Adds extended window style bits when the handle is created. The second bit and Opacity =
        /// 1 are applied only when IsXpOr2003 is true.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                System.Windows.Forms.CreateParams parms = base.CreateParams;
                parms.ExStyle |= 0x2000000;
                if (IsXpOr2003)
                {
                    parms.ExStyle |= 0x80000;
                    // This sets the form's Opacity property to fully opaque from inside the
                    // getter, every time the parameters are read on such a system.
                    Opacity = 1;
                }
                return parms;
            }
        }
        /// <summary>
        /// Returns true only when the platform is Win32NT, the major version is 5 and the minor
        /// version is not 0.
        /// </summary>
        private bool IsXpOr2003
        {
            get
            {

                OperatingSystem o = Environment.OSVersion;
                Version v = o.Version;
                if (o.Platform == PlatformID.Win32NT)
                {
                    if (v.Major == 5 && v.Minor != 0)
                    {
                        return true;

                    }
                    else
                    {
                        return false;

                    }

                }
                else
                {
                    return false;

                }

            }
        }
        


        #endregion
        #region 窗体设计
        private System.ComponentModel.IContainer components = null;
        private Panel PanelShow;
        private PictureBox ImageBox;
        private FlowLayoutPanel FlowImage;
        private FlowLayoutPanel FlowKey;
        private Label LabelImage;
        private Panel PanelBase;
        private Label LabelKey;
        private Label LabelRestart;
        private Label LabelSave;
        private Label LabelMethod;
        private FlowLayoutPanel FlowMethod;
        private Panel PanelName;
        private TextBox TextBoxName;
        private Label LabelExit;
        private Label LabelStart;
        private Label LabelUpdate;
        private Label LabelRun;
        private Panel PanelSupport;
        private FlowLayoutPanel FlowRun;
        private Label LabelMethodTag;
        private Label LabelKeyTag;
        private Label LabelRunTag;
        private FlowLayoutPanel FlowCircle;
        private FlowLayoutPanel FlowForm;
        private Panel PanelForm;
        private TextBox TextBoxForm;
        private Label LabelForm;
        private Label LabelCircle;
        private TextBox TextBoxMethod;
        private TextBox TextBoxRun;
        private Label LabelDelete;
        private Label LabelDisable;
        private Label LabelDrop;
        private Label LabelRight;
        private Label LabelMiddle;
        private Panel PanelCircle;
        private TextBox TextBoxCircle;
        private Label LabelExclude;
        private Label LabelMore;
        private Label LabelSimple;
        private TextBox TextBoxKey;
        private Label LabelFormHint;
        private Label LabelSquare;
        private FlowLayoutPanel FlowSquare;

        /// <summary>
        /// Disposes designer components; the controls added to the form are released by
        /// base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. The constructor, Style and Load override several of these
        /// values afterwards, including the border style, background color, title, and the docking
        /// and colors of the list panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelShow = new Panel();
            this.LabelSquare = new Label();
            this.LabelMore = new Label();
            this.LabelExclude = new Label();
            this.LabelRight = new Label();
            this.LabelMiddle = new Label();
            this.LabelSave = new Label();
            this.PanelCircle = new Panel();
            this.TextBoxCircle = new TextBox();
            this.LabelCircle = new Label();
            this.PanelForm = new Panel();
            this.TextBoxForm = new TextBox();
            this.LabelForm = new Label();
            this.LabelKeyTag = new Label();
            this.LabelRunTag = new Label();
            this.LabelMethodTag = new Label();
            this.PanelSupport = new Panel();
            this.TextBoxRun = new TextBox();
            this.TextBoxMethod = new TextBox();
            this.TextBoxKey = new TextBox();
            this.LabelRun = new Label();
            this.LabelStart = new Label();
            this.LabelUpdate = new Label();
            this.LabelExit = new Label();
            this.PanelName = new Panel();
            this.TextBoxName = new TextBox();
            this.LabelMethod = new Label();
            this.LabelRestart = new Label();
            this.LabelKey = new Label();
            this.LabelImage = new Label();
            this.ImageBox = new PictureBox();
            this.LabelSimple = new Label();
            this.FlowImage = new FlowLayoutPanel();
            this.FlowKey = new FlowLayoutPanel();
            this.PanelBase = new Panel();
            this.FlowSquare = new FlowLayoutPanel();
            this.LabelFormHint = new Label();
            this.LabelDelete = new Label();
            this.LabelDisable = new Label();
            this.LabelDrop = new Label();
            this.FlowForm = new FlowLayoutPanel();
            this.FlowCircle = new FlowLayoutPanel();
            this.FlowRun = new FlowLayoutPanel();
            this.FlowMethod = new FlowLayoutPanel();
            this.PanelShow.SuspendLayout();
            this.PanelCircle.SuspendLayout();
            this.PanelForm.SuspendLayout();
            this.PanelSupport.SuspendLayout();
            this.PanelName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageBox)).BeginInit();
            this.PanelBase.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelShow
            // 
            this.PanelShow.BackColor = Color.White;
            this.PanelShow.Controls.Add(this.LabelSquare);
            this.PanelShow.Controls.Add(this.LabelMore);
            this.PanelShow.Controls.Add(this.LabelExclude);
            this.PanelShow.Controls.Add(this.LabelRight);
            this.PanelShow.Controls.Add(this.LabelMiddle);
            this.PanelShow.Controls.Add(this.LabelSave);
            this.PanelShow.Controls.Add(this.PanelCircle);
            this.PanelShow.Controls.Add(this.LabelCircle);
            this.PanelShow.Controls.Add(this.PanelForm);
            this.PanelShow.Controls.Add(this.LabelForm);
            this.PanelShow.Controls.Add(this.LabelKeyTag);
            this.PanelShow.Controls.Add(this.LabelRunTag);
            this.PanelShow.Controls.Add(this.LabelMethodTag);
            this.PanelShow.Controls.Add(this.PanelSupport);
            this.PanelShow.Controls.Add(this.LabelRun);
            this.PanelShow.Controls.Add(this.LabelStart);
            this.PanelShow.Controls.Add(this.LabelUpdate);
            this.PanelShow.Controls.Add(this.LabelExit);
            this.PanelShow.Controls.Add(this.PanelName);
            this.PanelShow.Controls.Add(this.LabelMethod);
            this.PanelShow.Controls.Add(this.LabelRestart);
            this.PanelShow.Controls.Add(this.LabelKey);
            this.PanelShow.Controls.Add(this.LabelImage);
            this.PanelShow.Controls.Add(this.ImageBox);
            this.PanelShow.Controls.Add(this.LabelSimple);
            this.PanelShow.Dock = DockStyle.Top;
            this.PanelShow.Location = new Point(0, 0);
            this.PanelShow.Name = "PanelShow";
            this.PanelShow.Size = new Size(930, 139);
            this.PanelShow.TabIndex = 1;
            // 
            // LabelSquare
            // 
            this.LabelSquare.BackColor = Color.WhiteSmoke;
            this.LabelSquare.Location = new Point(342, 96);
            this.LabelSquare.Name = "LabelSquare";
            this.LabelSquare.Size = new Size(79, 30);
            this.LabelSquare.TabIndex = 33;
            this.LabelSquare.Text = "选择方框";
            this.LabelSquare.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelMore
            // 
            this.LabelMore.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelMore.BackColor = Color.Gray;
            this.LabelMore.ForeColor = Color.White;
            this.LabelMore.Location = new Point(761, 7);
            this.LabelMore.Name = "LabelMore";
            this.LabelMore.Size = new Size(81, 30);
            this.LabelMore.TabIndex = 31;
            this.LabelMore.Text = "软件说明";
            this.LabelMore.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelExclude
            // 
            this.LabelExclude.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelExclude.BackColor = Color.WhiteSmoke;
            this.LabelExclude.Location = new Point(92, 7);
            this.LabelExclude.Margin = new Padding(10, 10, 0, 0);
            this.LabelExclude.Name = "LabelExclude";
            this.LabelExclude.Size = new Size(126, 30);
            this.LabelExclude.TabIndex = 29;
            this.LabelExclude.Text = "排除当前进程的触发";
            this.LabelExclude.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelRight
            // 
            this.LabelRight.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelRight.BackColor = Color.WhiteSmoke;
            this.LabelRight.Location = new Point(231, 7);
            this.LabelRight.Name = "LabelRight";
            this.LabelRight.Size = new Size(134, 30);
            this.LabelRight.TabIndex = 28;
            this.LabelRight.Text = "禁用右键滑动触发轮盘";
            this.LabelRight.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelMiddle
            // 
            this.LabelMiddle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelMiddle.BackColor = Color.WhiteSmoke;
            this.LabelMiddle.Location = new Point(376, 7);
            this.LabelMiddle.Name = "LabelMiddle";
            this.LabelMiddle.Size = new Size(136, 30);
            this.LabelMiddle.TabIndex = 27;
            this.LabelMiddle.Text = "禁用中键点击触发方块";
            this.LabelMiddle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelSave
            // 
            this.LabelSave.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelSave.BackColor = Color.WhiteSmoke;
            this.LabelSave.Location = new Point(837, 96);
            this.LabelSave.Name = "LabelSave";
            this.LabelSave.Size = new Size(82, 30);
            this.LabelSave.TabIndex = 10;
            this.LabelSave.Text = "7、保存";
            this.LabelSave.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PanelCircle
            // 
            this.PanelCircle.BackColor = Color.WhiteSmoke;
            this.PanelCircle.Controls.Add(this.TextBoxCircle);
            this.PanelCircle.Location = new Point(255, 51);
            this.PanelCircle.Name = "PanelCircle";
            this.PanelCircle.Padding = new Padding(7);
            this.PanelCircle.Size = new Size(166, 30);
            this.PanelCircle.TabIndex = 0;
            // 
            // TextBoxCircle
            // 
            this.TextBoxCircle.BackColor = Color.WhiteSmoke;
            this.TextBoxCircle.BorderStyle = BorderStyle.None;
            this.TextBoxCircle.Dock = DockStyle.Fill;
            this.TextBoxCircle.Enabled = false;
            this.TextBoxCircle.Location = new Point(7, 7);
            this.TextBoxCircle.Margin = new Padding(0);
            this.TextBoxCircle.MaxLength = 200;
            this.TextBoxCircle.Name = "TextBoxCircle";
            this.TextBoxCircle.Size = new Size(152, 16);
            this.TextBoxCircle.TabIndex = 0;
            // 
            // LabelCircle
            // 
            this.LabelCircle.BackColor = Color.WhiteSmoke;
            this.LabelCircle.Location = new Point(252, 96);
            this.LabelCircle.Name = "LabelCircle";
            this.LabelCircle.Size = new Size(79, 30);
            this.LabelCircle.TabIndex = 26;
            this.LabelCircle.Text = "3、选择动作";
            this.LabelCircle.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PanelForm
            // 
            this.PanelForm.BackColor = Color.WhiteSmoke;
            this.PanelForm.Controls.Add(this.TextBoxForm);
            this.PanelForm.Location = new Point(118, 51);
            this.PanelForm.Name = "PanelForm";
            this.PanelForm.Padding = new Padding(7);
            this.PanelForm.Size = new Size(119, 30);
            this.PanelForm.TabIndex = 2;
            // 
            // TextBoxForm
            // 
            this.TextBoxForm.BackColor = Color.WhiteSmoke;
            this.TextBoxForm.BorderStyle = BorderStyle.None;
            this.TextBoxForm.Dock = DockStyle.Fill;
            this.TextBoxForm.Location = new Point(7, 7);
            this.TextBoxForm.Margin = new Padding(0);
            this.TextBoxForm.MaxLength = 200;
            this.TextBoxForm.Name = "TextBoxForm";
            this.TextBoxForm.Size = new Size(105, 16);
            this.TextBoxForm.TabIndex = 2;
            // 
            // LabelForm
            // 
            this.LabelForm.BackColor = Color.WhiteSmoke;
            this.LabelForm.Location = new Point(115, 96);
            this.LabelForm.Name = "LabelForm";
            this.LabelForm.Size = new Size(122, 30);
            this.LabelForm.TabIndex = 24;
            this.LabelForm.Text = "2、输入或选择进程";
            this.LabelForm.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelKeyTag
            // 
            this.LabelKeyTag.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LabelKeyTag.BackColor = Color.Gainsboro;
            this.LabelKeyTag.Location = new Point(693, 135);
            this.LabelKeyTag.Name = "LabelKeyTag";
            this.LabelKeyTag.Size = new Size(131, 4);
            this.LabelKeyTag.TabIndex = 22;
            this.LabelKeyTag.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelRunTag
            // 
            this.LabelRunTag.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LabelRunTag.BackColor = Color.Gainsboro;
            this.LabelRunTag.Location = new Point(551, 135);
            this.LabelRunTag.Name = "LabelRunTag";
            this.LabelRunTag.Size = new Size(131, 4);
            this.LabelRunTag.TabIndex = 21;
            this.LabelRunTag.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelMethodTag
            // 
            this.LabelMethodTag.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LabelMethodTag.BackColor = Color.Gainsboro;
            this.LabelMethodTag.Location = new Point(438, 135);
            this.LabelMethodTag.Name = "LabelMethodTag";
            this.LabelMethodTag.Size = new Size(102, 4);
            this.LabelMethodTag.TabIndex = 13;
            this.LabelMethodTag.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PanelSupport
            // 
            this.PanelSupport.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.PanelSupport.BackColor = Color.WhiteSmoke;
            this.PanelSupport.Controls.Add(this.TextBoxRun);
            this.PanelSupport.Controls.Add(this.TextBoxMethod);
            this.PanelSupport.Controls.Add(this.TextBoxKey);
            this.PanelSupport.Location = new Point(438, 51);
            this.PanelSupport.Name = "PanelSupport";
            this.PanelSupport.Padding = new Padding(7);
            this.PanelSupport.Size = new Size(386, 30);
            this.PanelSupport.TabIndex = 1;
            // 
            // TextBoxRun
            // 
            this.TextBoxRun.BackColor = Color.WhiteSmoke;
            this.TextBoxRun.BorderStyle = BorderStyle.None;
            this.TextBoxRun.Dock = DockStyle.Fill;
            this.TextBoxRun.Location = new Point(7, 7);
            this.TextBoxRun.Margin = new Padding(0);
            this.TextBoxRun.MaxLength = 200;
            this.TextBoxRun.Name = "TextBoxRun";
            this.TextBoxRun.Size = new Size(372, 16);
            this.TextBoxRun.TabIndex = 1;
            // 
            // TextBoxMethod
            // 
            this.TextBoxMethod.BackColor = Color.WhiteSmoke;
            this.TextBoxMethod.BorderStyle = BorderStyle.None;
            this.TextBoxMethod.Dock = DockStyle.Fill;
            this.TextBoxMethod.Location = new Point(7, 7);
            this.TextBoxMethod.Margin = new Padding(0);
            this.TextBoxMethod.MaxLength = 200;
            this.TextBoxMethod.Name = "TextBoxMethod";
            this.TextBoxMethod.Size = new Size(372, 16);
            this.TextBoxMethod.TabIndex = 1;
            // 
            // TextBoxKey
            // 
            this.TextBoxKey.BackColor = Color.WhiteSmoke;
            this.TextBoxKey.BorderStyle = BorderStyle.None;
            this.TextBoxKey.Dock = DockStyle.Fill;
            this.TextBoxKey.Location = new Point(7, 7);
            this.TextBoxKey.Margin = new Padding(0);
            this.TextBoxKey.MaxLength = 200;
            this.TextBoxKey.Name = "TextBoxKey";
            this.TextBoxKey.Size = new Size(372, 16);
            this.TextBoxKey.TabIndex = 1;
            // 
            // LabelRun
            // 
            this.LabelRun.BackColor = Color.WhiteSmoke;
            this.LabelRun.Location = new Point(551, 96);
            this.LabelRun.Name = "LabelRun";
            this.LabelRun.Size = new Size(131, 30);
            this.LabelRun.TabIndex = 20;
            this.LabelRun.Text = "5、输入或选择命令";
            this.LabelRun.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelStart
            // 
            this.LabelStart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelStart.BackColor = Color.WhiteSmoke;
            this.LabelStart.Location = new Point(525, 7);
            this.LabelStart.Name = "LabelStart";
            this.LabelStart.Size = new Size(91, 30);
            this.LabelStart.TabIndex = 18;
            this.LabelStart.Text = "设置开机启动";
            this.LabelStart.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelUpdate
            // 
            this.LabelUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelUpdate.BackColor = Color.WhiteSmoke;
            this.LabelUpdate.Location = new Point(628, 7);
            this.LabelUpdate.Name = "LabelUpdate";
            this.LabelUpdate.Size = new Size(62, 30);
            this.LabelUpdate.TabIndex = 17;
            this.LabelUpdate.Text = "更新";
            this.LabelUpdate.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelExit
            // 
            this.LabelExit.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelExit.BackColor = Color.WhiteSmoke;
            this.LabelExit.Location = new Point(853, 7);
            this.LabelExit.Name = "LabelExit";
            this.LabelExit.Size = new Size(66, 30);
            this.LabelExit.TabIndex = 16;
            this.LabelExit.Text = "退出";
            this.LabelExit.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PanelName
            // 
            this.PanelName.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.PanelName.BackColor = Color.WhiteSmoke;
            this.PanelName.Controls.Add(this.TextBoxName);
            this.PanelName.Location = new Point(837, 51);
            this.PanelName.Name = "PanelName";
            this.PanelName.Padding = new Padding(7);
            this.PanelName.Size = new Size(82, 30);
            this.PanelName.TabIndex = 1;
            // 
            // TextBoxName
            // 
            this.TextBoxName.BackColor = Color.WhiteSmoke;
            this.TextBoxName.BorderStyle = BorderStyle.None;
            this.TextBoxName.Dock = DockStyle.Fill;
            this.TextBoxName.Location = new Point(7, 7);
            this.TextBoxName.Margin = new Padding(0);
            this.TextBoxName.MaxLength = 5;
            this.TextBoxName.Name = "TextBoxName";
            this.TextBoxName.Size = new Size(68, 16);
            this.TextBoxName.TabIndex = 0;
            // 
            // LabelMethod
            // 
            this.LabelMethod.BackColor = Color.WhiteSmoke;
            this.LabelMethod.Location = new Point(438, 96);
            this.LabelMethod.Name = "LabelMethod";
            this.LabelMethod.Size = new Size(102, 30);
            this.LabelMethod.TabIndex = 12;
            this.LabelMethod.Text = "4、选择方法";
            this.LabelMethod.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelRestart
            // 
            this.LabelRestart.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelRestart.BackColor = Color.WhiteSmoke;
            this.LabelRestart.Location = new Point(701, 7);
            this.LabelRestart.Name = "LabelRestart";
            this.LabelRestart.Size = new Size(50, 30);
            this.LabelRestart.TabIndex = 11;
            this.LabelRestart.Text = "重启";
            this.LabelRestart.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelKey
            // 
            this.LabelKey.BackColor = Color.WhiteSmoke;
            this.LabelKey.Location = new Point(693, 96);
            this.LabelKey.Name = "LabelKey";
            this.LabelKey.Size = new Size(131, 30);
            this.LabelKey.TabIndex = 5;
            this.LabelKey.Text = "6、输入或选择组合键";
            this.LabelKey.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelImage
            // 
            this.LabelImage.BackColor = Color.WhiteSmoke;
            this.LabelImage.Location = new Point(12, 96);
            this.LabelImage.Name = "LabelImage";
            this.LabelImage.Size = new Size(89, 30);
            this.LabelImage.TabIndex = 4;
            this.LabelImage.Text = "1、重选图标";
            this.LabelImage.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // ImageBox
            // 
            this.ImageBox.Location = new Point(38, 45);
            this.ImageBox.Name = "ImageBox";
            this.ImageBox.Size = new Size(40, 40);
            this.ImageBox.SizeMode = PictureBoxSizeMode.Zoom;
            this.ImageBox.TabIndex = 0;
            this.ImageBox.TabStop = false;
            // 
            // LabelSimple
            // 
            this.LabelSimple.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.LabelSimple.BackColor = Color.WhiteSmoke;
            this.LabelSimple.Location = new Point(12, 7);
            this.LabelSimple.Margin = new Padding(10, 10, 0, 0);
            this.LabelSimple.Name = "LabelSimple";
            this.LabelSimple.Size = new Size(70, 30);
            this.LabelSimple.TabIndex = 32;
            this.LabelSimple.Text = "禁用图标";
            this.LabelSimple.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FlowImage
            // 
            this.FlowImage.BackColor = Color.White;
            this.FlowImage.Location = new Point(192, 199);
            this.FlowImage.Name = "FlowImage";
            this.FlowImage.Size = new Size(100, 100);
            this.FlowImage.TabIndex = 2;
            // 
            // FlowKey
            // 
            this.FlowKey.Location = new Point(315, 199);
            this.FlowKey.Name = "FlowKey";
            this.FlowKey.Size = new Size(100, 100);
            this.FlowKey.TabIndex = 3;
            // 
            // PanelBase
            // 
            this.PanelBase.Controls.Add(this.FlowSquare);
            this.PanelBase.Controls.Add(this.LabelFormHint);
            this.PanelBase.Controls.Add(this.LabelDelete);
            this.PanelBase.Controls.Add(this.LabelDisable);
            this.PanelBase.Controls.Add(this.LabelDrop);
            this.PanelBase.Controls.Add(this.FlowForm);
            this.PanelBase.Controls.Add(this.FlowCircle);
            this.PanelBase.Controls.Add(this.FlowRun);
            this.PanelBase.Controls.Add(this.FlowMethod);
            this.PanelBase.Controls.Add(this.FlowImage);
            this.PanelBase.Controls.Add(this.FlowKey);
            this.PanelBase.Dock = DockStyle.Fill;
            this.PanelBase.Location = new Point(0, 139);
            this.PanelBase.Name = "PanelBase";
            this.PanelBase.Size = new Size(930, 461);
            this.PanelBase.TabIndex = 3;
            // 
            // FlowSquare
            // 
            this.FlowSquare.Location = new Point(568, 89);
            this.FlowSquare.Name = "FlowSquare";
            this.FlowSquare.Size = new Size(100, 100);
            this.FlowSquare.TabIndex = 25;
            // 
            // LabelFormHint
            // 
            this.LabelFormHint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.LabelFormHint.AutoSize = true;
            this.LabelFormHint.BackColor = Color.White;
            this.LabelFormHint.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.LabelFormHint.ForeColor = Color.Red;
            this.LabelFormHint.Location = new Point(12, 431);
            this.LabelFormHint.Name = "LabelFormHint";
            this.LabelFormHint.Size = new Size(330, 21);
            this.LabelFormHint.TabIndex = 24;
            this.LabelFormHint.Text = "没有出现的进程，自己在文本框手动输入即可";
            // 
            // LabelDelete
            // 
            this.LabelDelete.BackColor = Color.WhiteSmoke;
            this.LabelDelete.Location = new Point(12, 17);
            this.LabelDelete.Margin = new Padding(10, 10, 0, 0);
            this.LabelDelete.Name = "LabelDelete";
            this.LabelDelete.Size = new Size(145, 30);
            this.LabelDelete.TabIndex = 21;
            this.LabelDelete.Text = "重置当前选中触发器";
            this.LabelDelete.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelDisable
            // 
            this.LabelDisable.BackColor = Color.WhiteSmoke;
            this.LabelDisable.Location = new Point(10, 60);
            this.LabelDisable.Margin = new Padding(10, 10, 0, 0);
            this.LabelDisable.Name = "LabelDisable";
            this.LabelDisable.Size = new Size(145, 30);
            this.LabelDisable.TabIndex = 22;
            this.LabelDisable.Text = "禁用当前选中触发器";
            this.LabelDisable.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // LabelDrop
            // 
            this.LabelDrop.BackColor = Color.WhiteSmoke;
            this.LabelDrop.Location = new Point(10, 105);
            this.LabelDrop.Margin = new Padding(10, 10, 0, 0);
            this.LabelDrop.Name = "LabelDrop";
            this.LabelDrop.Size = new Size(145, 30);
            this.LabelDrop.TabIndex = 23;
            this.LabelDrop.Text = "删除当前进程触发器";
            this.LabelDrop.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // FlowForm
            // 
            this.FlowForm.Location = new Point(443, 89);
            this.FlowForm.Name = "FlowForm";
            this.FlowForm.Size = new Size(100, 100);
            this.FlowForm.TabIndex = 7;
            // 
            // FlowCircle
            // 
            this.FlowCircle.Location = new Point(443, 199);
            this.FlowCircle.Name = "FlowCircle";
            this.FlowCircle.Size = new Size(100, 100);
            this.FlowCircle.TabIndex = 6;
            // 
            // FlowRun
            // 
            this.FlowRun.Location = new Point(315, 89);
            this.FlowRun.Name = "FlowRun";
            this.FlowRun.Size = new Size(100, 100);
            this.FlowRun.TabIndex = 5;
            // 
            // FlowMethod
            // 
            this.FlowMethod.Location = new Point(192, 89);
            this.FlowMethod.Name = "FlowMethod";
            this.FlowMethod.Size = new Size(100, 100);
            this.FlowMethod.TabIndex = 4;
            // 
            // FormCustom
            // 
            this.AutoScaleDimensions = new SizeF(7F, 17F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(930, 600);
            this.Controls.Add(this.PanelBase);
            this.Controls.Add(this.PanelShow);
            this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(3, 4, 3, 4);
            this.Name = "FormCustom";
            this.Text = "FormCustom";
            this.PanelShow.ResumeLayout(false);
            this.PanelCircle.ResumeLayout(false);
            this.PanelCircle.PerformLayout();
            this.PanelForm.ResumeLayout(false);
            this.PanelForm.PerformLayout();
            this.PanelSupport.ResumeLayout(false);
            this.PanelSupport.PerformLayout();
            this.PanelName.ResumeLayout(false);
            this.PanelName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImageBox)).EndInit();
            this.PanelBase.ResumeLayout(false);
            this.PanelBase.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
