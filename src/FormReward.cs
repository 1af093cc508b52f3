/*
 * Shows the _Reward bitmap centred in a white, topmost 700×350 window that opens at the centre of
 * the screen and does not take activation. Clicking anywhere on the form disposes it and forces a
 * garbage collection, so the instance cannot be shown again. Its message handler passes position
 * changes through Tool.LimitMove and handles non-client painting with Tool.Shadow.
 */
namespace Grid
{
    using Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormReward : Form
    {
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int GWL_STYLE = -16;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private const int WM_NCPAINT = 0x0085;
        private IContainer components;

        public FormReward()
        {
            this.InitializeComponent();
            this.StyleLoad();
            this.Click += new System.EventHandler(this.FormReward_Click);
        }

        private void StyleLoad()
        {
            DoubleBuffered = true;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Opacity = 1;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            Tool.SetCaption(Handle, GWL_STYLE, 0);
            Size = new Size(700, 350);
            BackColor = System.Drawing.Color.White;
            TopMost = true;
            ShowInTaskbar = false;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Disposes the form instead of hiding it, so a new instance is needed to show it again.
        /// </summary>
        private void FormReward_Click(object sender, EventArgs e)
        {
            base.Dispose();
            GC.Collect();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _CreateParams = base.CreateParams;
                _CreateParams.ExStyle |= WS_EX_NOACTIVATE;
                return _CreateParams;
            }
        }

        /// <summary>
        /// WM_NCPAINT goes to Tool.Shadow and is not passed on, so the default frame painting is
        /// skipped. WM_WINDOWPOSCHANGING goes through Tool.LimitMove before the default handling.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg != WM_WINDOWPOSCHANGING)
            {
                if (m.Msg == WM_NCPAINT)
                {
                    Tool.Shadow(this, 1);
                    return;
                }
            }
            else
            {
                Tool.LimitMove(this, m, false, 1);
                base.WndProc(ref m);
                return;
            }
            base.WndProc(ref m);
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
            BackgroundImage = Resources._Reward;
            BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            ClientSize = new System.Drawing.Size(700, 350);
            Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            Name = "FormReward";
            Text = "FormReward";
            ResumeLayout(false);
        }
    }
}
