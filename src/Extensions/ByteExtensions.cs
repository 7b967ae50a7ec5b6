using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ByteExtensions
    {
        #region Methods
        /// <summary>Resizes an image
        /// </summary>
        /// <param name="source">Image stored as a byte array.</param>
        /// <param name="width">Desired width for the image.</param>
        /// <param name="height">Desired height for the image.</param>
        public static byte[] Resize(this byte[] source, int width, int height)
        {
            try
            {
                var sourceStream = new MemoryStream(source);
                using (var origImg = Image.FromStream(sourceStream, true, true))
                {
                    var imgWidth = origImg.PhysicalDimension.Width;
                    var imgHeight = origImg.PhysicalDimension.Height;

                    // Return original bytes array, if resizing is unnecessary.
                    if (imgWidth == width && imgHeight == height)
                    { return source; }

                    // Apply new size to the image and maintain aspect ratio.
                    var widthRatio = (double)width / imgWidth;
                    var heightRatio = (double)height / imgHeight;
                    if (widthRatio < heightRatio)
                    {
                        width = (int)Math.Round(widthRatio * imgWidth);
                        height = (int)Math.Round(widthRatio * imgHeight);
                    }
                    else
                    {
                        width = (int)Math.Round(heightRatio * imgWidth);
                        height = (int)Math.Round(heightRatio * imgHeight);
                    }
                    // Create a new bitmap of the new size for this call alone.
                    var rectangle = new Rectangle(0, 0, width, height);
                    using (var image = new Bitmap(width, height))
                    using (var graphic = Graphics.FromImage(image))
                    {
                        // Smooth the rendering of new image.
                        graphic.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        graphic.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        graphic.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;

                        // Draw the best-quality possible image, with an acceptable size.
                        graphic.DrawImage(origImg, rectangle);

                        using (var ms = new MemoryStream())
                        {
                            // Convert the new image to the bytes array.
                            image.Save(ms, ImageFormat.Jpeg);
                            return ms.ToArray();
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>Converts the bytes array to the base-64 string.
        /// </summary>
        /// <param name="bytes">Array to convert.</param>
        public static string ToBase64(this byte[] bytes)
        {
            return Convert.ToBase64String(bytes);
        }

        /// <summary>Converts the bytes array to the image.
        /// </summary>
        /// <param name="bytes">The bytes array to convert.</param>
        public static Image ToImage(this byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0)
            { return null; }

            Image image = null;
            try
            {
                // The stream stays open: the image reads from it for as long as it lives.
                MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                image = Image.FromStream(stream);
            }
            catch (Exception)
            {
                image = null;
            }

            return image;
        }
        #endregion
    }
}
