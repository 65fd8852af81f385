/*
 * Applies a Paint.NET photo effect that white-balances an image against a reference chart,
 * treating the primary and secondary palette colors as the chart's measured white and black
 * patches. OnCreatePropertyCollection captures those colors and builds the dialog, and
 * OnSetRenderInfo stores the chosen chart and whether black is used. OnRender passes each region
 * to Render, which works in linear light: it builds one 256-entry lookup table per channel from
 * the patch values and the chart's target values, then remaps every pixel through the tables.
 */
using System;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;

namespace ChartWhiteBalance;

public class MyEffect : PaintDotNet.Effects.PropertyBasedEffect
{
    /// <summary>
    /// Name, icon and submenu are handed to the base constructor below.
    /// </summary>
    public static readonly Bitmap StaticImage = My.Resources.Resources.MBCCC;
    public static readonly string StaticName = "Chart White Balance";
    public static readonly string StaticSubMenuName = PaintDotNet.Effects.SubmenuNames.Photo;
    public enum Settings
    {
        ChartName,
        UseSecondary,
        Info
    }
    /// <summary>
    /// Member names are both the dropdown entries and the text parsed back in OnSetRenderInfo, so a
    /// rename changes both.
    /// </summary>
    public enum Chart
    {
        MacBethColorCheckerChart,
        QP201,
        Medicol104
    }

    PaintDotNet.ColorBgra white;
    PaintDotNet.ColorBgra black;
    Chart selectedChart;
    bool useBlack;
    public MyEffect() : base(StaticName, StaticImage, StaticSubMenuName, PaintDotNet.Effects.EffectFlags.Configurable)
    {
    }

    protected override PaintDotNet.PropertySystem.PropertyCollection OnCreatePropertyCollection()
    {
        var props = new System.Collections.Generic.List<PaintDotNet.PropertySystem.Property>();
        // Render reads these fields, so the colors used are the ones set when the property
        // collection is created, not at render time.
        white = EnvironmentParameters.PrimaryColor;
        black = EnvironmentParameters.SecondaryColor;
        props.Add(new PaintDotNet.PropertySystem.StringProperty(Settings.Info, "Make sure the primary and secondary colors are set to the chart white and black patch before running the tool!" + "\r\n" + "White is " + white.ToString() + "\r\n" + "Black is " + black.ToString(), 256, true));
        props.Add(new PaintDotNet.PropertySystem.StaticListChoiceProperty(Settings.ChartName, Enum.GetNames(typeof(Chart))));
        props.Add(new PaintDotNet.PropertySystem.BooleanProperty(Settings.UseSecondary, false));
        return new PaintDotNet.PropertySystem.PropertyCollection(props);
    }

    protected override PaintDotNet.IndirectUI.ControlInfo OnCreateConfigUI(PaintDotNet.PropertySystem.PropertyCollection props)
    {
        var configUI = CreateDefaultConfigUI(props);
        configUI.SetPropertyControlValue(Settings.ChartName, PaintDotNet.IndirectUI.ControlInfoPropertyNames.DisplayName, "Chart type");
        configUI.SetPropertyControlValue(Settings.UseSecondary, PaintDotNet.IndirectUI.ControlInfoPropertyNames.DisplayName, "Include black");
        configUI.SetPropertyControlValue(nameof(Settings.Info), PaintDotNet.IndirectUI.ControlInfoPropertyNames.ShowHeaderLine, true);
        return configUI;
    }

    protected override void OnSetRenderInfo(PaintDotNet.Effects.PropertyBasedEffectConfigToken newToken, PaintDotNet.RenderArgs dstArgs, PaintDotNet.RenderArgs srcArgs)
    {
        // The choice value is turned into a string and parsed by name, which works because the
        // choices come from Enum.GetNames(typeof(Chart)).
        selectedChart = (Chart)Conversions.ToInteger(Enum.Parse(typeof(Chart), Conversions.ToString(newToken.GetProperty<PaintDotNet.PropertySystem.StaticListChoiceProperty>(Settings.ChartName).Value)));
        useBlack = newToken.GetProperty<PaintDotNet.PropertySystem.BooleanProperty>(Settings.UseSecondary).Value;
        base.OnSetRenderInfo(newToken, dstArgs, srcArgs);
    }

    private void Render(PaintDotNet.Surface dst, PaintDotNet.Surface src, Rectangle rect)
    {
        // Patch colors are moved to linear scale so slopes and offsets act on linear values.
        double[] white_in = {
            InverseGammaCorrection(white.R / 255d),
            InverseGammaCorrection(white.G / 255d),
            InverseGammaCorrection(white.B / 255d)
        };
        double[] black_in = {
            InverseGammaCorrection(black.R / 255d),
            InverseGammaCorrection(black.G / 255d),
            InverseGammaCorrection(black.B / 255d)
        };
        // out_ arrays hold each chart's target white and in_ arrays its target black, per R, G, B,
        // in linear scale; out_P201 and in_P201 double as the working pair used below.
        double[] out_P201 = {
            0.865872470000000d,
            0.869572690000000d,
            0.830972230000000d
        }, in_P201 = {
            0.047443929d,
            0.045684563d,
            0.044870793d
        }, out_MBCC = {
            0.892592598879040d,
            0.886880188892440d,
            0.843649743298180d
        }, in_MBCC = {
            0.0316739223528380d,
            0.031037900203252d,
            0.031544644010470d
        }, out_Medicol = {
            0.819260018d,
            0.832209516d,
            0.839764229d
        }, in_Medicol = {
            0.00415612445d,
            0.00440775324d,
            0.00448763389d
        };
        // The switch repoints the working pair; QP201 keeps its starting values.
        switch (selectedChart)
        {
            case Chart.MacBethColorCheckerChart:
                {
                    out_P201 = out_MBCC;
                    in_P201 = in_MBCC;
                    break;
                }

            case Chart.QP201:
                {
                    break;
                }

            case Chart.Medicol104:
                {
                    out_P201 = out_Medicol;
                    in_P201 = in_Medicol;
                    break;
                }
        }

        // Index 0, 1 and 2 of lookup match the R, G, B order of the patch arrays.
        var r_lookup = new byte[256];
        var g_lookup = new byte[256];
        var b_lookup = new byte[256];
        var lookup = new[] { r_lookup, g_lookup, b_lookup };
        if (useBlack)
        {
            var slopes = new double[3];
            for (int c = 0, c_end = slopes.Length - 1; c <= c_end; c++)
            {
                if (white_in[c] != black_in[c])
                {
                    // The line maps measured black to target black and measured white to target
                    // white. With white_in 0.8, black_in 0.05 and the MBCC red targets: slope =
                    // (0.8926 - 0.0317) / 0.75 ≈ 1.148, so 0.05 maps to 0.0317 and 0.8 to 0.0317 +
                    // 0.75 × 1.148 ≈ 0.8926.
                    slopes[c] = (out_P201[c] - in_P201[c]) / (white_in[c] - black_in[c]);
                }
                else
                {
                    // Equal patches would make the difference zero, so only the white ratio is
                    // used.
                    slopes[c] = out_P201[c] / white_in[c];
                }
            }

            for (int col = 0, col_end = 255; col <= col_end; col++)
            {
                double src_pix = InverseGammaCorrection(col / 255d);
                // Values darker than the black patch come out negative and GammaCorrection turns
                // them into 0. Values above 1 are capped there and again by Math.Min at 255.
                for (int c = 0, c_end = 2; c <= c_end; c++)
                    lookup[c][col] = (byte)Math.Round(Math.Min(Math.Round(GammaCorrection((src_pix - black_in[c]) * slopes[c] + in_P201[c]) * 255d), 255d));
            }
        }
        else
        {
            var slopes = new double[3];
            // Without black, each channel is only scaled: with white_in 0.8 and target 0.8926 the
            // slope is about 1.116, so the white patch lands on its target.
            for (int c = 0, c_end = slopes.Length - 1; c <= c_end; c++)
                slopes[c] = out_P201[c] / white_in[c];
            for (int col = 0, col_end = 255; col <= col_end; col++)
            {
                double src_pix = InverseGammaCorrection(col / 255d);
                for (int c = 0, c_end = 2; c <= c_end; c++)
                    lookup[c][col] = (byte)Math.Round(Math.Min(Math.Round(GammaCorrection(src_pix * slopes[c]) * 255d), 255d));
            }
        }

        // Alpha is forced to 255, so any transparency in the source is dropped.
        for (int y = rect.Top, y_end = rect.Bottom - 1; y <= y_end; y++)
        {
            for (int x = rect.Left, x_end = rect.Right - 1; x <= x_end; x++)
            {
                var col = src[x, y];
                col.R = r_lookup[col.R];
                col.G = g_lookup[col.G];
                col.B = b_lookup[col.B];
                col.A = 255;
                dst[x, y] = col;
            }
        }
    }

    protected override void OnRender(Rectangle[] rois, int startIndex, int length)
    {
        if (length == 0)
            return;
        // Every call to Render rebuilds the three tables for its rectangle.
        for (int i = startIndex, i_end = startIndex + length - 1; i <= i_end; i++)
            Render(DstArgs.Surface, SrcArgs.Surface, rois[i]);
    }
    /// <summary>
    /// Clamps to 0..1 and encodes linear values: below 0.018 it scales by 4.5 (0.01 gives 0.045),
    /// and above that it uses 1.099·x^0.45 − 0.099.
    /// </summary>
    public double GammaCorrection(double sIn)
    {
        double sOut;
        if (sIn > 0.018)
        {
            if (sIn < 1d)
            {
                sOut = 1.099 * Math.Pow(sIn, 0.45) - 0.099;
            }
            else
                sOut = 1d;
        }
        else
        {
            if (sIn < 0d)
            {
                sOut = 0d;
            }
            else
                sOut = 4.5 * sIn;
        }

        return sOut;
    }

    /// <summary>
    /// Undoes GammaCorrection. The 0.081 threshold is 4.5 × 0.018, where the two branches meet. For
    /// example, 0.5 gives (0.599 / 1.099)^2.222 ≈ 0.26. Inputs are not clamped, but callers pass
    /// col / 255, which lies in 0..1.
    /// </summary>
    public double InverseGammaCorrection(double sIn)
    {
        double sOut;
        if (sIn <= 0.081)
        {
            sOut = sIn / 4.5;
        }
        else
            sOut = Math.Pow((sIn + 0.099) / 1.099, 2.22222222d);
        return sOut;
    }
}
