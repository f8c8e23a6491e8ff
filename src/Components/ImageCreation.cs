// Makes the cover thumbnails of nested galleries: <home>LanraVexGalleryThumbs/<moduleId>/<displayType>/<prefix><file name>.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace LanraVex.Modules.LanraVexGallery
{
    /// <summary>
    /// Produces resized copies of an image. SmartResizeAndCrop scales the source to cover the
    /// target box and cuts the overflow evenly from both sides. GenerateViewerThumb scales the
    /// source to fit inside the box. Both hand a source rectangle and an output size to Save, which
    /// draws with bicubic interpolation and picks the encoder from the file extension.
    /// </summary>
    public static class ImageCreation
    {
        // Resizes the source to cover width x height and crops the middle.
        public static void SmartResizeAndCrop(string homeDirectoryMapPath, string homeDirectory, string sourcePath, int moduleId, string displayType, int width, int height, string prefix, int jpegQuality, bool enlargeSmaller, int maxQuality)
        {
            using (Bitmap source = new Bitmap(sourcePath))
            {
                // Example: 800x600 into 200x200 gives scale max(0.25, 0.333) = 0.333 and an output
                // of 200x200. The crop is 600x600 starting at x 100, y 0, which is the middle of
                // the picture.
                double scale = Math.Max((double)width / source.Width, (double)height / source.Height);
                // Without enlargeSmaller the scale stops at 1, so a 100x80 source for a 200x200
                // box stays 100x80 and is copied whole.
                if (!enlargeSmaller) scale = Math.Min(scale, 1.0);
                int w = Math.Min(width, (int)Math.Round(source.Width * scale)), h = Math.Min(height, (int)Math.Round(source.Height * scale));
                Rectangle crop = new Rectangle((int)((source.Width - w / scale) / 2), (int)((source.Height - h / scale) / 2), (int)(w / scale), (int)(h / scale));
                Save(source, crop, w, h, homeDirectoryMapPath, sourcePath, moduleId, displayType, prefix, Math.Min(jpegQuality, maxQuality));
            }
        }

        // Resizes the source to fit in width x height, keeping its proportions.
        public static void GenerateViewerThumb(string homeDirectoryMapPath, string homeDirectory, string sourcePath, int moduleId, string displayType, int width, int height, string prefix, int jpegQuality, bool enlargeSmaller, int maxQuality)
        {
            using (Bitmap source = new Bitmap(sourcePath))
            {
                // Example: 800x600 into 200x200 gives scale min(0.25, 0.333) = 0.25 and a 200x150
                // thumbnail. Max(1, ...) keeps each side at least one pixel.
                double scale = Math.Min((double)width / source.Width, (double)height / source.Height);
                if (!enlargeSmaller) scale = Math.Min(scale, 1.0);
                Save(source, new Rectangle(0, 0, source.Width, source.Height), Math.Max(1, (int)Math.Round(source.Width * scale)), Math.Max(1, (int)Math.Round(source.Height * scale)), homeDirectoryMapPath, sourcePath, moduleId, displayType, prefix, Math.Min(jpegQuality, maxQuality));
            }
        }

        private static void Save(Bitmap source, Rectangle crop, int width, int height, string homeDirectoryMapPath, string sourcePath, int moduleId, string displayType, string prefix, int quality)
        {
            string folder = Path.Combine(homeDirectoryMapPath, "LanraVexGalleryThumbs", moduleId.ToString(), displayType);
            Directory.CreateDirectory(folder);
            string target = Path.Combine(folder, prefix + Path.GetFileName(sourcePath));
            using (Bitmap thumb = new Bitmap(width, height))
            {
                using (Graphics g = Graphics.FromImage(thumb))
                {
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    g.DrawImage(source, new Rectangle(0, 0, width, height), crop, GraphicsUnit.Pixel);
                }
                string ext = Path.GetExtension(target).ToLowerInvariant();
                if (ext == ".jpg" || ext == ".jpeg")
                {
                    EncoderParameters parameters = new EncoderParameters(1);
                    // quality is already min(jpegQuality, maxQuality) from the callers; the GDI+
                    // quality encoder takes 0 to 100.
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
                    thumb.Save(target, ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == ImageFormat.Jpeg.Guid), parameters);
                }
                else
                {
                    // Any extension other than .jpg, .jpeg or .gif is written as PNG data under
                    // the source's own extension.
                    thumb.Save(target, ext == ".gif" ? ImageFormat.Gif : ImageFormat.Png);
                }
            }
        }
    }
}
