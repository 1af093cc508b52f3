/*
 * Shows a small borderless, always-on-top strip with the current upload and download rates of
 * every network adapter found at startup. A one-second timer runs only while the strip is visible.
 * Each tick calls NetworkLoad, which sums the adapters' byte counters and subtracts the totals
 * kept from the previous tick. SpeedDisplay formats the two differences into static strings, and
 * the tick copies them into the labels. The timer, the last totals, the adapter list and the drag
 * anchor are static, so every instance shares them.
 */
namespace Grid
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Net.NetworkInformation;
    using System.Windows.Forms;

    public class FormBar : Form
    {
        public FormBar()
        {
            this.components = null;
            // InitializeComponent must run first, because StyleLoad uses PanelBase and replaces
            // the border style and size that InitializeComponent sets.
            this.InitializeComponent();
            StyleLoad();
            this.MouseDown += new MouseEventHandler(this.FormBar_MouseDown);
            this.MouseMove += new MouseEventHandler(this.FormBar_MouseMove);
            this.VisibleChanged += new EventHandler(this.FormBar_VisibleChanged);
            this.MouseUp += new MouseEventHandler(this.FormBar_MouseUp);
            this.DoubleClick += new EventHandler(this.FormBar_DoubleClick);
            _Timer.Tick += new EventHandler(this.Timer_Tick);
            // With a one-second interval, the counter differences that NetworkLoad computes are
            // bytes per second.
            _Timer.Interval = 1000;
        }

        private void StyleLoad()
        {
            this.DoubleBuffered = true;
            Tool.SetEnabled(this.PanelBase, false);
            base.Opacity = 0.8;
            base.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            base.ShowInTaskbar = false;
            Tool.SetCaption(base.Handle, -16, 0);
            base.Size = new Size(120, 20);
            base.BackColor = Color.White;
            base.TopMost = true;
            base.ShowInTaskbar = false;
            base.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        private void FormBar_DoubleClick(object sender, EventArgs e)
        {
            this.Hide();
        }

        private void FormBar_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void FormBar_VisibleChanged(object sender, EventArgs e)
        {
            // Sampling runs only while the strip is visible, so hiding it with a double click
            // stops the timer; the totals are cleared so the first tick after showing it reads
            // "0K/s" instead of the whole hidden period.
            _Timer.Enabled = this.Visible;
            if (!this.Visible) LastSend = LastReceived = 0.0;
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            // NetworkLoad has to run before the labels are set, since it is what refreshes the two
            // static strings.
            NetworkLoad();
            this.LabelUpload.Text = StringUpload;
            this.LabelDownload.Text = StringDownload;
        }

        private void FormBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
            {
                // Moves the form by the cursor's offset from the press point; pressed at (10, 5)
                // and now at (14, 5), the strip shifts 4 pixels right. Either button drags.
                base.Location = new Point(base.Location.X + e.X - PointMouse.X, base.Location.Y + e.Y - PointMouse.Y);
            }
        }

        private void FormBar_MouseDown(object sender, MouseEventArgs e)
        {
            base.TopMost = true;
            // Stores the press point in client coordinates as the anchor that FormBar_MouseMove
            // measures from.
            PointMouse = new Point(e.X, e.Y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.Clear(this.BackColor);
            e.Dispose();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams create_Params = base.CreateParams;       
                create_Params.ExStyle = create_Params.ExStyle | 134217728;
                return create_Params;
            }
        }


        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x85:
                    Tool.Shadow(this, 1);
                    return;

                case 0x46:
                    Tool.LimitMove(this, m, false, 1);
                    base.WndProc(ref m);
                    return;
            }
            base.WndProc(ref m);
        }

        public static void NetworkLoad()
        {
            double sent = 0.0;
            double received = 0.0;
            // The adapter list is read once, when the type is initialized, so adapters that appear
            // later are never counted.
            foreach (NetworkInterface adapter in networkAdapterArray)
            {
                // The counters are cumulative, so only the difference between two ticks gives a
                // rate.
                sent += adapter.GetIPStatistics().BytesSent;
                received += adapter.GetIPStatistics().BytesReceived;
            }
            // Zero totals mean there is no earlier sample, either on the first tick or after
            // FormBar_VisibleChanged cleared them, so a placeholder is shown instead of the raw
            // cumulative count.
            if ((LastSend == 0.0) && (LastReceived == 0.0))
            {
                StringUpload = StringDownload = "0K/s";
            }
            else
            {
                StringUpload = SpeedDisplay(sent - LastSend);
                StringDownload = SpeedDisplay(received - LastReceived);
            }
            LastSend = sent;
            LastReceived = received;
        }

        public static string SpeedDisplay(double speed)
        {
            // Rates above 1024 × 1024 bytes are shown in M with one decimal, and smaller ones in
            // whole K; 2621440 bytes gives 2.5M/s and 51200 bytes gives 50K/s.
            if (speed > (unit * unit))
            {
                return ((speed / unit) / unit).ToString("0.0M/s");
            }
            return (speed / unit).ToString("0K/s");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The two 0x37-pixel labels are docked left and right and together fill the 110-pixel
        /// panel, which sits 5 pixels in from the left of the 120-pixel client area; upload is on
        /// the left and download on the right.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelBase = new Panel();
            this.LabelUpload = new Label();
            this.LabelDownload = new Label();
            this.PanelBase.SuspendLayout();
            base.SuspendLayout();
            this.PanelBase.Controls.Add(this.LabelDownload);
            this.PanelBase.Controls.Add(this.LabelUpload);
            this.PanelBase.Location = new Point(5, 0);
            this.PanelBase.Margin = new Padding(0, 0, 0, 0);
            this.PanelBase.Name = "PanelBase";
            this.PanelBase.Size = new Size(110, 20);
            this.PanelBase.TabIndex = 0;
            this.LabelUpload.Dock = DockStyle.Left;
            this.LabelUpload.Location = new Point(0, 0);
            this.LabelUpload.Margin = new Padding(0, 0, 0, 0);
            this.LabelUpload.Name = "LabelUpload";
            this.LabelUpload.Size = new Size(0x37, 20);
            this.LabelUpload.TabIndex = 0;
            this.LabelUpload.Text = "0K/s";
            this.LabelUpload.TextAlign = ContentAlignment.MiddleCenter;
            this.LabelDownload.Dock = DockStyle.Right;
            this.LabelDownload.Location = new Point(0x37, 0);
            this.LabelDownload.Margin = new Padding(0);
            this.LabelDownload.Name = "LabelDownload";
            this.LabelDownload.Size = new Size(0x37, 20);
            this.LabelDownload.TabIndex = 1;
            this.LabelDownload.Text = "0K/s";
            this.LabelDownload.TextAlign = ContentAlignment.MiddleCenter;
            this.AutoScaleDimensions = new SizeF(7f, 17f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(120, 20);
            base.Controls.Add(this.PanelBase);
            base.Font = new System.Drawing.Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(3, 4, 3, 4);
            base.Name = "FormBar";
            this.Text = "FormBar";
            this.PanelBase.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        public static string StringUpload;
        public static string StringDownload;
        private IContainer components;
        private static Timer _Timer = new Timer();
        private static Point PointMouse = new Point(0, 0);
        private Panel PanelBase;
        private static NetworkInterface[] networkAdapterArray = NetworkInterface.GetAllNetworkInterfaces();
        private static double unit = 1024.0;
        private Label LabelDownload;
        private Label LabelUpload;
        public static double LastSend = 0.0;
        public static double LastReceived = 0.0;
    }
}
