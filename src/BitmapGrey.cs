using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace LaserDraw
{
    /// <summary>
    /// A picture as grey levels, read and written through LockBits and pointers. The Bitmap given
    /// to the constructor belongs to this object and is disposed with it. 24bppRgb, 32bppRgb and
    /// 32bppArgb are used as they are; any other format (8bpp indexed from a gif, 1bpp, 16bpp,
    /// 32bppPArgb ...) is first drawn into a 32bppArgb copy.
    /// The grey of a pixel is (299 R + 587 G + 114 B) / 1000; a transparent pixel is taken as
    /// lying on white paper, so a fully transparent one is 255.
    /// </summary>
    class BitmapGrey : IDisposable
    {
        private Bitmap bitmap;
        private int bytesPerPixel;        // bytes per pixel: 3 or 4
        private bool alpha;     // 32bppArgb: the fourth byte is the alpha

        public BitmapGrey(Bitmap bmp)
        {
            PixelFormat f = bmp.PixelFormat;
            if (f == PixelFormat.Format24bppRgb || f == PixelFormat.Format32bppRgb || f == PixelFormat.Format32bppArgb)
            {
                bitmap = bmp;
            }
            else
            {
                bitmap = new Bitmap(bmp.Width, bmp.Height, PixelFormat.Format32bppArgb);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
                }
                bmp.Dispose();
            }
            bytesPerPixel = bitmap.PixelFormat == PixelFormat.Format24bppRgb ? 3 : 4;
            alpha = bitmap.PixelFormat == PixelFormat.Format32bppArgb;
        }

        public Bitmap Bitmap
        {
            get { return bitmap; }
        }

        /// <summary>
        /// Turns the picture itself to grey: R = G = B = grey, and it becomes opaque.
        /// </summary>
        public unsafe void MakeGreyUnsafeFaster()
        {
            BitmapData data = lockBits(ImageLockMode.ReadWrite);
            try
            {
                for (int y = 0; y < data.Height; y++)
                {
                    byte* p = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < data.Width; x++, p += bytesPerPixel)
                    {
                        byte g = getGrey(p);
                        p[0] = g; p[1] = g; p[2] = g;
                        if (bytesPerPixel == 4) p[3] = 255;
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// Reads the grey levels into dot[row, column]. With darkness true each level is 255 - grey,
        /// the darkness: black gives 255, which the path view draws black and the NC writers turn
        /// into the パワー最大値 end of the power range. With darkness false the level is the grey
        /// itself (white 255), which is what saveSubImage stores and setDotToBitmapUnsafeFaster
        /// turns back into the picture.
        /// </summary>
        public unsafe void setBitmapToDotUnsafeFaster(out byte[,] dot, bool darkness)
        {
            dot = new byte[bitmap.Height, bitmap.Width];
            BitmapData data = lockBits(ImageLockMode.ReadOnly);
            try
            {
                for (int y = 0; y < data.Height; y++)
                {
                    byte* p = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < data.Width; x++, p += bytesPerPixel)
                    {
                        byte g = getGrey(p);
                        dot[y, x] = darkness ? (byte)(255 - g) : g;
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// Writes dot[row, column] back as an opaque grey picture (level = grey, as stored with
        /// darkness false). dot must have the picture's height and width.
        /// </summary>
        public unsafe void setDotToBitmapUnsafeFaster(byte[,] dot)
        {
            BitmapData data = lockBits(ImageLockMode.WriteOnly);
            try
            {
                for (int y = 0; y < data.Height; y++)
                {
                    byte* p = (byte*)data.Scan0 + y * data.Stride;
                    for (int x = 0; x < data.Width; x++, p += bytesPerPixel)
                    {
                        byte g = dot[y, x];
                        p[0] = g; p[1] = g; p[2] = g;
                        if (bytesPerPixel == 4) p[3] = 255;
                    }
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
            }
        }

        public void Dispose()
        {
            if (bitmap != null) bitmap.Dispose();
            bitmap = null;
        }

        private BitmapData lockBits(ImageLockMode mode)
        {
            return bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), mode, bitmap.PixelFormat);
        }

        // The bytes of a pixel are in the order B, G, R (, A).
        private unsafe byte getGrey(byte* p)
        {
            int g = (p[2] * 299 + p[1] * 587 + p[0] * 114) / 1000;
            if (alpha) g = (g * p[3] + 255 * (255 - p[3])) / 255;
            return (byte)g;
        }
    }
}
