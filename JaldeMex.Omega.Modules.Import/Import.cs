using System;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;
using JaldeMex.Omega.Common.Toolkit;
using Microsoft.Win32;

namespace JaldeMex.Omega.Modules.Import
{
    /// <summary>
    /// Asks the user for files to import (catalogs, images) and converts images between their stored and shown forms
    /// </summary>
    public static class Import
    {
        /// <summary>
        /// Ask the user for a catalog file (.zip); null when cancelled
        /// </summary>
        public static string SelectImportCatalog()
        {
            return SelectFile("Catalog (*.zip)|*.zip");
        }

        /// <summary>
        /// Ask the user for an image file; null when cancelled
        /// </summary>
        public static string SelectImportImage()
        {
            return SelectFile("Images (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp");
        }

        /// <summary>
        /// Ask the user for a floor plan (image or PDF); null when cancelled
        /// </summary>
        public static string SelectFloorPlan()
        {
            return SelectFile("Floor plans (*.png;*.jpg;*.jpeg;*.bmp;*.pdf)|*.png;*.jpg;*.jpeg;*.bmp;*.pdf");
        }

        /// <summary>
        /// The image of the bytes, as a drawing image
        /// </summary>
        public static System.Drawing.Image ByteArrayToImage(byte[] bytes)
        {
            using (var stream = new MemoryStream(bytes))
            {
                return new System.Drawing.Bitmap(System.Drawing.Image.FromStream(stream));
            }
        }

        /// <summary>
        /// The image drawn again at the given size
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image image, System.Drawing.Size size)
        {
            var resized = new System.Drawing.Bitmap(size.Width, size.Height);
            using (var graphics = System.Drawing.Graphics.FromImage(resized))
            {
                graphics.DrawImage(image, 0, 0, size.Width, size.Height);
            }
            return resized;
        }

        /// <summary>
        /// Whether another process holds the file open
        /// </summary>
        public static bool IsFileLocked(string path)
        {
            try
            {
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                {
                    return false;
                }
            }
            catch (IOException)
            {
                return true;
            }
        }

        private static string SelectFile(string filter)
        {
            var dialog = new OpenFileDialog { Filter = filter, Multiselect = false };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        /// <summary>
        /// The image stored as a base64 string; null when there is none
        /// </summary>
        public static BitmapImage StringToImage(string base64)
        {
            return string.IsNullOrEmpty(base64) ? null : Convert.FromBase64String(base64).ByteArrayToBitmapImage();
        }

        /// <summary>
        /// The image as PNG bytes
        /// </summary>
        public static byte[] ImageToByteArray(System.Drawing.Image image)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image of the bytes (PNG, JPEG, BMP); null when there are none
        /// </summary>
        public static BitmapImage ByteArrayToBitmapImage(this byte[] bytes)
        {
            return ProductImageHelper.LoadImage(bytes, freeze: true);
        }
    }
}
