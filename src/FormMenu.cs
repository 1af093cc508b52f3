/*
 * A popup tool window lists 26 UserMenu items in a scrolling FlowLayoutPanel and draws its own
 * narrow slider, PanelSlide, in place of a scrollbar. SlideSize sets the slider's height from the
 * ratio of the visible height to the content height. SlideSite moves the slider to follow the
 * scroll value, and SlidePosition scrolls the list to follow a dragged slider. The mouse wheel and
 * Tab jump between the top and the bottom, and TabState is shared between them. The window hides
 * on Esc, on losing activation and on a user close, and some window messages go to Tool instead of
 * the base handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
 
namespace Grid
{
    /// <summary>
    /// Carries a message with an optional point and index; the shorter constructors leave Position
    /// as Point.Empty and Index as 0.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public String Message{ get; set; }
        public Point Position { get; set; }
        public int Index { get; set; }
        public StringEventArgs(String message, Point position, int index) { this.Message = message; this.Position = position; this.Index = index; }
        public StringEventArgs(String message) { this.Message = message; }
        public StringEventArgs() { }
    }
    public class FormMenu : Form
    {
        public FormMenu(String name=null)
        {
            // InitializeComponent has to run first, because PageLoad and ParentLoad use
            // FlowParent, PanelSlide and PanelFrame.
            InitializeComponent();
            PageLoad(); ParentLoad();
        }
        private void ParentLoad()
        {
            String[] code = { "A", "B", "C", "D", "E", "F", "G", "H", "I", "J", "K", "L", "M", "N", "O", "P", "Q", "R", "S", "T", "U", "V", "W", "X", "Y", "Z" };
            foreach (String name in code)
            {
                UserMenu userMenu = new UserMenu(name + "：最多五个字");
                // A "Mouse" key from an item's EventItem makes the slider show or hide.
                userMenu.EventItem += Parent_EventItem; userMenu.TabStop = false; userMenu.GotFocus += Parent_GotFocus;
                this.FlowParent.Controls.Add(userMenu);
            }
            // PageLoad has already added FormMenu_Load, so the size is set to 120×390 before
            // Parent_Load sizes the slider from it. Both KeyUp handlers run on every key.
            KeyUp += Parent_KeyUp; Load += Parent_Load;
            PanelSlide.MouseDown += PanelSlide_MouseDown; PanelSlide.MouseMove += PanelSlide_MouseMove; PanelSlide.MouseLeave += PanelSlide_MouseLeave;
            FlowParent.MouseWheel += FlowParent_MouseWheel; FlowParent.Resize += FlowParent_Resize;
        }
        //滑块：尺寸
        private void FlowParent_Resize(object sender, EventArgs e) { SlideSize(); SlideSite(); }
        /// <summary>
        /// The offset of the press inside the slider, kept so that a drag holds the same grip
        /// point.
        /// </summary>
        private int GapMouse = 0;               //滑块：点击处到顶端距离
        //滑块：鼠标滚动
        private void FlowParent_MouseWheel(object sender, MouseEventArgs e)
        {
            FlowParent.SuspendLayout();                 //暂停布局

            // There is no step size: any upward delta goes to the top and any downward delta goes
            // toward the bottom, and TabState records which end was reached.
            if (e.Delta > 0) { FlowParent.AutoScrollPosition = new Point(0, 0); TabState = false; }
            else { FlowParent.AutoScrollPosition = new Point(0, FlowParent.Height); TabState = true; }
            SlideSite();                            //滑块：坐标

            FlowParent.ResumeLayout();                  //继续布局
        }
        //父键：准备就绪
        private void Parent_EventItem(String key, String value)
        {
            if(key=="Mouse") SlideVisible();
        }
        //滑块：離开时消失
        private void PanelSlide_MouseLeave(object sender, EventArgs e) { SlideVisible(); }
        //滑块：拖动
        private void PanelSlide_MouseMove(object sender, MouseEventArgs e) { if (e.Button == MouseButtons.Left) { SlidePosition(); } }
        /// <summary>
        /// Left-drag moves are handled without the mouse being captured here, so GapMouse keeps
        /// whatever offset the last press gave.
        /// </summary>
        private void PanelSlide_MouseDown(object sender, MouseEventArgs e) { GapMouse = e.Y; }
        //获得焦点：父控件背景色
        private void Parent_GotFocus(object sender, EventArgs e)
        {
            // The item that gained focus is painted SkyBlue and every other UserMenu is painted
            // White, so only one item is highlighted.
            UserMenu userMenu = sender as UserMenu;
            foreach (Control control in FlowParent.Controls)
            {
                if (control is UserMenu)
                {
                    if (control == userMenu) { control.BackColor = Color.SkyBlue; control.Focus(); }
                    else { control.BackColor = Color.White; }
                }
            }
        }
        //键盘控制
        private bool TabState = false;
        private void Parent_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F10)
            {
                foreach (Control c in FlowParent.Controls)
                {
                    // F10 moves the child at index 8 (the ninth item) to index 0 so that it is
                    // listed first.
                    if (FlowParent.Controls.IndexOf(c) == 8) { c.Top = 0; FlowParent.Controls.SetChildIndex(c, 0); }
                }
                e.Handled = true;
                // Each F10 press switches TopMost on or off.
                if (this.TopMost) this.TopMost = false;
                else this.TopMost = true;
            }
        }
        //鼓起窗体
        private void Parent_Load(object sender, EventArgs e) { SlideSize(); }
        //滑块：可见_鼠标移出
        private void SlideVisible()
        {
            // PanelFrame sits at (0,0) on the form, so its Bounds and the form's client
            // coordinates match.
            if (PanelFrame.Bounds.Contains(this.PointToClient(Control.MousePosition))) PanelSlide.Visible = true;
            else PanelSlide.Visible = false;
        }
        //设置滑块：坐标
        private void SlideSite()
        {
            // With a scroll value of 390 and a Maximum of 780, the percent is 0.5, so on a 390px
            // panel the slider's Top is 195.
            double percent = (double)FlowParent.VerticalScroll.Value / FlowParent.VerticalScroll.Maximum;
            PanelSlide.Top = (int)(FlowParent.Height * percent);
        }
        //设置滑块：尺寸
        private void SlideSize()
        {
            // Height squared over content height: 390*390/780 gives a 195px slider. When the
            // content fits, the result equals Height and is set to 0, so no slider is drawn.
            double height = FlowParent.Height * (double)FlowParent.Size.Height / FlowParent.DisplayRectangle.Height;
            if (height >= FlowParent.Height) height = 0; PanelSlide.Height = (int)height;
        }
        //设置滑块：移动
        private void SlidePosition()
        {
            // For a mouse Y of 150 and a GapMouse of 20, the slider Top is 130 before clamping.
            int position = FlowParent.PointToClient(Control.MousePosition).Y-GapMouse;      //真实坐标减去偏移量
            // The slider is kept within 0 and Height minus its own height, so it never leaves the
            // panel.
            if (position < 0) position = 0;
            else if (position > FlowParent.Height - PanelSlide.Height) position = FlowParent.Height - PanelSlide.Height;
            PanelSlide.Top = position;
            FlowParent.SuspendLayout();             //暂停布局
            // The slider's fraction of the height is mapped onto the content height: 130/390*780
            // gives 260, which is then clamped to the scroll range.
            int value = (int)(((double)PanelSlide.Top / FlowParent.Height) * FlowParent.DisplayRectangle.Height);
            if (value < FlowParent.VerticalScroll.Minimum) value = FlowParent.VerticalScroll.Minimum;
            else if (value > FlowParent.VerticalScroll.Maximum) value = FlowParent.VerticalScroll.Maximum;
            FlowParent.VerticalScroll.Value = value;
            FlowParent.ResumeLayout();              //继续布局
        }
        //设置页面
        private void PageLoad()
        {
            this.DoubleBuffered = true; //双缓冲（绘制的线条会闪烁）
            //双缓冲；任何时候无论控件是否可见，父容器都会递归地将子控件的DoubleBuffer都设置为True；设置LabelText不闪烁
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                    ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);

            // The caller sets Location, because the window does not position itself.
            StartPosition = FormStartPosition.Manual;
            // KeyPreview sends key events to the form before they reach the focused item, so Esc,
            // Tab and F10 still work.
            KeyPreview = true;
            FlowParent.AutoScroll = true; FlowParent.AutoSize=false;
            ShowInTaskbar = false;
            Text = FormMain.Code;//窗体文本
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);//获取执行文件相关联的图标
            // This replaces the None border set by InitializeComponent.
            FormBorderStyle = FormBorderStyle.SizableToolWindow;//窗体边框：工具窗体
            Tool.SetCaption(Handle, -16, 0);
            Load += FormMenu_Load; Deactivate += FormMenu_Deactivate;
            KeyUp += FormMenu_KeyUp; VisibleChanged += FormMenu_VisibleChanged;
            FormClosing += FormMenu_FormClosing;
        }
        //表单：關閉：隱藏
        private void FormMenu_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A user's close is cancelled and the window only hides, so the same instance can be
            // shown again. Shutdown, logoff and an application exit close it.
            if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; this.Hide(); }
        }
        //可见改变：滚动条重置，滑块定位
        private void FormMenu_VisibleChanged(object sender, EventArgs e)
        {
            // Every time it is shown, the list starts at the top, the next Tab goes down, and the
            // slider is placed to match.
            if (this.Visible) { FlowParent.AutoScrollPosition = new Point(0, 0); TabState = false; SlideSite(); }
        }
        //键盘控制
        private void FormMenu_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key released is written to the console.
            Console.WriteLine(e.KeyData);           //测试键盘上的所有键对应的虚拟码值
            switch (e.KeyData)
            {
                case Keys.Escape: this.Hide(); break;               //ESC：隐藏
                case Keys.Tab:
                    FlowParent.SuspendLayout();                 //暂停布局
                    // Tab switches between the ends using the same TabState as the wheel. If the
                    // wheel left the list at the bottom, the next Tab goes to the top.
                    if (TabState) { FlowParent.AutoScrollPosition = new Point(0, 0); TabState = false; }
                    else { FlowParent.AutoScrollPosition = new Point(0, FlowParent.Height); TabState = true; }
                    SlideSite();                            //滑块：坐标

                    FlowParent.ResumeLayout();                  //继续布局
                    break;
                case Keys.A: case Keys.B: case Keys.C: case Keys.D: case Keys.E: case Keys.F: case Keys.G:
                case Keys.H: case Keys.I: case Keys.J: case Keys.K: case Keys.L: case Keys.M: case Keys.N:
                case Keys.O: case Keys.P: case Keys.Q: case Keys.R: case Keys.S: case Keys.T: case Keys.U:
                case Keys.V: case Keys.W: case Keys.X: case Keys.Y: case Keys.Z:
                    break;
            }
        }
        /// <summary>
        /// The menu hides as soon as another window becomes active.
        /// </summary>
        private void FormMenu_Deactivate(object sender, EventArgs e) { this.Hide(); }
        //表单：加载完成事件
        private void FormMenu_Load(object sender, EventArgs e) { Size = new Size(120, 390); }

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                // These two messages go only to Tool and never to base.WndProc, and every other
                // message takes the default path.
                case 0x46: Tool.LimitMove(this, m, false, 1);/*边界限制_移动*/ break;
                case 0x85: Tool.Shadow(this,1); break;/*阴影*/
                default: base.WndProc(ref m); break;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// The frame is 120px wide and FlowParent is 137px, so the right part of FlowParent falls
        /// outside PanelFrame and is not shown. The 5px slider at x=115 covers the frame's right
        /// edge, and because it is added first it sits above FlowParent.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelSlide = new System.Windows.Forms.Panel();
            this.PanelFrame = new System.Windows.Forms.Panel();
            this.FlowParent = new System.Windows.Forms.FlowLayoutPanel();
            this.PanelFrame.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelSlide
            // 
            this.PanelSlide.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PanelSlide.BackColor = System.Drawing.Color.LightGray;
            this.PanelSlide.Location = new System.Drawing.Point(115, 0);
            this.PanelSlide.Margin = new System.Windows.Forms.Padding(0);
            this.PanelSlide.Name = "PanelSlide";
            this.PanelSlide.Size = new System.Drawing.Size(5, 100);
            this.PanelSlide.TabIndex = 2;
            // 
            // PanelFrame
            // 
            this.PanelFrame.Controls.Add(this.PanelSlide);
            this.PanelFrame.Controls.Add(this.FlowParent);
            this.PanelFrame.Location = new System.Drawing.Point(0, 0);
            this.PanelFrame.Name = "PanelFrame";
            this.PanelFrame.Size = new System.Drawing.Size(120, 390);
            this.PanelFrame.TabIndex = 3;
            // 
            // FlowParent
            // 
            this.FlowParent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FlowParent.BackColor = System.Drawing.Color.White;
            this.FlowParent.Location = new System.Drawing.Point(0, 0);
            this.FlowParent.Margin = new System.Windows.Forms.Padding(0);
            this.FlowParent.Name = "FlowParent";
            this.FlowParent.Size = new System.Drawing.Size(137, 390);
            this.FlowParent.TabIndex = 1;
            // 
            // FormMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 390);
            this.Controls.Add(this.PanelFrame);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormMenu";
            this.Text = "Form2";
            this.PanelFrame.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// This is the drawn slider, not a native scrollbar. Its Height and Top are set in code.
        /// </summary>
        private Panel PanelSlide;
        private Panel PanelFrame;
        /// <summary>
        /// Holds the UserMenu items. AutoScroll is set on in PageLoad.
        /// </summary>
        private FlowLayoutPanel FlowParent;
    }
}
