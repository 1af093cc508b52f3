namespace Grid
{
    using Grid.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    /// <summary>
    /// Borderless layered window whose pixels, including per-pixel alpha, come from a 32-bit
    /// bitmap.
    /// </summary>
    public class FormCircle : Form
    {
        private IContainer components;

        public FormCircle()
        {
           
            this.components = null;
            this.InitializeComponent();
            this.ShowInTaskbar = false;
            Bitmap bitmap = Resources._circle;
            this.SetBits(bitmap);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams create_Params = base.CreateParams;
                
                // Plain assignment drops the base extended styles, so only WS_EX_NOACTIVATE and
                // WS_EX_LAYERED remain.
                create_Params.ExStyle = 134217728;
                // WS_EX_LAYERED is required before UpdateLayeredWindow can draw the window.
                create_Params.ExStyle = create_Params.ExStyle | 524288;
                return create_Params;
            }
        }

        public void SetBits(Bitmap bitmap)
        {
            // Only 32-bit formats with alpha, such as Format32bppArgb, pass. The check runs before
            // any GDI handle is taken.
            if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) || !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
            {
                throw new ApplicationException("The picture must be 32bit picture with alpha channel.");
            }
            IntPtr zero = IntPtr.Zero;
            IntPtr dC = Win32.GetDC(IntPtr.Zero);
            IntPtr hbitmap = IntPtr.Zero;
            IntPtr hdc = Win32.CreateCompatibleDC(dC);
            int width = bitmap.Width;
            int height = bitmap.Height;
            try
            {
                // The window keeps its current position but takes the bitmap's size, replacing the
                // 450x450 client size.
                Win32.Point pptDst = new Win32.Point(base.Left, base.Top);
                Win32.Size pSize = new Win32.Size(width, height);
                Win32.BLENDFUNCTION pBlend = new Win32.BLENDFUNCTION();
                Win32.Point pprSrc = new Win32.Point(0, 0);
                hbitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                // The previous object is kept so it can be selected back before the bitmap is
                // deleted, because GDI objects must not be deleted while selected.
                zero = Win32.SelectObject(hdc, hbitmap);
                pBlend.BlendOp = 0;
                pBlend.SourceConstantAlpha = 0xff;
                // AC_SRC_ALPHA uses each pixel's alpha, and a constant alpha of 255 adds no extra
                // fading. The final 2 is ULW_ALPHA.
                pBlend.AlphaFormat = 1;
                pBlend.BlendFlags = 0;
                Win32.UpdateLayeredWindow(base.Handle, dC, ref pptDst, ref pSize, hdc, ref pprSrc, 0, ref pBlend, 2);
            }
            finally
            {
                if (hbitmap != IntPtr.Zero)
                {
                    Win32.SelectObject(hdc, zero);
                    Win32.DeleteObject(hbitmap);
                }
                Win32.ReleaseDC(IntPtr.Zero, dC);
                Win32.DeleteDC(hdc);
            }
        }

        /// <summary>
        /// Scales by the smaller of the two ratios so the result fits inside size and keeps its
        /// aspect. For 900x600 into 450x450, the ratios are 0.5 and 0.75, so the result is 450x300.
        /// </summary>
        public static Bitmap ResizeImage(Image imgToResize, Size size)
        {
            int width = imgToResize.Width;
            int height = imgToResize.Height;
            float num3 = 0f;
            float num4 = 0f;
            float num5 = 0f;
            num4 = (float)size.Width / (float)width;
            num5 = (float)size.Height / (float)height;
            if (num5 < num4)
            {
                num3 = num5;
            }
            else
            {
                num3 = num4;
            }
            int num6 = (int) (width * num3);
            int num7 = (int) (height * num3);
            Bitmap bitmap = new Bitmap(num6, num7);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(imgToResize, 0, 0, num6, num7);
            graphics.Dispose();
            return bitmap;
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
            base.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7f, 17f);
            this.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(450, 450);
            base.Font = new Font("微软雅黑", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.FormBorderStyle = FormBorderStyle.None;
            base.Margin = new Padding(3, 4, 3, 4);
            base.Name = "FormCircle";
            this.Text = "FormCircle";
            base.ResumeLayout(false);
        }
    }
}
