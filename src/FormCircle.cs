/*
 * Shows a 450 by 450 borderless window whose whole appearance is a 32-bit bitmap with per-pixel
 * alpha, drawn once from a resource in the constructor. SetBits passes the bitmap to the window
 * through a screen-compatible memory device context and UpdateLayeredWindow, rather than through
 * normal painting. ResizeImage is a standalone helper that scales an image to fit a box while
 * keeping its proportions.
 */
namespace Grid
{
    using Grid.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;
    public class FormCircle : Form
    {
        private IContainer components;

        public FormCircle()
        {
           
            this.components = null;
            this.InitializeComponent();
            this.ShowInTaskbar = false;
            // SetBits places the bitmap at the form's Left and Top as they stand at this point.
            this.SetBits(Resources._circle);
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams create_Params = base.CreateParams;
                
                create_Params.ExStyle = 134217728;
                create_Params.ExStyle = create_Params.ExStyle | 524288;
                return create_Params;
            }
        }

        public void SetBits(Bitmap bitmap)
        {
            // Only canonical 32-bit formats with an alpha channel are accepted; a bitmap without
            // alpha would carry no per-pixel transparency for the window.
            if (!Image.IsCanonicalPixelFormat(bitmap.PixelFormat) || !Image.IsAlphaPixelFormat(bitmap.PixelFormat))
            {
                throw new ApplicationException("The picture must be 32bit picture with alpha channel.");
            }
            IntPtr oldBitmap = IntPtr.Zero;
            IntPtr screenDc = Win32.GetDC(IntPtr.Zero);
            IntPtr hbitmap = IntPtr.Zero;
            IntPtr memoryDc = Win32.CreateCompatibleDC(screenDc);
            int width = bitmap.Width;
            int height = bitmap.Height;
            try
            {
                Win32.Point pptDst = new Win32.Point(base.Left, base.Top);
                Win32.Size pSize = new Win32.Size(width, height);
                Win32.BLENDFUNCTION pBlend = new Win32.BLENDFUNCTION();
                Win32.Point pprSrc = new Win32.Point(0, 0);
                hbitmap = bitmap.GetHbitmap(Color.FromArgb(0));
                // The GDI bitmap is selected into the memory DC, and the previously selected
                // object is kept so the finally block can restore it before deleting the bitmap.
                oldBitmap = Win32.SelectObject(memoryDc, hbitmap);
                pBlend.BlendOp = 0;
                // A constant alpha of 0xff leaves the bitmap's own per-pixel alpha unscaled.
                pBlend.SourceConstantAlpha = 0xff;
                pBlend.AlphaFormat = 1;
                pBlend.BlendFlags = 0;
                Win32.UpdateLayeredWindow(base.Handle, screenDc, ref pptDst, ref pSize, memoryDc, ref pprSrc, 0, ref pBlend, 2);
            }
            finally
            {
                // Only a GDI bitmap that was actually created is deselected and deleted; both
                // device contexts are released on every path, including when GetHbitmap throws.
                if (hbitmap != IntPtr.Zero)
                {
                    Win32.SelectObject(memoryDc, oldBitmap);
                    Win32.DeleteObject(hbitmap);
                }
                Win32.ReleaseDC(IntPtr.Zero, screenDc);
                Win32.DeleteDC(memoryDc);
            }
        }

        public static Bitmap ResizeImage(Image imgToResize, Size size)
        {
            int width = imgToResize.Width;
            int height = imgToResize.Height;
            float scale;
            float scaleWidth = (float)size.Width / width;
            float scaleHeight = (float)size.Height / height;
            // The smaller of the two ratios is used so the result fits inside size without
            // distortion; 400 by 200 into 100 by 100 gives ratios 0.25 and 0.5, so the scale is
            // 0.25 and the bitmap is 100 by 50.
            if (scaleHeight < scaleWidth)
            {
                scale = scaleHeight;
            }
            else
            {
                scale = scaleWidth;
            }
            // The cast truncates, so a side can come out one pixel short of the box.
            int newWidth = (int) (width * scale);
            int newHeight = (int) (height * scale);
            Bitmap bitmap = new Bitmap(newWidth, newHeight);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            graphics.DrawImage(imgToResize, 0, 0, newWidth, newHeight);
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
