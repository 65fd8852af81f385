/*
 * Renders an oval button with text into the current selection as a Paint.NET effect.
 * OnCreatePropertyCollection declares the settings with their defaults and ranges.
 * OnCreateConfigUI labels them in French or English according to CICC and sets up the dialog
 * controls. OnSetRenderInfo copies a token's values into private fields. OnRender reads only those
 * fields: for each region of interest it copies source pixels to the destination, then draws an
 * outline ellipse, a gradient-filled ellipse, the text and a top highlight, all clipped to that
 * region and centred on the selection's bounding box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Globalization;

using PaintDotNet;
using PaintDotNet.Effects;
using PaintDotNet.IndirectUI;
using PaintDotNet.PropertySystem;
using Boutons;


namespace BoutonsEffect
{
    public sealed class BoutonsFx : PropertyBasedEffect
    {
        public static string StaticName
        {
            get { return (CICC == "french")?"Boutons":"Buttons"; }
        }

        public static Bitmap StaticImage
        {
            get { return Boutons.Resource.Boutons; }
        }

        public static string StaticSubMenuName
        {
            get { return SubmenuNames.Render; }
        }
        
        /// <summary>
        /// The first six letters of the interface language's English name, lower-cased, select the
        /// labels. "French (France)" gives "french", and any other language falls back to English;
        /// a shorter name, such as "Greek", is padded with spaces first.
        /// </summary>
        public static string CICC = CultureInfo.CurrentUICulture.EnglishName.PadRight(6).Substring(0, 6).ToLower();
         /// <summary>
         /// Refilled by OnCreatePropertyCollection with a new FontFamily, built by name, for each
         /// installed family that has a regular style; being static, it is shared by every
         /// instance.
         /// </summary>
         public static List < FontFamily>  items1;
        /// <summary>
        /// The base constructor gets its name, icon and submenu from static members, so these must
        /// work before any instance exists.
        /// </summary>
        public BoutonsFx()
            : base(BoutonsFx.StaticName, BoutonsFx.StaticImage, BoutonsFx.StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// Keys that tie each property to its token value and to its dialog control; the labels the
        /// user sees are set in OnCreateConfigUI.
        /// </summary>
        public enum PropertyNames
        {
           
            tfond,
            tcontour,
            tcouleurTexte,
            tpolice,
            tpoliceTaille,
            ttailleXBouton,
            ttailleYBouton,
            tmarge,
            Offset,
            textBox
           
             
        }
 
       protected override PropertyCollection OnCreatePropertyCollection()
        {
            // Stays 0 when no family's lower-cased name equals "wingdings", so the first kept font
            // becomes the default choice.
            int indexwingdings = 0;            
           
            int truesize = 0;
             
            // Cleared and rebuilt on every call, so it matches the fonts installed at that moment.
            items1 = new List< FontFamily>(); 
            List<Property> props = new List<Property>();
            props.Add(new StringProperty(PropertyNames.textBox, "@")); 
            FontFamily[] fonts1 = new InstalledFontCollection().Families;
            InstalledFontCollection iifc = new InstalledFontCollection();
            // Families with a regular style are packed to the front of fonts1, and truesize counts
            // how many have been kept. With families [A (bold only), B, Wingdings], fonts1 starts
            // [B, Wingdings] and indexwingdings is 1, its position in the trimmed list.
            for (int i = 0; i < iifc.Families.Length; ++i)
            {
                if (iifc.Families[i].IsStyleAvailable(FontStyle.Regular))
                {
                    items1.Add (new FontFamily(iifc.Families[i].Name));
                    if (iifc.Families[i].Name.ToLower() == "wingdings")
                    {
                        indexwingdings = truesize;
                    }
                        fonts1[truesize] = iifc.Families[i];
                    truesize = truesize + 1;

                }
            }
            // Cutting fonts1 to truesize leaves the choice list with only the kept families.
            if (truesize > 0)
            {
                Array.Resize(ref fonts1, truesize);
            }


            props.Add(new StaticListChoiceProperty(PropertyNames.tpolice, fonts1, indexwingdings, false));
            // The font size, 4 to 500, is passed as the em size of the Font built in OnRender.
            props.Add(new Int32Property(PropertyNames.tpoliceTaille, 60, 4, 500));
            // Colours are stored as 0xRRGGBB with no alpha. Text defaults to the secondary colour,
            // and background and outline default to the primary colour.
            props.Add(new Int32Property(PropertyNames.tcouleurTexte, ColorBgra.ToOpaqueInt32(EnvironmentParameters.SecondaryColor), 0x000000, 0xffffff));
            props.Add(new Int32Property(PropertyNames.tfond, ColorBgra.ToOpaqueInt32(EnvironmentParameters.PrimaryColor), 0x000000, 0xffffff));
            props.Add(new Int32Property(PropertyNames.tcontour, ColorBgra.ToOpaqueInt32(EnvironmentParameters.PrimaryColor), 0x000000, 0xffffff));
            // Button width and height in pixels, 4 to 1000. The gradient brush in OnRender is
            // built on this full size, so it never gets a zero-sized rectangle.
            props.Add(new Int32Property(PropertyNames.ttailleXBouton, 100, 4, 1000));
            props.Add(new Int32Property(PropertyNames.ttailleYBouton, 100, 4, 1000));
            // Each axis runs from -1 to 1. OnRender multiplies it by half the selection's width or
            // height, so 1 moves the text centre to the selection's right or bottom edge.
            props.Add(new DoubleVectorProperty(PropertyNames.Offset, Pair.Create(0d, 0d), Pair.Create(-1d, -1d), Pair.Create(1d, 1d)));
            // The margin is taken off every side of both ellipses, and a negative value enlarges
            // them. A 100-pixel button with margin -10 gets a 120-pixel outline.
            props.Add(new Int32Property(PropertyNames.tmarge, 0, -500, 500));
            
            return new PropertyCollection(props);
        }
 
  
        protected override ControlInfo OnCreateConfigUI(PropertyCollection props)
        {
            ControlInfo configUI = CreateDefaultConfigUI(props);
            // The same ten properties are labelled in both branches; only the language changes.
            if (CICC == "french")
            {
                configUI.SetPropertyControlValue(PropertyNames.textBox, ControlInfoPropertyNames.DisplayName, "Texte");
                configUI.SetPropertyControlValue(PropertyNames.tfond, ControlInfoPropertyNames.DisplayName, "Couleur du fond");
                configUI.SetPropertyControlValue(PropertyNames.tcontour, ControlInfoPropertyNames.DisplayName, "Couleur du contour");
                configUI.SetPropertyControlValue(PropertyNames.tcouleurTexte, ControlInfoPropertyNames.DisplayName, "Couleur du texte");
                configUI.SetPropertyControlValue(PropertyNames.tpolice, ControlInfoPropertyNames.DisplayName, "Police");
                configUI.SetPropertyControlValue(PropertyNames.tpoliceTaille, ControlInfoPropertyNames.DisplayName, "Taille de la police");
                configUI.SetPropertyControlValue(PropertyNames.ttailleXBouton, ControlInfoPropertyNames.DisplayName, "Taille X du bouton");
                configUI.SetPropertyControlValue(PropertyNames.ttailleYBouton, ControlInfoPropertyNames.DisplayName, "Taille Y du bouton");
                configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "Position du texte");
                configUI.SetPropertyControlValue(PropertyNames.tmarge, ControlInfoPropertyNames.DisplayName, "Marge autour du bouton");
            }
           else
            {
                configUI.SetPropertyControlValue(PropertyNames.textBox, ControlInfoPropertyNames.DisplayName, "Text");
                configUI.SetPropertyControlValue(PropertyNames.tfond, ControlInfoPropertyNames.DisplayName, "Background color"); 
                configUI.SetPropertyControlValue(PropertyNames.tcontour, ControlInfoPropertyNames.DisplayName, "Surround color"); 
                configUI.SetPropertyControlValue(PropertyNames.tcouleurTexte, ControlInfoPropertyNames.DisplayName, "Color of Text");
                configUI.SetPropertyControlValue(PropertyNames.tpolice, ControlInfoPropertyNames.DisplayName, "Font");
                configUI.SetPropertyControlValue(PropertyNames.tpoliceTaille, ControlInfoPropertyNames.DisplayName, "Size of font");
                configUI.SetPropertyControlValue(PropertyNames.ttailleXBouton, ControlInfoPropertyNames.DisplayName, "Size X of button");
                configUI.SetPropertyControlValue(PropertyNames.ttailleYBouton, ControlInfoPropertyNames.DisplayName, "Size Y of button");
                configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.DisplayName, "Offset of text");
                configUI.SetPropertyControlValue(PropertyNames.tmarge, ControlInfoPropertyNames.DisplayName, "Margin around the button");
            }
            Surface newSourceSurface = this.EnvironmentParameters.SourceSurface;
            Bitmap newSource = newSourceSurface.CreateAliasedBitmap();
            ImageResource source = ImageResource.FromImage(newSource);
            // The source image is shown under the Offset pad, so the user can place the text
            // against the picture.
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.StaticImageUnderlay, source);
            
            // Pas plus fins pour rendre le curseur de position plus facile à manier
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeX, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeX,0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementX,0.01);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderSmallChangeY, 0.05);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.SliderLargeChangeY, 0.25);
            configUI.SetPropertyControlValue(PropertyNames.Offset, ControlInfoPropertyNames.UpDownIncrementY, 0.01);

           // The colour wheels edit the Int32 values as RGB, which fits the 0 to 0xffffff ranges.
           configUI.SetPropertyControlType(PropertyNames.tfond, PropertyControlType.ColorWheel);
            configUI.SetPropertyControlType(PropertyNames.tcontour, PropertyControlType.ColorWheel);
            configUI.SetPropertyControlType(PropertyNames.tcouleurTexte, PropertyControlType.ColorWheel);
            // Each regular-style family in the font list is shown by its family name.
            PropertyControlInfo policeControl = configUI.FindControlForPropertyName(PropertyNames.tpolice);
            InstalledFontCollection iifc = new InstalledFontCollection();
            for (int i = 0; i < iifc.Families.Length; ++i)
            {
                if (iifc.Families[i].IsStyleAvailable(FontStyle.Regular))
                {
                    policeControl.SetValueDisplayName(iifc.Families[i], iifc.Families[i].Name);
                }

            }
         
         return configUI;
        }
        Color fond;
        Color contour;
        Color couleurTexte;
        int TailleXBouton;
        int TailleYBouton;
        int Marge;
        FontFamily police;
        int policesize;
      ColorBgra wcolor;
        Pair<double, double> TxOffset;
        String textBox1;

        /// <summary>
        /// Runs before rendering with the chosen settings and caches them in fields, so OnRender
        /// never reads the token.
        /// </summary>
        protected override void OnSetRenderInfo(PropertyBasedEffectConfigToken newToken, RenderArgs dstArgs, RenderArgs srcArgs)
        {
           // FromOpaqueInt32 sets alpha to 255, so all three colours are opaque; wcolor is only
           // scratch space for these conversions.
           wcolor = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.tfond).Value);
           fond = Color.FromArgb(wcolor.A, wcolor.R, wcolor.G, wcolor.B);
           wcolor = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.tcontour).Value);
            contour = Color.FromArgb(wcolor.A, wcolor.R, wcolor.G, wcolor.B);
            wcolor = ColorBgra.FromOpaqueInt32(newToken.GetProperty<Int32Property>(PropertyNames.tcouleurTexte).Value);
            couleurTexte = Color.FromArgb(wcolor.A, wcolor.R, wcolor.G, wcolor.B);

            FontFamily policec = (FontFamily)newToken.GetProperty<StaticListChoiceProperty>(PropertyNames.tpolice).Value;
            // A fresh FontFamily is built from the chosen family's name, and OnRender's Font uses
            // this one.
            police = new FontFamily(policec.Name);
            policesize = newToken.GetProperty<Int32Property>(PropertyNames.tpoliceTaille).Value;
            TailleXBouton = newToken.GetProperty<Int32Property>(PropertyNames.ttailleXBouton).Value;
            TailleYBouton = newToken.GetProperty<Int32Property>(PropertyNames.ttailleYBouton).Value;
            TxOffset = newToken.GetProperty<DoubleVectorProperty>(PropertyNames.Offset).Value;
            textBox1 = newToken.GetProperty<StringProperty>(PropertyNames.textBox).Value;
            Marge = newToken.GetProperty<Int32Property>(PropertyNames.tmarge).Value;
            base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
           
        }


        protected override void OnRender(Rectangle[] rois, int startIndex, int length)
        {
            this.EnvironmentParameters.GetSelection(base.SrcArgs.Surface.Bounds);
             // Everything is centred on the bounding box of the selection, whatever the
             // selection's shape.
             System.Drawing.Rectangle selection = this.EnvironmentParameters.GetSelection(base.SrcArgs.Surface.Bounds).GetBoundsInt();
            // For a selection with Left 0 and Right 201, widths is 200 and xr is 100, so the
            // centre falls on x = 100, the middle pixel of columns 0 to 200.
            long widths=selection.Right - selection.Left -1;
             long heights=selection.Bottom - selection.Top -1;
            int xo = selection.Left;
            int yo = selection.Top;
                double xr = widths  / 2d;
                double yr = heights  / 2d;

              // Serves both as the inset of the filled ellipse and as half the outline pen's
              // width.
              float widthgradient = 2;
            using RenderArgs RgArgs = new RenderArgs(base.DstArgs.Surface);
            // Rg draws onto the destination surface through its own RenderArgs, with antialiasing
            // on.
            Graphics Rg = RgArgs.Graphics;
            Rg.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
            Rg.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // Calls that share this effect's DstArgs lock the same object, so their copying and
            // drawing run one at a time.
            lock (DstArgs.Graphics)
            {
                 for (int i = startIndex; i < startIndex + length; ++i)
                {
                    Rectangle rect = rois[i];
                    // Each region redraws the whole button, but the clip keeps drawing inside that
                    // region. Pixels owned by other regions stay untouched, and the pieces join
                    // up.
                    Rg.SetClip(rect);
                     // Copying the source first means the region starts as the original image
                     // before the button is drawn over it.
                     for (int y = rect.Top;  y < rect.Bottom; ++y)
                    {
                        for (int x = rect.Left; x < rect.Right; ++x)
                        {
                             DstArgs.Surface[x, y] = base.SrcArgs.Surface[x, y];
                        }
                    }
                    using System.Drawing.Pen pen = new System.Drawing.Pen(contour, widthgradient * 2);
                    // With xr 100, TailleXBouton 100 and Marge 10, the outline starts at x = 100 -
                    // 50 + 10 = 60 and is 80 wide. The 4-pixel pen is centred on that path.
                    Rg.DrawEllipse(pen,
                        new RectangleF((float)(xo + xr - TailleXBouton / 2f + Marge), (float)(yo + yr - TailleYBouton / 2f + Marge), (float)(TailleXBouton - 2 * Marge), (float)(TailleYBouton - 2 * Marge)));

                    using LinearGradientBrush brush = new LinearGradientBrush(new RectangleF((float)(xo + xr - TailleXBouton / 2f), (float)(yo + yr - TailleYBouton / 2f), (float)TailleXBouton, (float)TailleYBouton), fond, Color.White, LinearGradientMode.Vertical);
                    // set up gradient with 3 colors
                    ColorBlend cbl = new ColorBlend(3);
                    // Vertically, the top 60% of the brush height is solid background colour,
                    // which then blends to white at the bottom edge.
                    cbl.Colors = new Color[] { fond, fond, Color.White };
                    cbl.Positions = new float[] { 0, 0.6f, 1 };
                    brush.InterpolationColors = cbl;
                    // The fill is inset by widthgradient on each side, so in the example it starts
                    // at 62 and is 76 wide. It meets the inner edge of the 4-pixel outline.
                    Rg.FillEllipse(brush, new RectangleF((float)(xo + xr - TailleXBouton / 2f + Marge + widthgradient), (float)(yo + yr - TailleYBouton / 2f + Marge + widthgradient), (float)(TailleXBouton - 2 * Marge - 2 * widthgradient), (float)(TailleYBouton -  2 * Marge - 2 * widthgradient)));

                    using System.Drawing.Font font = new System.Drawing.Font(police, policesize);
                    using System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(couleurTexte);
                    SizeF StringSize = Rg.MeasureString(textBox1, font);

                    // The text box is centred, then shifted by the offset: with xo 0, xr 100, text
                    // width 40 and offset 0.5, x = 100 - (20 - 50) = 130, putting the text centre
                    // at 150.
                    Rg.DrawString(textBox1, font, textBrush, (float)(xo + xr - (StringSize.Width / 2 - xr * TxOffset.First)), (float)(yo + yr - (StringSize.Height / 2 - yr * TxOffset.Second)));

                    using LinearGradientBrush highlight = new LinearGradientBrush(new RectangleF((float)(xo + xr - TailleXBouton / 4), (float)(yo + yr - TailleYBouton / 2f + Marge + 2 * widthgradient), TailleXBouton / 2f, (float)TailleYBouton / 3.5f + 1), Color.White, Color.Transparent, LinearGradientMode.Vertical);
                    // The highlight is half the button wide and a 3.5th of its height, and it
                    // starts 4 pixels below the inset top. TailleXBouton / 4 is integer division,
                    // so a 102-wide button gives 25. The brush rectangle is one pixel taller than
                    // the ellipse it fills.
                    Rg.FillEllipse(highlight, new RectangleF((float)(xo + xr - TailleXBouton / 4), (float)(yo + yr - TailleYBouton / 2f + Marge + 2 * widthgradient), TailleXBouton / 2f, (float)TailleYBouton / 3.5f));


                }
            }

        }
    }
}
