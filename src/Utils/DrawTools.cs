using System.Drawing;
using System.Drawing.Imaging;

using Alteno.Component;

namespace Alteno.Utils
{
    /// <summary>
    /// Drawing helpers shared by the owner-drawn controls.
    /// </summary>
    public static class DrawTools
    {
        /// <summary>
        /// Draws the image at (x, y) at its own size, leaving its mask colour (see
        /// ListBoxEx.GetMaskColor) transparent.
        /// </summary>
        public static void PaintForeground(Image image, int x, int y, Graphics g)
        {
            using (ImageAttributes attr = new ImageAttributes())
            {
                Color mask = ListBoxEx.GetMaskColor(image);
                attr.SetColorKey(mask, mask);
                g.DrawImage(image, new Rectangle(x, y, image.Width, image.Height), 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attr);
            }
        }
    }
}
