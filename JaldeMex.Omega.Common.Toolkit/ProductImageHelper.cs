using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Docnet.Core;
using Docnet.Core.Models;

namespace JaldeMex.Omega.Common.Toolkit
{
    /// <summary>
    /// Loads, converts and scales the images of the products (catalog blobs, imported files, resources).
    /// </summary>
    public static class ProductImageHelper
    {
        /// <summary>
        /// Size at which the catalog shows an icon.
        /// </summary>
        public const double CatalogIconDisplaySize = 32;

        /// <summary>
        /// Size at which the catalog shows an image.
        /// </summary>
        public const double CatalogImageDisplaySize = 64;

        /// <summary>
        /// Loads a product image from its bytes.
        /// </summary>
        /// <param name="image">Image bytes (null gives null).</param>
        /// <param name="thumb">True to decode the image at the width of <paramref name="size"/>.</param>
        /// <param name="size">Size of the thumbnail.</param>
        /// <param name="freeze">True to freeze the image so that other threads can use it.</param>
        public static BitmapImage LoadImage(byte[] image, bool thumb = false, ImageSize size = ImageSize.Medium, bool freeze = false)
        {
            if (image == null || image.Length == 0)
            {
                return null;
            }

            var bitmap = new BitmapImage();
            using (var stream = new MemoryStream(image))
            {
                bitmap.BeginInit();
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                if (thumb)
                {
                    bitmap.DecodePixelWidth = PixelSize(size, true);
                }

                bitmap.StreamSource = stream;
                bitmap.EndInit();
            }

            if (freeze)
            {
                bitmap.Freeze();
            }

            return bitmap;
        }

        /// <summary>
        /// Loads a product icon (medium size) from its bytes.
        /// </summary>
        public static BitmapImage LoadIcon(byte[] icon, bool freeze)
        {
            return LoadImage(icon, true, ImageSize.Medium, freeze);
        }

        /// <summary>
        /// Blank image shown for a product that has none yet.
        /// </summary>
        public static BitmapImage GetDefaultImage(bool isIcon, ImageSize size)
        {
            int pixels = PixelSize(size, isIcon);
            using (var blank = new Bitmap(pixels, pixels))
            {
                return ToBitmapImage(blank);
            }
        }

        /// <summary>
        /// Image of the solutions in the catalog.
        /// </summary>
        public static ImageSource GetSolutionsImage(bool isZallanex)
        {
            return GetDefaultImage(true, ImageSize.Medium);
        }

        /// <summary>
        /// Image of the scenes in the catalog.
        /// </summary>
        public static ImageSource GetSceneImage()
        {
            return GetDefaultImage(true, ImageSize.Medium);
        }

        /// <summary>
        /// Opens an image file as a bitmap.
        /// </summary>
        public static Bitmap ConvertToBitmap(string fileName)
        {
            using (var image = Image.FromFile(fileName))
            {
                return new Bitmap(image);
            }
        }

        /// <summary>
        /// Scales an image to fit in the given size, keeping its ratio, centered on a transparent background.
        /// </summary>
        public static Bitmap ScaleBitmap(Image image, int width, int height)
        {
            double ratio = Math.Min((double)width / image.Width, (double)height / image.Height);
            int scaledWidth = (int)(image.Width * ratio);
            int scaledHeight = (int)(image.Height * ratio);

            var result = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(result))
            {
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.DrawImage(image, (width - scaledWidth) / 2, (height - scaledHeight) / 2, scaledWidth, scaledHeight);
            }

            return result;
        }

        /// <summary>
        /// Converts a bitmap (e.g. a resource image) to a WPF image.
        /// </summary>
        public static BitmapImage ToBitmapImage(Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return LoadImage(stream.ToArray(), freeze: true);
            }
        }

        /// <summary>
        /// Encodes a WPF image to PNG bytes (null gives null).
        /// </summary>
        public static byte[] GetBytesFromBitmapImage(BitmapSource image)
        {
            if (image == null)
            {
                return null;
            }

            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(image));
            using (var stream = new MemoryStream())
            {
                encoder.Save(stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Renders the first page of a PDF file to a bitmap of at most the given size.
        /// </summary>
        /// <returns>The bitmap, or null when the file can't be read.</returns>
        public static Image ConvertPdfToBitmap(string fileName, int width, int height)
        {
            try
            {
                using (var document = DocLib.Instance.GetDocReader(fileName, new PageDimensions(width, height)))
                using (var page = document.GetPageReader(0))
                {
                    byte[] pixels = page.GetImage();
                    var bitmap = new Bitmap(page.GetPageWidth(), page.GetPageHeight(), System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    BitmapData data = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                    Marshal.Copy(pixels, 0, data.Scan0, Math.Min(pixels.Length, data.Stride * bitmap.Height));
                    bitmap.UnlockBits(data);
                    return bitmap;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Pixel width of the icons (16, 32, 44) and of the product images.
        private static int PixelSize(ImageSize size, bool isIcon)
        {
            switch (size)
            {
                case ImageSize.Small:
                    return isIcon ? 16 : 110;
                case ImageSize.Large:
                    return isIcon ? 44 : 220;
                default:
                    return isIcon ? 32 : 160;
            }
        }
    }
}
