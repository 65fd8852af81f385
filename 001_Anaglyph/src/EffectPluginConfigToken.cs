/*
 * Holds the settings for an anaglyph effect: paths to a left and a right image, the bitmaps loaded
 * from them, an integer offset, color and red-cyan switches, and brightness and contrast values.
 * Each bitmap getter loads its file on first access and caches the result. Clone goes through the
 * protected copy constructor, so the base token state and every field are copied into the new
 * token.
 */
using System;
using System.Drawing;

using PaintDotNet;
using PaintDotNet.Effects;

namespace Anaglyph
{
    public class EffectPluginConfigToken
    : EffectConfigToken
    {
        // property from which data is read
        private string leftFile;
        private string rightFile;

        /// <summary>
        /// Cache for the loaded images; stays null until the matching getter first reads a
        /// non-empty path or a bitmap is assigned directly.
        /// </summary>
        private Bitmap bmpLeft;
        private Bitmap bmpRight;

        private int x0;                     // offset
        private int y0;

        private bool isColor;
        private bool isRedCyan;

        private int brightness;
        private int contrast;

        #region Properties
        public string LeftFile
        {
            get { return leftFile; }
            set { leftFile = value; }
        }

        public string RightFile
        {
            get { return rightFile; }
            set { rightFile = value; }
        }

        public Bitmap BmpLeft
        {
            get 
            {
                // The cached bitmap wins, so changing LeftFile after the first load does not
                // reload the image unless BmpLeft is reset to null.
                if (bmpLeft != null) return bmpLeft;
                // A null or empty path yields null rather than an exception.
                if (String.IsNullOrEmpty(leftFile)) return null;
                // Image.FromFile throws if the file is missing or not a readable image, and the
                // cast throws if the file loads as a non-bitmap image such as a metafile.
                bmpLeft = (Bitmap) System.Drawing.Image.FromFile(leftFile);
                return bmpLeft; 
            }
            set 
            {
                bmpLeft = value;
            }
        }

        public Bitmap BmpRight
        {
            get
            {
                if (bmpRight != null) return bmpRight;
                if (String.IsNullOrEmpty(rightFile)) return null;
                bmpRight = (Bitmap) System.Drawing.Image.FromFile(rightFile);
                return bmpRight;
            }
            set
            {
                bmpRight = value;
            }
        }

        public int X0
        {
            get { return x0; }
            set { x0 = value; }
        }

        public int Y0
        {
            get { return y0; }
            set { y0 = value; }
        }

        public bool IsColor
        {
            get { return isColor; }
            set { isColor = value; }
        }

        public bool IsRedCyan
        {
            get { return isRedCyan; }
            set { isRedCyan = value; }
        }

        public int Brighthness
        {
            get { return brightness; }
            set { brightness = value; }
        }

        public int Contrast
        {
            get { return contrast; }
            set { contrast = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Defaults select color red-cyan output with zero offset, brightness and contrast, and no
        /// images.
        /// </summary>
        public EffectPluginConfigToken()
        {
            this.leftFile  = null;
            this.rightFile = null;
            this.bmpLeft   = null;
            this.bmpRight  = null;
            this.x0        = 0;
            this.y0        = 0;
            this.isColor    = true;
            this.isRedCyan  = true;
            this.brightness = 0;
            this.contrast   = 0;
        }

        protected EffectPluginConfigToken(EffectPluginConfigToken copyMe)
        : base(copyMe)
        {
            this.leftFile   = copyMe.leftFile;
            this.rightFile  = copyMe.rightFile;
            // Bitmaps are reference types, so the clone shares the same Bitmap objects with the
            // original.
            this.bmpLeft    = copyMe.bmpLeft;
            this.bmpRight   = copyMe.bmpRight;
            this.x0         = copyMe.x0;
            this.y0         = copyMe.y0;
            this.isColor    = copyMe.isColor;
            this.isRedCyan  = copyMe.isRedCyan;
            this.brightness = copyMe.brightness;
            this.contrast   = copyMe.contrast;
        }

        public override object Clone()
        {
            return new EffectPluginConfigToken(this);
        }
        #endregion
    }
}
