/*
 * Builds an anaglyph by merging two pictures held in the configuration token into the destination
 * surface, one band of regions at a time. Render locks both pictures as 24-bit RGB and reads them
 * through raw pointers. Each covered pixel can be turned gray, brightened and contrast-stretched
 * through fixContrast. The red, green and blue channels are then taken from the left or right
 * picture according to IsRedCyan. Pixels outside the overlap of the two pictures become white.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
namespace Anaglyph
{
    [EffectCategory(EffectCategory.Effect)]
    public class EffectPlugin
        : PaintDotNet.Effects.Effect
    {
        /// <summary>
        /// Passed to the base constructor as the effect's display name.
        /// </summary>
        public static string StaticName
        {
            get
            {
                return "Anaglyph from scratch";
            }
        }

        /// <summary>
        /// The Bitmap(Type, string) constructor loads the icon from a resource embedded in this
        /// assembly, looked up next to EffectPlugin's namespace.
        /// </summary>
        public static Bitmap StaticIcon
        {
            get
            {
                return new Bitmap(typeof(EffectPlugin), "EffectPluginIcon.png");
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return "Anaglyph";
            }
        }


        UnaryPixelOps.Desaturate opDesaturate = new UnaryPixelOps.Desaturate();
        private readonly object renderLock = new object();

        /// <summary>
        /// EffectFlags.Configurable makes the host open the dialog from CreateConfigDialog before
        /// rendering.
        /// </summary>
        public EffectPlugin()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// The dialog fills the EffectPluginConfigToken that Render casts its parameters to.
        /// </summary>
        public override EffectConfigDialog CreateConfigDialog()
        {
            return new EffectPluginConfigDialog();
        }

        public unsafe override void Render(EffectConfigToken parameters, RenderArgs dstArgs, RenderArgs srcArgs, Rectangle[] rois, int startIndex, int length)
        {
            PdnRegion sel = EnvironmentParameters.GetSelection(srcArgs.Bounds);
            EffectPluginConfigToken token = (EffectPluginConfigToken)parameters;
            // The host renders bands on several threads with the same token, and a picture can be
            // locked only once at a time, so one render at a time reads the pictures.
            lock (renderLock)
            {
                // With either picture missing, nothing is written for this band, so the
                // destination keeps whatever it held.
                if (token.BmpLeft == null || token.BmpRight == null)
                {
                    return;
                }
                BitmapData dataLeft = null;
                try
                {
                    // Format24bppRgb stores each pixel as three bytes in blue, green, red order,
                    // which is why the reads below add 2, 1 and 0 for red, green and blue.
                    dataLeft = token.BmpLeft.LockBits(
                        new Rectangle(0, 0, token.BmpLeft.Width, token.BmpLeft.Height),
                        ImageLockMode.ReadOnly,
                        PixelFormat.Format24bppRgb);
                }
                catch
                {
                    // If the lock throws, the token's picture is replaced by a clone and the clone
                    // is locked. A second failure escapes the method.
                    token.BmpLeft = (Bitmap)token.BmpLeft.Clone();
                    dataLeft = token.BmpLeft.LockBits(
                        new Rectangle(0, 0, token.BmpLeft.Width, token.BmpLeft.Height),
                        ImageLockMode.ReadOnly,
                        PixelFormat.Format24bppRgb);
                }

                BitmapData dataRight = null;
                try
                {
                    dataRight = token.BmpRight.LockBits(
                        new Rectangle(0, 0, token.BmpRight.Width, token.BmpRight.Height),
                        ImageLockMode.ReadOnly,
                        PixelFormat.Format24bppRgb);
                }
                catch
                {
                    token.BmpRight = (Bitmap)token.BmpRight.Clone();
                    dataRight = token.BmpRight.LockBits(
                        new Rectangle(0, 0, token.BmpRight.Width, token.BmpRight.Height),
                        ImageLockMode.ReadOnly,
                        PixelFormat.Format24bppRgb);
                }

                // These pointers stay valid only until the UnlockBits calls in the finally block.
                byte* PtrLeft = (byte*)dataLeft.Scan0.ToPointer();
                int strideLeft = dataLeft.Stride;

                byte* PtrRight = (byte*)dataRight.Scan0.ToPointer();
                int strideRight = dataRight.Stride;

                // The contrast setting is clamped to -100..100 and then mapped to a squared
                // factor. For example, 50 gives 1.5, squared to 2.25; 0 gives 1; -100 gives 0,
                // which flattens every channel to mid-gray.
                double contrast = token.Contrast;
                if (contrast < -100)
                    contrast = -100;
                if (contrast >100)
                contrast = 100;
                contrast = (100 + contrast) / 100;
                contrast *= contrast;

                try
                {
                    // This call handles only rois[startIndex] through rois[startIndex + length -
                    // 1].
                    for (int i = startIndex; i < startIndex + length; ++i)
                    {
                        Rectangle rect = rois[i];
                        for (int y = rect.Top; y < rect.Bottom; ++y)
                        {
                            for (int x = rect.Left; x < rect.Right; ++x)
                            {
                                // The source pixel supplies only its alpha. Blue, green and red
                                // are overwritten in both branches.
                                ColorBgra cBgra = srcArgs.Surface[x, y];

                                // A pixel is covered only where the left picture, shifted by X0 and
                                // Y0, and the right picture both lie over it; everything else takes
                                // the white branch.
                                if (x < token.BmpLeft.Width + token.X0 && y < token.BmpLeft.Height + token.Y0 && x >= token.X0 && y >= token.Y0
                                    && x < token.BmpRight.Width && y < token.BmpRight.Height)
                                {
                                    // The left picture is read at (x - X0, y - Y0), so X0 and Y0
                                    // move it right and down, while the right picture is read at
                                    // (x, y) unshifted. Rows are stepped by stride, because locked
                                    // rows can be padded beyond three bytes per pixel.
                                    byte RedLeft1 = *(PtrLeft + (3 * (x - token.X0)) + (y - token.Y0) * strideLeft + 2);
                                    byte GreenLeft1 = *(PtrLeft + (3 * (x - token.X0)) + (y - token.Y0) * strideLeft + 1);
                                    byte BlueLeft1 = *(PtrLeft + (3 * (x - token.X0)) + (y - token.Y0) * strideLeft + 0);
                                    byte RedRight1 = *(PtrRight + (3 * x) + y * strideRight + 2);
                                    byte GreenRight1 = *(PtrRight + (3 * x) + y * strideRight + 1);
                                    byte BlueRight1 = *(PtrRight + (3 * x) + y * strideRight + 0);
                                    if (!token.IsColor)
                                    {
                                        // The gray level is a plain integer average. For example,
                                        // (200 + 100 + 30) / 3 = 110, and the maximum of 765 / 3 =
                                        // 255 still fits in a byte.
                                        byte GrayLeft1 = (byte)((RedLeft1 + GreenLeft1 + BlueLeft1) / 3);

                                        byte GrayRight1 = (byte)((RedRight1 + GreenRight1 + BlueRight1) / 3);

                                        RedLeft1 = GrayLeft1;
                                        GreenLeft1 = GrayLeft1;
                                        BlueLeft1 = GrayLeft1;

                                        RedRight1 = GrayRight1;
                                        GreenRight1 = GrayRight1;
                                        BlueRight1 = GrayRight1;
                                    }
                                    // The brightness is added to each channel in an int and
                                    // clamped to 0..255 before narrowing. For example, 250 + 20
                                    // becomes 255, and 10 - 30 becomes 0.
                                    if (token.Brighthness != 0)
                                    {
                                        int tmp = RedLeft1 + token.Brighthness;
                                        if (tmp >255)
                                            tmp =255;
                                      if (tmp < 0)
                                            tmp = 0;
                                        RedLeft1 = (byte)tmp;

                                        int tmp1 = GreenLeft1 + token.Brighthness;
                                        if (tmp1 >255)
                                            tmp1 =255;
                                      if (tmp1 < 0)
                                            tmp1 = 0;
                                        GreenLeft1 = (byte)tmp1;

                                        int tmp2 = BlueLeft1 + token.Brighthness;
                                        if (tmp2 > 255)
                                            tmp2 =255;
                                      if (tmp2 < 0)
                                            tmp2 = 0;
                                        BlueLeft1 = (byte)tmp2;

                                        int tmp3 = RedRight1 + token.Brighthness;
                                        if (tmp3 >255)
                                            tmp3 =255;
                                      if (tmp3 < 0)
                                            tmp3 = 0;
                                        RedRight1 = (byte)tmp3;

                                        int tmp4 = GreenRight1 + token.Brighthness;
                                        if (tmp4 > 255)
                                            tmp4 =255;
                                      if (tmp4 < 0)
                                            tmp4 = 0;
                                        GreenRight1 = (byte)tmp4;

                                        int tmp5 = BlueRight1 + token.Brighthness;
                                        if (tmp5 >255)
                                            tmp5 =255;
                                      if (tmp5 < 0)
                                            tmp5 = 0;
                                        BlueRight1 = (byte)tmp5;
                                    }
                                    // The test uses the raw token value, so 0 skips the stretch,
                                    // while the clamped and squared factor is what gets applied.
                                    if (token.Contrast != 0)
                                    {
                                        RedLeft1 = fixContrast(contrast, RedLeft1);
                                        GreenLeft1 = fixContrast(contrast, GreenLeft1);
                                        BlueLeft1 = fixContrast(contrast, BlueLeft1);
                                        RedRight1 = fixContrast(contrast, RedRight1);
                                        GreenRight1 = fixContrast(contrast, GreenRight1);
                                        BlueRight1 = fixContrast(contrast, BlueRight1);
                                    }

                                    // In one mapping, red comes from the left picture and green
                                    // and blue from the right. In the other, green comes from the
                                    // left and red and blue from the right.
                                    if (token.IsRedCyan)
                                    {
                                        cBgra.B = BlueRight1;
                                        cBgra.G = GreenRight1;
                                        cBgra.R = RedLeft1;
                                    }
                                    else
                                    {
                                        cBgra.B = BlueRight1;
                                        cBgra.G = GreenLeft1;
                                        cBgra.R = RedRight1;
                                    }
                                    dstArgs.Surface[x, y] = cBgra;
                                }
                                else
                                {
                                    // Uncovered pixels become white but keep the source alpha.
                                    cBgra.B = 255;
                                    cBgra.G = 255;
                                    cBgra.R = 255;
                                    dstArgs.Surface[x, y] = cBgra;
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // Unlocking in finally releases the pictures even if the loop throws. It
                    // unlocks whichever bitmaps the token now holds, which are the clones if the
                    // catch blocks ran.
                    token.BmpLeft.UnlockBits(dataLeft);
                    token.BmpRight.UnlockBits(dataRight);
                }
            }
        }

        /// <summary>
        /// The channel is scaled to 0..1 and centered on 0.5, multiplied by the factor, shifted
        /// back and rescaled. The result is clamped and truncated, not rounded. With a factor of
        /// 2.25, 191 gives (0.749 - 0.5) * 2.25 + 0.5 = 1.06, times 255 is about 270, clamped to
        /// 255. 128 gives about 128.6, truncated to 128.
        /// </summary>
        private byte fixContrast(double contrast, byte color)
        {
            double Pixel = color / 255.0;
            Pixel -= 0.5;
            Pixel *= contrast;
            Pixel += 0.5;
            Pixel *= 255;
            if (Pixel < 0)
                Pixel = 0;
            if (Pixel>255)
            Pixel = 255;
            return (byte)Pixel;
        }
    }
}
