/*
 * A small square window opened at the cursor by FormMain.SquareShow. While it is visible it
 * confines the cursor to its bounds, and wheel turns or button releases on its edges and corners
 * run actions from UserSquare. Jump maps the pointer position to one of eight border zones and the
 * input to one of four codes per zone. Attack then finds the UserSquare.ListSquare entry whose
 * Form equals that code and runs it the way FormMain.Attack does. Clicking the centre panel opens
 * the editor, and moving the mouse out of the window hides it.
 */
namespace Grid
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FormSquare : Form
    {
        private const int WS_EX_NOACTIVATE = 0x08000000;
        private const int WM_WINDOWPOSCHANGING = 0x0046;
        private IContainer components;
        private Panel PanelCore;
        /// <summary>
        /// Width in pixels of the border band that Jump treats as an edge.
        /// </summary>
        private readonly int gap = 5;
        /// <summary>
        /// Size applied on Load; FormMain.SquareShow also uses it to centre the window, 25 pixels
        /// each way for 50×50.
        /// </summary>
        public static System.Drawing.Size FormSize = new System.Drawing.Size(50, 50); 

        public FormSquare()
        {
            InitializeComponent();
            ShowInTaskbar = false;
            // Red is both the transparency key and the panel colour, so the centre is see-through
            // and only the Gainsboro border shows.
            TransparencyKey = System.Drawing.Color.Red;
            BackColor = System.Drawing.Color.Gainsboro;
            PanelCore.BackColor = System.Drawing.Color.Red;
            StartPosition = FormStartPosition.Manual;
            Top = Cursor.Position.Y - FormSize.Height / 2;
            Left = Cursor.Position.X - FormSize.Width / 2;
            MouseLeave += new EventHandler(FormSquare_MouseLeave);
            Load += new System.EventHandler(FormSquare_Load);
            VisibleChanged += new System.EventHandler(FormSquare_VisibleChanged);
            MouseWheel += new System.Windows.Forms.MouseEventHandler(FormSquare_MouseWheel);
            MouseUp += new MouseEventHandler(FormSquare_MouseUp);
            TopMost = true;

            PanelCore.Click += new EventHandler(PanelCore_Click);
        }

        private void PanelCore_Click(object sender, EventArgs e)
        {
            Hide();
            FormMain.ShowCustom("", FormMain.Section);
        }

        /// <summary>
        /// Corners are tested first: top-left uses codes 0–3, top-right 8–11, bottom-left 20–23,
        /// bottom-right 28–31. Edges follow: top 4–7, bottom 24–27, left 12–15, right 16–19. Within
        /// each block the offsets are 0 for wheel up, 1 for wheel down or zero delta, 2 for left
        /// and 3 for right. The interior and other buttons do nothing. For example, a left release
        /// at (48,20) on a 50×50 window is on the right edge and gives code 18.
        /// </summary>
        private void Jump(MouseEventArgs e)
        {
            if (e.X <= gap)
            {
                if (e.Y <= gap)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        if (e.Delta > 0)
                        {
                            Attack(UserSquare.SquareCode[0]);
                        }
                        else
                        {
                            Attack(UserSquare.SquareCode[1]);
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        Attack(UserSquare.SquareCode[2]);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        Attack(UserSquare.SquareCode[3]);
                    }
                    return;
                }
                else if (e.Y >= Height - gap)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        if (e.Delta > 0)
                        {
                            Attack(UserSquare.SquareCode[20]);
                        }
                        else
                        {
                            Attack(UserSquare.SquareCode[21]);
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        Attack(UserSquare.SquareCode[22]);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        Attack(UserSquare.SquareCode[23]);
                    }
                    return;
                }
            }
            if (e.X >= Width - gap)
            {
                if (e.Y <= gap)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        if (e.Delta > 0)
                        {
                            Attack(UserSquare.SquareCode[8]);
                        }
                        else
                        {
                            Attack(UserSquare.SquareCode[9]);
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        Attack(UserSquare.SquareCode[10]);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        Attack(UserSquare.SquareCode[11]);
                    }
                    return;
                }
                else if (e.Y >= Height - gap)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        if (e.Delta > 0)
                        {
                            Attack(UserSquare.SquareCode[28]);
                        }
                        else
                        {
                            Attack(UserSquare.SquareCode[29]);
                        }
                    }
                    else if (e.Button == MouseButtons.Left)
                    {
                        Attack(UserSquare.SquareCode[30]);
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        Attack(UserSquare.SquareCode[31]);
                    }
                    return;
                }
            }
            if (e.Y <= gap)
            {
                if (e.Button == MouseButtons.None)
                {
                    if (e.Delta > 0)
                    {
                        Attack(UserSquare.SquareCode[4]);
                    }
                    else
                    {
                        Attack(UserSquare.SquareCode[5]);
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    Attack(UserSquare.SquareCode[6]);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    Attack(UserSquare.SquareCode[7]);
                }
            }
            else if (e.Y >= Height - gap)
            {
                if (e.Button == MouseButtons.None)
                {
                    if (e.Delta > 0)
                    {
                        Attack(UserSquare.SquareCode[24]);
                    }
                    else
                    {
                        Attack(UserSquare.SquareCode[25]);
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    Attack(UserSquare.SquareCode[26]);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    Attack(UserSquare.SquareCode[27]);
                }
            }
            else if (e.X <= gap)
            {
                if (e.Button == MouseButtons.None)
                {
                    if (e.Delta > 0)
                    {
                        Attack(UserSquare.SquareCode[12]);
                    }
                    else
                    {
                        Attack(UserSquare.SquareCode[13]);
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    Attack(UserSquare.SquareCode[14]);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    Attack(UserSquare.SquareCode[15]);
                }
            }
            else if (e.X >= Width - gap)
            {
                if (e.Button == MouseButtons.None)
                {
                    if (e.Delta > 0)
                    {
                        Attack(UserSquare.SquareCode[16]);
                    }
                    else
                    {
                        Attack(UserSquare.SquareCode[17]);
                    }
                }
                else if (e.Button == MouseButtons.Left)
                {
                    Attack(UserSquare.SquareCode[18]);
                }
                else if (e.Button == MouseButtons.Right)
                {
                    Attack(UserSquare.SquareCode[19]);
                }
            }
        }

        /// <summary>
        /// Traps the pointer inside the window while it is shown; setting an empty rectangle on
        /// hide releases it.
        /// </summary>
        private void FormSquare_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                Cursor.Clip = new Rectangle(Location, Size);
            }
            else
            {
                Cursor.Clip = new Rectangle();
            }
        }

        private void FormSquare_MouseUp(object sender, MouseEventArgs e)
        {
            Jump(e);
        }

        private void FormSquare_MouseWheel(object sender, MouseEventArgs e)
        {
            Jump(e);
        }

        /// <summary>
        /// Applies FormSize and sizes the panel so its left and top offsets repeat on the far
        /// sides. With offsets of 5 and a size of 50×50 the panel is 40×40.
        /// </summary>
        private void FormSquare_Load(object sender, EventArgs e)
        {
            Size = FormSize;
            PanelCore.Size = new Size(FormSize.Width - PanelCore.Left - PanelCore.Left, FormSize.Height - PanelCore.Top - PanelCore.Top);
        }

        private void FormSquare_MouseLeave(object sender, EventArgs e)
        {
            Hide();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _CreateParams = base.CreateParams;
                // WS_EX_NOACTIVATE keeps the window from taking activation.
                _CreateParams.ExStyle |= WS_EX_NOACTIVATE;
                return _CreateParams;
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_WINDOWPOSCHANGING)
            {
                Tool.LimitMove(this, m, false, 1);
                base.WndProc(ref m);
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Runs the first ListSquare entry whose Form exactly equals the code, dispatching on Type
        /// as FormMain.Attack does. It stops after that entry even if the type is unknown, and does
        /// nothing when no entry matches.
        /// </summary>
        public void Attack(String name)
        {
            foreach (FormMain.CellProfile cell in UserSquare.ListSquare)
            {
                if (cell.Form == name)
                {
                    switch (cell.Type.ToLower())
                    {
                        case "key":
                            Tool.KeyEvent(cell.Code);
                            break;
                        case "method":
                            FormMain.Support(cell.Code);
                            break;
                        case "run":
                            FormMain.Run(cell.Code);
                            break;
                    }
                    return;
                }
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
            this.PanelCore = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // PanelCore
            // 
            this.PanelCore.Location = new System.Drawing.Point(5, 5);
            this.PanelCore.Name = "PanelCore";
            this.PanelCore.Size = new System.Drawing.Size(40, 40);
            this.PanelCore.TabIndex = 1;
            // 
            // FormSquare
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 50);
            this.Controls.Add(this.PanelCore);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "FormSquare";
            this.Text = "FormSquare";
            this.ResumeLayout(false);

        }
    }
}
