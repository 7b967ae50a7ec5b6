using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace WELVOVIO.Framework.Core.Extensions
{
    public static class ByteExtensions
    {
        #region Members
        static readonly IList<Tuple<Rectangle, Image>> BitmapSizes = new List<Tuple<Rectangle, Image>>();
        #endregion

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
                    // Create new image from existing bitmap, or create a new one.
                    var bitmap = BitmapSizes.FirstOrDefault(t => t.Item1.Height == height && t.Item1.Width == width);
                    if (bitmap == null)
                    {
                        bitmap = new Tuple<Rectangle, Image>(new Rectangle(0, 0, width, height), new Bitmap(width, height));
                        BitmapSizes.Add(bitmap);
                    }
                    var rectangle = bitmap.Item1;
                    var image = bitmap.Item2;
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
                using (MemoryStream stream = new MemoryStream(bytes, 0, bytes.Length))
                {
                    stream.Write(bytes, 0, bytes.Length);
                    image = Image.FromStream(stream);
                }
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
