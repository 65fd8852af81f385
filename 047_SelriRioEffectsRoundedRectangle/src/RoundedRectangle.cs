/*
 * A Paint.NET render effect that paints a rounded rectangle, filled, outlined or both, over the
 * selection's bounding box. OnSetRenderInfo hands the settings token to GenerateSurface, which
 * draws into a private copy of the source only when the token's values differ from the last drawn
 * ones or no buffer exists. Render then only copies the requested regions from that buffer, or
 * from the source when no buffer exists, so OnSetRenderInfo must run before Render. The token
 * class supplies value equality for that check and a copy for the host, and Helper scales each
 * pair of corner radii so they fit the edge they share.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using PaintDotNet;
using PaintDotNet.Effects;

namespace SelriRio.Effects.RoundedRectangle
{
    /// <summary>
    /// Holds at most one buffer surface at a time. It is built in OnSetRenderInfo and read by every
    /// later Render call until the parameters change.
    /// </summary>
    public sealed class RoundedRectangle
        : Effect
    {
        /// <summary>
        /// Off-screen surface with the finished picture. It is null before the first draw, after a
        /// failed draw and after disposal, and Render then copies the source instead.
        /// </summary>
        private RenderArgs buffer_render_args;

        public static string StaticName
        {
            get
            {
                return "Rounded Rectangle";
            }
        }

        /// <summary>
        /// Loads the icon from a resource embedded next to the RoundedRectangle type. On failure
        /// the message is shown and null is returned, so the effect is still built, only without an
        /// icon.
        /// </summary>
        public static Bitmap StaticIcon
        {
            get
            {
                Bitmap thumb = null;
                try
                {
                    thumb = new Bitmap(typeof(RoundedRectangle), "RoundedRectangle.Icon.png");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                return thumb;
            }
        }

        public static string StaticSubMenuName
        {
            get
            {
                return SubmenuNames.Render;
            }
        }

        /// <summary>
        /// The token last drawn into the buffer, compared with each incoming token to skip a
        /// redraw. It starts as the defaults, so a first call with default settings still draws,
        /// because the buffer is then null.
        /// </summary>
        RoundedRectangleConfigToken parameters = new RoundedRectangleConfigToken();

        public RoundedRectangle()
            : base(StaticName, StaticIcon, StaticSubMenuName, EffectFlags.Configurable)
        {
        }

        /// <summary>
        /// Releases the buffer when the effect is collected. DisposeAll swallows every error, so
        /// the finalizer does not throw.
        /// </summary>
        ~RoundedRectangle()
        {
            DisposeAll();
        }

        /// <summary>
        /// Safe to call repeatedly: after the first call the field is null, so later calls do
        /// nothing, and any error from Dispose is swallowed.
        /// </summary>
        private void DisposeAll()
        {
            try
            {
                if (buffer_render_args != null)
                {
                    buffer_render_args.Dispose();
                    buffer_render_args = null;
                }
            }
            catch { }
        }

        public override EffectConfigDialog CreateConfigDialog()
        {
            return new RoundedRectangleConfigDialog();
        }

        protected override void OnSetRenderInfo(
            EffectConfigToken parameters,
            RenderArgs dstArgs,
            RenderArgs srcArgs)
        {
            // The cast requires a RoundedRectangleConfigToken. Any other token type throws here,
            // outside GenerateSurface's own error handling.
            this.GenerateSurface((RoundedRectangleConfigToken)parameters, dstArgs, srcArgs);
            base.OnSetRenderInfo(parameters, dstArgs, srcArgs);
        }

        /// <summary>
        /// Only copies pixels. All drawing happened earlier in GenerateSurface, so calls for
        /// different regions share nothing but the finished buffer.
        /// </summary>
        public override void Render(
            EffectConfigToken parameters,
            RenderArgs dstArgs,
            RenderArgs srcArgs,
            Rectangle[] rois,
            int startIndex,
            int length)
        {
            // Only rois[startIndex] to rois[startIndex + length - 1] are copied. Without a buffer,
            // because drawing it failed, the source is copied unchanged.
            dstArgs.Surface.CopySurface(buffer_render_args == null ? srcArgs.Surface : buffer_render_args.Surface, rois, startIndex, length);
        }

        /// <summary>
        /// Rebuilds the whole buffer: it copies the source, then paints the shape clipped to the
        /// selection with brushes made from the environment's primary and secondary colours and its
        /// brush width. Every GDI+ object it creates is disposed in finally blocks, and any failure
        /// leaves no buffer.
        /// </summary>
        private void GenerateSurface(
            RoundedRectangleConfigToken parameters,
            RenderArgs dstArgs,
            RenderArgs srcArgs)
        {
            // The == here is the token's overloaded operator, so this compares every setting, not
            // the reference. The colours and brush width are read from the environment, not the
            // token, so changing only them does not cause a redraw while a buffer exists.
            if (this.parameters == parameters && buffer_render_args != null)
            {
                return;
            }
            // Stored before drawing. If drawing then fails, the catch below drops the buffer, so
            // the next call still draws again even with equal settings.
            this.parameters = parameters;

            try
            {
                // Any earlier buffer is released before a new one of the source's size is
                // allocated.
                DisposeAll();
                buffer_render_args =
                    new RenderArgs(new Surface(srcArgs.Size));
                // Starting from a full copy keeps every pixel outside the shape and outside the
                // selection unchanged.
                buffer_render_args.Surface.CopySurface(srcArgs.Surface);

                // With neither fill nor outline there is nothing to draw, so the buffer stays a
                // copy of the source.
                if (!this.parameters.fill && !this.parameters.outline)
                {
                    return;
                }

                float pen_width =
                    base.EnvironmentParameters.BrushWidth;
                Color color_primary =
                    base.EnvironmentParameters.PrimaryColor.ToColor();
                Color color_secondary =
                    base.EnvironmentParameters.SecondaryColor.ToColor();

                // These quality settings apply to every fill and stroke drawn into the buffer
                // below.
                buffer_render_args.Graphics.CompositingQuality =
                    System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                buffer_render_args.Graphics.InterpolationMode =
                    System.Drawing.Drawing2D.InterpolationMode.High;
                buffer_render_args.Graphics.PixelOffsetMode =
                    System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

                // Antialias picks between smooth and hard-edged fill and stroke edges.
                if (parameters.antialias)
                {
                    buffer_render_args.Graphics.SmoothingMode =
                        System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                    buffer_render_args.Graphics.TextRenderingHint =
                        System.Drawing.Text.TextRenderingHint.AntiAlias;
                }
                else
                {
                    buffer_render_args.Graphics.SmoothingMode =
                        System.Drawing.Drawing2D.SmoothingMode.None;
                    buffer_render_args.Graphics.TextRenderingHint =
                        System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;
                }

                // A stroke is centred on its path, so half the pen width lies on each side of it.
                // For example, a brush width of 4 gives an inset of 2. A fill-only shape has no
                // stroke, so neither its bounds nor its radii are inset.
                float half_pen_width = this.parameters.outline ? pen_width / 2.0f : 0.0f;

                // The shape is laid out on the selection's integer bounding box, while the clip
                // below uses the real selection region, so a non-rectangular selection cuts the
                // shape.
                PdnRegion selectionRegion =
                    base.EnvironmentParameters.GetSelection(srcArgs.Bounds);
                RectangleF selectionBounds =
                    selectionRegion.GetBoundsInt();

                RectangleF draw_bounds = selectionBounds;
                if (this.parameters.outline)
                {
                    // Inset so that the stroke's outer edge lies on the selection bounds. For
                    // example, a box at (10, 10) of size 100 × 50 with a brush width of 4 becomes
                    // (12, 12) of size 96 × 46.
                    draw_bounds.Inflate(-half_pen_width, -half_pen_width);
                }

                // Keeps all drawing inside the selection region itself, not just its bounding box.
                buffer_render_args.Graphics.SetClip(
                    selectionRegion.GetRegionReadOnly(),
                    System.Drawing.Drawing2D.CombineMode.Replace);

                float corner_radius_topleft_x, corner_radius_topleft_y;
                float corner_radius_topright_x, corner_radius_topright_y;
                float corner_radius_bottomleft_x, corner_radius_bottomleft_y;
                float corner_radius_bottomright_x, corner_radius_bottomright_y;

                // With independent radii each corner keeps its own x radius and takes y from x
                // when that corner is synced. Otherwise every radius of all four corners is the
                // top-left x value.
                if (this.parameters.independent_radii)
                {
                    corner_radius_topleft_x
                        = this.parameters.corner_radius_topleft_x;
                    corner_radius_topleft_y
                        = this.parameters.sync_topleft
                        ? this.parameters.corner_radius_topleft_x
                        : this.parameters.corner_radius_topleft_y;

                    corner_radius_topright_x
                        = this.parameters.corner_radius_topright_x;
                    corner_radius_topright_y
                        = this.parameters.sync_topright
                        ? this.parameters.corner_radius_topright_x
                        : this.parameters.corner_radius_topright_y;

                    corner_radius_bottomleft_x
                        = this.parameters.corner_radius_bottomleft_x;
                    corner_radius_bottomleft_y
                        = this.parameters.sync_bottomleft
                        ? this.parameters.corner_radius_bottomleft_x
                        : this.parameters.corner_radius_bottomleft_y;

                    corner_radius_bottomright_x
                        = this.parameters.corner_radius_bottomright_x;
                    corner_radius_bottomright_y
                        = this.parameters.sync_bottomright
                        ? this.parameters.corner_radius_bottomright_x
                        : this.parameters.corner_radius_bottomright_y;
                }
                else
                {
                    corner_radius_topleft_x
                        = corner_radius_topright_x
                        = corner_radius_bottomleft_x
                        = corner_radius_bottomright_x
                        = corner_radius_topleft_y
                        = corner_radius_topright_y
                        = corner_radius_bottomleft_y
                        = corner_radius_bottomright_y
                        = this.parameters.corner_radius_topleft_x;
                }

                // Each radius shrinks by half the pen width, so the outer edge of the stroke
                // follows a curve of the chosen radius. For example, a radius of 20 with a brush
                // width of 4 becomes 18. A result below zero is clamped to 0 by ConstrainScale.
                corner_radius_topleft_x -= half_pen_width;
                corner_radius_topleft_y -= half_pen_width;
                corner_radius_topright_x -= half_pen_width;
                corner_radius_topright_y -= half_pen_width;
                corner_radius_bottomleft_x -= half_pen_width;
                corner_radius_bottomleft_y -= half_pen_width;
                corner_radius_bottomright_x -= half_pen_width;
                corner_radius_bottomright_y -= half_pen_width;

                // Radii that share an edge are clamped to at least 0 and, when their sum exceeds
                // the edge length minus 1, scaled in proportion, so the quarter arcs, each
                // spanning one radius along the edge, cannot overlap. For example, a width of 100
                // gives a limit of 99, and radii 80 and 40 (sum 120) become 80 × 99 / 120 = 66 and
                // 40 × 99 / 120 = 33.
                Helper.ConstrainScale(ref corner_radius_topleft_x, ref corner_radius_topright_x, draw_bounds.Width - 1.0f);
                Helper.ConstrainScale(ref corner_radius_bottomleft_x, ref corner_radius_bottomright_x, draw_bounds.Width - 1.0f);
                Helper.ConstrainScale(ref corner_radius_topleft_y, ref corner_radius_bottomleft_y, draw_bounds.Height - 1.0f);
                Helper.ConstrainScale(ref corner_radius_topright_y, ref corner_radius_bottomright_y, draw_bounds.Height - 1.0f);

                // Declared as null so that the finally block can dispose whatever was created
                // before a failure.
                Brush fill_brush = null;
                Pen outline_pen = null;
                Brush outline_brush = null;
                System.Drawing.Drawing2D.GraphicsPath roundedRectanglePath = null;
                System.Drawing.Drawing2D.GraphicsPath roundedRectangleFillPath = null;

                try
                {
                    if (this.parameters.fill)
                    {
                        // Each of the three named brush types gets its own brush. Any other value
                        // falls through to a red and white hatch.
                        if (parameters.fill_brush_type
                            == BrushType.SolidPrimary)
                        {
                            fill_brush = new SolidBrush(color_primary);
                        }
                        else if (parameters.fill_brush_type
                            == BrushType.SolidSecondary)
                        {
                            fill_brush = new SolidBrush(color_secondary);
                        }
                        else if (parameters.fill_brush_type
                            == BrushType.LinearGradient)
                        {
                            // GDI+ measures the gradient angle clockwise, so subtracting from 360
                            // makes the stored angle turn the other way on screen. For example, 45
                            // becomes 315.
                            if (this.parameters.fill_linear_gradient_mode
                                    == LinearGradientModeEx.Angle)
                            {
                                // The gradient spans the whole selection box, not the inset
                                // drawing box, so the colours run across the full selection.
                                fill_brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    selectionBounds,
                                    color_primary,
                                    color_secondary,
                                    360.0f
                                        - this.parameters.fill_brush_angle);
                            }
                            else
                            {
                                // The cast relies on the first four LinearGradientModeEx values
                                // having the same order and numbers as GDI+'s LinearGradientMode:
                                // Horizontal 0, Vertical 1, ForwardDiagonal 2, BackwardDiagonal 3.
                                // Angle is handled above.
                                fill_brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    selectionBounds,
                                    color_primary,
                                    color_secondary,
                                    (System.Drawing.Drawing2D.LinearGradientMode)
                                        this.parameters.
                                            fill_linear_gradient_mode);
                            }
                        }
                        else
                        {
                            fill_brush = new System.Drawing.Drawing2D.HatchBrush(
                                System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal,
                                Color.Red,
                                Color.White);
                        }
                    }

                    if (this.parameters.outline)
                    {
                        if (parameters.outline_brush_type
                            == BrushType.SolidPrimary)
                        {
                            outline_brush = new SolidBrush(color_primary);
                        }
                        else if (parameters.outline_brush_type
                            == BrushType.SolidSecondary)
                        {
                            outline_brush = new SolidBrush(color_secondary);
                        }
                        else if (parameters.outline_brush_type
                            == BrushType.LinearGradient)
                        {
                            if (this.parameters.outline_linear_gradient_mode
                                    == LinearGradientModeEx.Angle)
                            {
                                outline_brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    selectionBounds,
                                    color_primary,
                                    color_secondary,
                                    360.0f
                                        - this.parameters.outline_brush_angle);
                            }
                            else
                            {
                                outline_brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                                    selectionBounds,
                                    color_primary,
                                    color_secondary,
                                    (System.Drawing.Drawing2D.LinearGradientMode)
                                        this.parameters.
                                            outline_linear_gradient_mode);
                            }
                        }
                        else
                        {
                            outline_brush = new System.Drawing.Drawing2D.HatchBrush(
                                System.Drawing.Drawing2D.HatchStyle.BackwardDiagonal,
                                Color.Red,
                                Color.White);
                        }

                        // The pen draws with the brush rather than a plain colour, so the outline
                        // can be a gradient as well, at the full brush width.
                        outline_pen = new Pen(outline_brush, pen_width);
                    }

                    // One path serves the plain fill, the stroke and the combined case below.
                    roundedRectanglePath = CreateRoundedRectangleGraphicsPath(
                        draw_bounds,
                        corner_radius_topleft_x, corner_radius_topleft_y,
                        corner_radius_topright_x, corner_radius_topright_y,
                        corner_radius_bottomleft_x, corner_radius_bottomleft_y,
                        corner_radius_bottomright_x, corner_radius_bottomright_y);

                    // When both are on, the fill is limited to the area inside the stroke before
                    // the stroke is drawn on top, so it does not extend under the whole width of
                    // the stroke.
                    if (this.parameters.fill
                        && this.parameters.outline)
                    {
                        System.Drawing.Drawing2D.GraphicsPath outline_path = null;
                        System.Drawing.Drawing2D.Matrix outline_widen_matrix = null;
                        Region region = null;

                        try
                        {
                            outline_path
                                = (System.Drawing.Drawing2D.GraphicsPath)
                                    roundedRectanglePath.Clone();

                            // The band is widened with a pen one unit narrower, so each side of it
                            // shrinks by half a unit and the fill reaches half a unit under the
                            // stroke's inner edge. The width is restored because the same pen
                            // later draws the outline at full width.
                            float old_pen_width = outline_pen.Width;
                            outline_pen.Width -= 1.0f;
                            outline_widen_matrix
                                = new System.Drawing.Drawing2D.Matrix();
                            // An identity matrix leaves coordinates unchanged; the flatness of 0.1
                            // approximates the curves with line segments within 0.1 units.
                            outline_path.Widen(
                                outline_pen,
                                outline_widen_matrix,
                                0.1f);
                            outline_pen.Width = old_pen_width;

                            roundedRectangleFillPath
                                = (System.Drawing.Drawing2D.GraphicsPath)
                                    roundedRectanglePath.Clone();
                            roundedRectangleFillPath.FillMode
                                = System.Drawing.Drawing2D.FillMode.Alternate;
                            // With Alternate fill mode, areas covered by both the shape and the
                            // added band are covered twice and count as outside, so the band is
                            // left unfilled; the clip region below removes it as well.
                            roundedRectangleFillPath.AddPath(outline_path, false);

                            // Clip region: the shape minus the stroke band.
                            region = new Region(roundedRectanglePath);
                            region.Exclude(outline_path);
                            buffer_render_args.Graphics.SetClip(
                                region,
                                System.Drawing.Drawing2D.CombineMode.Replace);

                            buffer_render_args.Graphics.FillPath(
                                fill_brush,
                                roundedRectangleFillPath);
                            // Restores the selection clip so that the outline drawn next is
                            // limited only by the selection.
                            buffer_render_args.Graphics.SetClip(
                                selectionRegion.GetRegionReadOnly(),
                                System.Drawing.Drawing2D.CombineMode.Replace);
                        }
                        finally
                        {
                            // Each disposal sits in its own try so that one failure does not skip
                            // the rest.
                            try
                            {
                                if (outline_path != null)
                                {
                                    outline_path.Dispose();
                                }
                            }
                            catch { }
                            try
                            {
                                if (outline_widen_matrix != null)
                                {
                                    outline_widen_matrix.Dispose();
                                }
                            }
                            catch { }
                            try
                            {
                                if (region != null)
                                {
                                    region.Dispose();
                                }
                            }
                            catch { }
                        }
                    }
                    else if (this.parameters.fill)
                    {
                        buffer_render_args.Graphics.FillPath(
                            fill_brush,
                            roundedRectanglePath);
                    }
                    // The outline is drawn last so it lies over any fill.
                    if (this.parameters.outline)
                    {
                        buffer_render_args.Graphics.DrawPath(
                            outline_pen,
                            roundedRectanglePath);
                    }
                }
                finally
                {
                    // Runs on success and failure alike; each object is disposed separately for
                    // the same reason as above.
                    try
                    {
                        if (fill_brush != null)
                        {
                            fill_brush.Dispose();
                        }
                    }
                    catch { }
                    try
                    {
                        if (outline_brush != null)
                        {
                            outline_brush.Dispose();
                        }
                    }
                    catch { }
                    try
                    {
                        if (outline_pen != null)
                        {
                            outline_pen.Dispose();
                        }
                    }
                    catch { }
                    try
                    {
                        if (roundedRectanglePath != null)
                        {
                            roundedRectanglePath.Dispose();
                        }
                    }
                    catch { }
                    try
                    {
                        if (roundedRectangleFillPath != null)
                        {
                            roundedRectangleFillPath.Dispose();
                        }
                    }
                    catch { }
                }
            }
            catch (Exception ex)
            {
                // Drawing errors are reported to the user and not rethrown. The failed buffer is
                // dropped, so the picture stays as it was and the next call draws again.
                DisposeAll();
                MessageBox.Show(
                    "An error occurred while generating surface:\n\n" + ex.Message,
                    "Generating Surface...");
            }
        }

        /// <summary>
        /// Builds one closed path clockwise from the top-left corner out of four quarter arcs, each
        /// drawn in a box of twice its x radius by twice its y radius set in its corner. A
        /// GraphicsPath joins each new segment to the end of the previous one, so the straight top,
        /// right and bottom edges come from these joins, and closing the figure adds the left edge.
        /// </summary>
        private System.Drawing.Drawing2D.GraphicsPath
            CreateRoundedRectangleGraphicsPath(
                RectangleF draw_bounds,
                float corner_radius_topleft_x, float corner_radius_topleft_y,
                float corner_radius_topright_x, float corner_radius_topright_y,
                float corner_radius_bottomleft_x, float corner_radius_bottomleft_y,
                float corner_radius_bottomright_x, float corner_radius_bottomright_y)
        {
            System.Drawing.Drawing2D.GraphicsPath roundedRectanglePath = null;
            // For example, a drawing box at (12, 12) with radii of 18 gives an arc box at (12, 12)
            // of size 36 × 36, and its arc from 180° to 270° runs from (12, 30) to (30, 12).
            RectangleF curve_bounds
                = new RectangleF(
                    draw_bounds.X,
                    draw_bounds.Y,
                    2.0f * corner_radius_topleft_x,
                    2.0f * corner_radius_topleft_y);

            roundedRectanglePath
                = new System.Drawing.Drawing2D.GraphicsPath();
            // A zero radius in either direction has no arc, so a zero-length line at the corner
            // point keeps the path passing through a sharp corner.
            if (curve_bounds.Width == 0.0f
                    || curve_bounds.Height == 0.0f)
            {
                roundedRectanglePath.AddLine(
                    curve_bounds.Left, curve_bounds.Top,
                    curve_bounds.Left, curve_bounds.Top);
            }
            else
            {
                roundedRectanglePath.AddArc(curve_bounds, 180, 90);
            }

            // Top-right: the arc box's right edge is set on the drawing box's right edge, and Y is
            // still the top from the first box.
            curve_bounds.X
                = draw_bounds.Right - 2.0f * corner_radius_topright_x;
            curve_bounds.Width = 2.0f * corner_radius_topright_x;
            curve_bounds.Height = 2.0f * corner_radius_topright_y;
            if (curve_bounds.Width == 0.0f
                    || curve_bounds.Height == 0.0f)
            {
                roundedRectanglePath.AddLine(
                    curve_bounds.Right, curve_bounds.Top,
                    curve_bounds.Right, curve_bounds.Top);
            }
            else
            {
                roundedRectanglePath.AddArc(curve_bounds, 270, 90);
            }


            // Bottom-right: both the right and bottom edges of the arc box are set on the drawing
            // box's edges.
            curve_bounds.X
                = draw_bounds.Right - 2.0f * corner_radius_bottomright_x;
            curve_bounds.Y
                = draw_bounds.Bottom - 2.0f * corner_radius_bottomright_y;
            curve_bounds.Width = 2.0f * corner_radius_bottomright_x;
            curve_bounds.Height = 2.0f * corner_radius_bottomright_y;
            if (curve_bounds.Width == 0.0f
                   || curve_bounds.Height == 0.0f)
            {
                roundedRectanglePath.AddLine(
                    curve_bounds.Right, curve_bounds.Bottom,
                    curve_bounds.Right, curve_bounds.Bottom);
            }
            else
            {
                roundedRectanglePath.AddArc(curve_bounds, 0, 90);
            }


            // Bottom-left: X returns to the left edge, and the box's bottom edge lies on the
            // drawing box's bottom edge.
            curve_bounds.X = draw_bounds.X;
            curve_bounds.Y
                = draw_bounds.Bottom - 2.0f * corner_radius_bottomleft_y;
            curve_bounds.Width = 2.0f * corner_radius_bottomleft_x;
            curve_bounds.Height = 2.0f * corner_radius_bottomleft_y;
            if (curve_bounds.Width == 0.0f
                   || curve_bounds.Height == 0.0f)
            {
                roundedRectanglePath.AddLine(
                    curve_bounds.Left, curve_bounds.Bottom,
                    curve_bounds.Left, curve_bounds.Bottom);
            }
            else
            {
                roundedRectanglePath.AddArc(curve_bounds, 90, 90);
            }

            // Adds the left edge from the end of the bottom-left arc back to the start of the
            // top-left arc.
            roundedRectanglePath.CloseAllFigures();
            return roundedRectanglePath;
        }
    }

    /// <summary>
    /// GenerateSurface maps each named value to a brush and any other value to a hatch.
    /// </summary>
    enum BrushType
    {
        SolidPrimary,
        SolidSecondary,
        LinearGradient
    }

    /// <summary>
    /// The first four values match GDI+'s LinearGradientMode, so they can be cast to it; Angle uses
    /// the stored angle instead.
    /// </summary>
    enum LinearGradientModeEx
    {
        Horizontal,
        Vertical,
        ForwardDiagonal,
        BackwardDiagonal,
        Angle
    }

    enum FilterType
    {
        INT,
        UINT,
        FLOAT,
        UFLOAT
    }

    /// <summary>
    /// All settings for one drawing. Equality compares every field, which is what lets
    /// GenerateSurface skip redraws, and Clone goes through the copy constructor, so a new field
    /// must be added to IsEqual, the copy constructor and ResetDefaults together.
    /// </summary>
    class RoundedRectangleConfigToken
        : EffectConfigToken
    {
        /// <summary>
        /// When false, only corner_radius_topleft_x is used, for all eight radii.
        /// </summary>
        internal bool independent_radii;
        /// <summary>
        /// A synced corner takes its y radius from its x radius, and only when independent_radii is
        /// on.
        /// </summary>
        internal bool sync_topleft;
        internal bool sync_topright;
        internal bool sync_bottomleft;
        internal bool sync_bottomright;
        internal int corner_radius_topleft_x;
        internal int corner_radius_topleft_y;
        internal int corner_radius_topright_x;
        internal int corner_radius_topright_y;
        internal int corner_radius_bottomleft_x;
        internal int corner_radius_bottomleft_y;
        internal int corner_radius_bottomright_x;
        internal int corner_radius_bottomright_y;
        internal bool fill;
        internal bool outline;
        internal BrushType fill_brush_type;
        internal BrushType outline_brush_type;
        internal LinearGradientModeEx fill_linear_gradient_mode;
        internal LinearGradientModeEx outline_linear_gradient_mode;
        /// <summary>
        /// Angles in degrees, used only in Angle gradient mode.
        /// </summary>
        internal float fill_brush_angle;
        internal float outline_brush_angle;
        internal bool antialias;

        /// <summary>
        /// Returns false for null and for any other type.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RoundedRectangleConfigToken)
            {
                return RoundedRectangleConfigToken.IsEqual(this, (RoundedRectangleConfigToken)obj);
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Compares all 22 fields, the float angles by exact equality. Neither argument may be
        /// null, because fields are read without a check; this holds for == and != as well.
        /// </summary>
        private static bool IsEqual(
            RoundedRectangleConfigToken a,
            RoundedRectangleConfigToken b)
        {
            return ((a.independent_radii == b.independent_radii)
                && (a.sync_topleft == b.sync_topleft)
                && (a.sync_topright == b.sync_topright)
                && (a.sync_bottomleft == b.sync_bottomleft)
                && (a.sync_bottomright == b.sync_bottomright)
                && (a.fill_brush_angle == b.fill_brush_angle)
                && (a.outline_brush_angle == b.outline_brush_angle)
                && (a.fill == b.fill)
                && (a.outline == b.outline)
                && (a.fill_brush_type == b.fill_brush_type)
                && (a.outline_brush_type == b.outline_brush_type)
                && (a.corner_radius_topleft_x == b.corner_radius_topleft_x)
                && (a.corner_radius_topleft_y == b.corner_radius_topleft_y)
                && (a.corner_radius_topright_x == b.corner_radius_topright_x)
                && (a.corner_radius_topright_y == b.corner_radius_topright_y)
                && (a.corner_radius_bottomleft_x == b.corner_radius_bottomleft_x)
                && (a.corner_radius_bottomleft_y == b.corner_radius_bottomleft_y)
                && (a.corner_radius_bottomright_x == b.corner_radius_bottomright_x)
                && (a.corner_radius_bottomright_y == b.corner_radius_bottomright_y)
                && (a.fill_linear_gradient_mode == b.fill_linear_gradient_mode)
                && (a.outline_linear_gradient_mode == b.outline_linear_gradient_mode)
                && (a.antialias == b.antialias));
        }

        public static bool operator ==(
            RoundedRectangleConfigToken a,
            RoundedRectangleConfigToken b)
        {
            return RoundedRectangleConfigToken.IsEqual(a, b);
        }

        public static bool operator !=(
            RoundedRectangleConfigToken a,
            RoundedRectangleConfigToken b)
        {
            return !RoundedRectangleConfigToken.IsEqual(a, b);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public RoundedRectangleConfigToken()
        {
            ResetDefaults();
        }

        /// <summary>
        /// Copies every field one by one after the base class copies its own state.
        /// </summary>
        protected RoundedRectangleConfigToken(
            RoundedRectangleConfigToken copy)
            : base(copy)
        {
            this.independent_radii = copy.independent_radii;
            this.sync_topleft = copy.sync_topleft;
            this.sync_topright = copy.sync_topright;
            this.sync_bottomleft = copy.sync_bottomleft;
            this.sync_bottomright = copy.sync_bottomright;
            this.corner_radius_topleft_x = copy.corner_radius_topleft_x;
            this.corner_radius_topleft_y = copy.corner_radius_topleft_y;
            this.corner_radius_topright_x = copy.corner_radius_topright_x;
            this.corner_radius_topright_y = copy.corner_radius_topright_y;
            this.corner_radius_bottomleft_x = copy.corner_radius_bottomleft_x;
            this.corner_radius_bottomleft_y = copy.corner_radius_bottomleft_y;
            this.corner_radius_bottomright_x = copy.corner_radius_bottomright_x;
            this.corner_radius_bottomright_y = copy.corner_radius_bottomright_y;
            this.fill = copy.fill;
            this.outline = copy.outline;
            this.fill_brush_type = copy.fill_brush_type;
            this.outline_brush_type = copy.outline_brush_type;
            this.fill_linear_gradient_mode = copy.fill_linear_gradient_mode;
            this.outline_linear_gradient_mode = copy.outline_linear_gradient_mode;
            this.fill_brush_angle = copy.fill_brush_angle;
            this.outline_brush_angle = copy.outline_brush_angle;
            this.antialias = copy.antialias;
        }

        public override object Clone()
        {
            return new RoundedRectangleConfigToken(this);
        }

        /// <summary>
        /// Defaults: all radii 20 with sync on and independent radii off, a forward-diagonal
        /// gradient fill, the outline off, and antialiasing on.
        /// </summary>
        public void ResetDefaults()
        {
            independent_radii = false;
            sync_topleft = sync_topright =
                sync_bottomleft = sync_bottomright = true;
            this.corner_radius_topleft_x
                = this.corner_radius_topleft_y
                = this.corner_radius_topright_x
                = this.corner_radius_topright_y
                = this.corner_radius_bottomleft_x
                = this.corner_radius_bottomleft_y
                = this.corner_radius_bottomright_x
                = this.corner_radius_bottomright_y
                = 20;
            fill = true;
            outline = false;
            fill_brush_type = BrushType.LinearGradient;
            outline_brush_type = BrushType.SolidPrimary;
            fill_linear_gradient_mode
                = LinearGradientModeEx.ForwardDiagonal;
            outline_linear_gradient_mode
                = LinearGradientModeEx.BackwardDiagonal;
            fill_brush_angle = 45.0f;
            outline_brush_angle = -45.0f;
            antialias = true;
        }
    }

    /// <summary>
    /// Parsing and clamping helpers; of these, only the float ConstrainScale is called in this
    /// file.
    /// </summary>
    class Helper
    {
        /// <summary>
        /// Clamps into [min, max]. For example, (150, 0, 100) gives 100, and (-5, 0, 100) gives 0.
        /// </summary>
        internal static int Constrain(
            int i, int min, int max)
        {
            if (i < min)
            {
                i = min;
            }
            else if (i > max)
            {
                i = max;
            }
            return i;
        }

        /// <summary>
        /// A string that does not parse counts as 0. For example, "30", "abc" and 25 give 30 &gt;
        /// 25, so true. The checked sum throws OverflowException instead of wrapping.
        /// </summary>
        internal static bool RequiresScaling(string sa, string sb, int c)
        {
            int a;
            int.TryParse(sa, out a);
            int b;
            int.TryParse(sb, out b);

            int ab = checked(a + b);
            if (ab > c)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Negative inputs become 0. When the sum exceeds c, both are scaled by c / sum with
        /// integer division, which truncates. For example, 30, 20 and 40 give 30 × 40 / 50 = 24 and
        /// 20 × 40 / 50 = 16. A multiplication that overflows throws OverflowException. Returns
        /// whether scaling took place.
        /// </summary>
        internal static bool ConstrainScale(ref int a, ref int b, int c)
        {
            if (a < 0)
            {
                a = 0;
            }
            if (b < 0)
            {
                b = 0;
            }

            int d = checked(a + b);
            if (d > c)
            {
                a = checked(a * c) / d;
                b = checked(b * c) / d;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// The float form of the method above, with no truncation and no overflow check. For
        /// example, 80, 40 and 99 give 66 and 33, and the call returns true.
        /// </summary>
        internal static bool ConstrainScale(ref float a, ref float b, float c)
        {
            if (a < 0.0f)
            {
                a = 0.0f;
            }
            if (b < 0.0f)
            {
                b = 0.0f;
            }

            float d = a + b;
            if (d > c)
            {
                a = a * c / d;
                b = b * c / d;
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// A string that does not parse becomes 0 before clamping. For example, "abc" with a range
        /// of 5 to 50 gives 5.
        /// </summary>
        internal static int IntTryParseConstrain(
            string str, int min, int max)
        {
            int i;
            int.TryParse(str, out i);
            return Constrain(i, min, max);
        }

        /// <summary>
        /// The remainder keeps the sign, so the result lies in [-180, 180]. For example, 270 gives
        /// -90, -200 gives 160, and 540 gives 180. A string that does not parse gives 0.
        /// </summary>
        internal static float FloatTryParseWrapAngle180(string str)
        {
            float f;
            float.TryParse(str, out f);
            f %= 360.0f;
            if (f < -180.0f)
            {
                f += 360.0f;
            }
            else if (f > 180.0f)
            {
                f -= 360.0f;
            }

            return f;
        }

        /// <summary>
        /// Negative remainders are moved up by 360. For example, -90 gives 270, and 450 gives 90. A
        /// string that does not parse gives 0.
        /// </summary>
        internal static float FloatTryParseWrapAngle360(string str)
        {
            float f;
            float.TryParse(str, out f);
            f %= 360.0f;
            if (f < -0.0f)
            {
                f += 360.0f;
            }
            else if (f > 360.0f)
            {
                f -= 360.0f;
            }

            return f;
        }
    }
}
