/*
 * Binds the controls of a Paint.NET effect configuration dialog to a RoundedRectangleConfigToken
 * in both directions: InitTokenFromDialog reads the controls into the token, and
 * InitDialogFromToken writes a token into the controls. User edits arrive through
 * TokenControlsChanged, the radius-sync handler and the trackbar Scroll handlers. Each of these
 * refreshes enabled states, trackbar ranges and the scaling markers through UpdateTokenControls,
 * then calls FinishTokenUpdate. Code that sets controls itself first detaches the change handlers
 * with RemoveDelegates and reattaches them with AddDelegates afterwards, and token loading also
 * sets block_finish_token_update, so programmatic changes do not feed back into the token.
 * Trackbar ranges and scaling checks are measured against the bounding box of the current
 * selection, and the dialog's screen position is kept in application settings between openings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using PaintDotNet;
using PaintDotNet.Effects;

using SelriRio.Effects.RoundedRectangle.Properties;

namespace SelriRio.Effects.RoundedRectangle
{
    public partial class RoundedRectangleConfigDialog : EffectConfigDialog
    {
        /// <summary>
        /// Set only while InitDialogFromToken loads controls. When it is true, TokenControlsChanged
        /// still refreshes control states but skips FinishTokenUpdate, so a half-loaded dialog is
        /// not written back to the token.
        /// </summary>
        private bool block_finish_token_update;

        public RoundedRectangleConfigDialog()
        {
            // The designer code attaches the change handlers here as well; the
            // RemoveDelegates/AddDelegates pair in InitDialogFromToken leaves each one attached a
            // single time.
            InitializeComponent();
        }

        // Init to default values
        protected override void InitialInitToken()
        {
            // Only a fresh token is made here. The controls are filled from a token in
            // InitDialogFromToken, and buttonResetDefaults_Click resets an existing token with
            // ResetDefaults instead of replacing it.
            theEffectToken = new RoundedRectangleConfigToken();
        }

        // Init token to dialog values
        // Effect framework callback
        protected override void InitTokenFromDialog()
        {
            // Every token field is overwritten from the controls, apart from the two brush types,
            // which are assigned only when one of their radio buttons is checked.
            RoundedRectangleConfigToken token = (RoundedRectangleConfigToken)EffectToken;

            token.independent_radii = checkBoxIndependentRadii.Checked;
            token.sync_topleft = checkBoxTopLeft.Checked;
            token.sync_topright = checkBoxTopRight.Checked;
            token.sync_bottomleft = checkBoxBottomLeft.Checked;
            token.sync_bottomright = checkBoxBottomRight.Checked;
            // All eight radius texts are parsed with the same bounds, 0 to Int32.MaxValue, whether
            // or not their text box is currently enabled, so values hidden behind a disabled box
            // still reach the token.
            token.corner_radius_topleft_x = Helper.IntTryParseConstrain(textBoxTopLeftX.Text, 0, Int32.MaxValue);
            token.corner_radius_topleft_y = Helper.IntTryParseConstrain(textBoxTopLeftY.Text, 0, Int32.MaxValue);
            token.corner_radius_topright_x = Helper.IntTryParseConstrain(textBoxTopRightX.Text, 0, Int32.MaxValue);
            token.corner_radius_topright_y = Helper.IntTryParseConstrain(textBoxTopRightY.Text, 0, Int32.MaxValue);
            token.corner_radius_bottomleft_x = Helper.IntTryParseConstrain(textBoxBottomLeftX.Text, 0, Int32.MaxValue);
            token.corner_radius_bottomleft_y = Helper.IntTryParseConstrain(textBoxBottomLeftY.Text, 0, Int32.MaxValue);
            token.corner_radius_bottomright_x = Helper.IntTryParseConstrain(textBoxBottomRightX.Text, 0, Int32.MaxValue);
            token.corner_radius_bottomright_y = Helper.IntTryParseConstrain(textBoxBottomRightY.Text, 0, Int32.MaxValue);

            token.fill = checkBoxFill.Checked;
            token.outline = checkBoxOutline.Checked;
            token.antialias = checkBoxAntialias.Checked;

            // panel2 groups these radio buttons, so WinForms keeps at most one of them checked;
            // with none checked, the token's previous fill_brush_type survives.
            if (radioButtonFillPrimaryColour.Checked)
            {
                token.fill_brush_type = BrushType.SolidPrimary;
            }
            else if (radioButtonFillSecondaryColour.Checked)
            {
                token.fill_brush_type = BrushType.SolidSecondary;
            }
            else if (radioButtonFillLinearGradient.Checked)
            {
                token.fill_brush_type = BrushType.LinearGradient;
            }

            if (radioButtonOutlinePrimaryColour.Checked)
            {
                token.outline_brush_type = BrushType.SolidPrimary;
            }
            else if (radioButtonOutlineSecondaryColour.Checked)
            {
                token.outline_brush_type = BrushType.SolidSecondary;
            }
            else if (radioButtonOutlineLinearGradient.Checked)
            {
                token.outline_brush_type = BrushType.LinearGradient;
            }

            // SelectedIndex is cast straight to LinearGradientModeEx, so the designer's item order
            // Horizontal, Vertical, Forward Diagonal, Backward Diagonal, Angle must match the
            // enum's values; UpdateTokenControls relies on the same mapping for Angle.
            token.fill_linear_gradient_mode = (LinearGradientModeEx)comboBoxFillLinearGradientMode.SelectedIndex;
            token.outline_linear_gradient_mode = (LinearGradientModeEx)comboBoxOutlineLinearGradientMode.SelectedIndex;

            // Angles come from the text boxes, not the trackbars; the trackbars only mirror the
            // text through TokenControlsChanged and the two brush-angle Scroll handlers.
            token.fill_brush_angle = Helper.FloatTryParseWrapAngle180(textBoxFillBrushAngle.Text);
            token.outline_brush_angle = Helper.FloatTryParseWrapAngle180(textBoxOutlineBrushAngle.Text);
        }

        // If the values in the token can't be displayed in our dialog, bail out
        protected override void InitDialogFromToken(EffectConfigToken effectToken)
        {
            // Any exception while loading, such as a gradient mode outside the combo's item range
            // being assigned to SelectedIndex, is shown in a message box instead of being passed
            // to the framework.
            try
            {
                // Tokens of any other type are ignored and the controls stay as they are.
                if (effectToken is RoundedRectangleConfigToken)
                {
                    RoundedRectangleConfigToken token = effectToken as RoundedRectangleConfigToken;
                    // Handlers are detached and finishing is blocked before any control is set, so
                    // no assignment below recalculates the dialog or commits a partly loaded
                    // state; both steps are undone only after UpdateTokenControls has run on the
                    // final values.
                    RemoveDelegates();
                    BlockFinishTokenUpdate();

                    checkBoxIndependentRadii.Checked = token.independent_radii;
                    checkBoxTopLeft.Checked = token.sync_topleft;
                    checkBoxTopRight.Checked = token.sync_topright;
                    checkBoxBottomLeft.Checked = token.sync_bottomleft;
                    checkBoxBottomRight.Checked = token.sync_bottomright;
                    textBoxTopLeftX.Text = token.corner_radius_topleft_x.ToString();
                    textBoxTopLeftY.Text = token.corner_radius_topleft_y.ToString();
                    textBoxTopRightX.Text = token.corner_radius_topright_x.ToString();
                    textBoxTopRightY.Text = token.corner_radius_topright_y.ToString();
                    textBoxBottomLeftX.Text = token.corner_radius_bottomleft_x.ToString();
                    textBoxBottomLeftY.Text = token.corner_radius_bottomleft_y.ToString();
                    textBoxBottomRightX.Text = token.corner_radius_bottomright_x.ToString();
                    textBoxBottomRightY.Text = token.corner_radius_bottomright_y.ToString();
                    // Each side's trackbar shows one corner. Top and bottom take the left corner's
                    // X, and left and right take the bottom corner's Y, matching the Scroll
                    // handlers that write Value to that corner and Maximum minus Value to the
                    // opposite one. Values are clamped to the current range; before
                    // UpdateTokenControls has run, that range is the designer's 0 to int.MaxValue.
                    trackBarTop.Value = Helper.Constrain(token.corner_radius_topleft_x,
                                                         trackBarTop.Minimum, trackBarTop.Maximum);
                    trackBarBottom.Value = Helper.Constrain(token.corner_radius_bottomleft_x,
                                                            trackBarBottom.Minimum, trackBarBottom.Maximum);
                    trackBarLeft.Value = Helper.Constrain(token.corner_radius_bottomleft_y,
                                                          trackBarLeft.Minimum, trackBarLeft.Maximum);
                    trackBarRight.Value = Helper.Constrain(token.corner_radius_bottomright_y,
                                                           trackBarRight.Minimum, trackBarRight.Maximum);

                    checkBoxFill.Checked = token.fill;
                    checkBoxOutline.Checked = token.outline;
                    checkBoxAntialias.Checked = token.antialias;

                    // Any brush type other than the two solid ones selects the gradient button, so
                    // an unexpected value still checks exactly one button.
                    if (token.fill_brush_type == BrushType.SolidPrimary)
                    {
                        radioButtonFillPrimaryColour.Checked = true;
                    }
                    else if (token.fill_brush_type == BrushType.SolidSecondary)
                    {
                        radioButtonFillSecondaryColour.Checked = true;
                    }
                    else
                    {
                        radioButtonFillLinearGradient.Checked = true;
                    }

                    if (token.outline_brush_type == BrushType.SolidPrimary)
                    {
                        radioButtonOutlinePrimaryColour.Checked = true;
                    }
                    else if (token.outline_brush_type == BrushType.SolidSecondary)
                    {
                        radioButtonOutlineSecondaryColour.Checked = true;
                    }
                    else
                    {
                        radioButtonOutlineLinearGradient.Checked = true;
                    }

                    comboBoxFillLinearGradientMode.SelectedIndex = (int)token.fill_linear_gradient_mode;
                    comboBoxOutlineLinearGradientMode.SelectedIndex = (int)token.outline_linear_gradient_mode;

                    // Angles go to the text unchanged, but to the trackbars rounded and clamped to
                    // -180..180, because the trackbars hold whole degrees only.
                    textBoxFillBrushAngle.Text = token.fill_brush_angle.ToString();
                    textBoxOutlineBrushAngle.Text = token.outline_brush_angle.ToString();

                    trackBarFillBrushAngle.Value = Helper.Constrain((Int32)Math.Round(token.fill_brush_angle),
                                                                    trackBarFillBrushAngle.Minimum, trackBarFillBrushAngle.Maximum);
                    trackBarOutlineBrushAngle.Value = Helper.Constrain((Int32)Math.Round(token.outline_brush_angle),
                                                                       trackBarOutlineBrushAngle.Minimum, trackBarOutlineBrushAngle.Maximum);

                    // Runs once with all values in place to set enabled states, trackbar ranges
                    // and scaling markers; the assignments above did not trigger it because the
                    // handlers were detached.
                    UpdateTokenControls();
                    UnblockFinishTokenUpdate();
                    AddDelegates();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Rounded Rectangle");
            }
        }

        /// <summary>
        /// Attaches every token-related handler. The OK, Reset, Load and FormClosing handlers are
        /// not listed because they are wired only in the designer code and are never detached.
        /// </summary>
        private void AddDelegates()
        {
            checkBoxIndependentRadii.CheckedChanged += TokenControlsChanged;

            checkBoxTopLeft.CheckedChanged += checkBoxesRadiiSync_CheckedChanged;
            checkBoxTopRight.CheckedChanged += checkBoxesRadiiSync_CheckedChanged;
            checkBoxBottomLeft.CheckedChanged += checkBoxesRadiiSync_CheckedChanged;
            checkBoxBottomRight.CheckedChanged += checkBoxesRadiiSync_CheckedChanged;

            trackBarLeft.Scroll += trackBarLeft_Scroll;
            trackBarTop.Scroll += trackBarTop_Scroll;
            trackBarRight.Scroll += trackBarRight_Scroll;
            trackBarBottom.Scroll += trackBarBottom_Scroll;

            textBoxTopLeftX.TextChanged += TokenControlsChanged;
            textBoxTopLeftY.TextChanged += TokenControlsChanged;
            textBoxTopRightX.TextChanged += TokenControlsChanged;
            textBoxTopRightY.TextChanged += TokenControlsChanged;
            textBoxBottomLeftX.TextChanged += TokenControlsChanged;
            textBoxBottomLeftY.TextChanged += TokenControlsChanged;
            textBoxBottomRightX.TextChanged += TokenControlsChanged;
            textBoxBottomRightY.TextChanged += TokenControlsChanged;

            checkBoxFill.CheckedChanged += TokenControlsChanged;
            radioButtonFillPrimaryColour.CheckedChanged += TokenControlsChanged;
            radioButtonFillSecondaryColour.CheckedChanged += TokenControlsChanged;
            radioButtonFillLinearGradient.CheckedChanged += TokenControlsChanged;
            comboBoxFillLinearGradientMode.SelectedIndexChanged += TokenControlsChanged;
            textBoxFillBrushAngle.TextChanged += TokenControlsChanged;
            trackBarFillBrushAngle.Scroll += trackBarFillBrushAngle_Scroll;

            checkBoxOutline.CheckedChanged += TokenControlsChanged;
            radioButtonOutlinePrimaryColour.CheckedChanged += TokenControlsChanged;
            radioButtonOutlineSecondaryColour.CheckedChanged += TokenControlsChanged;
            radioButtonOutlineLinearGradient.CheckedChanged += TokenControlsChanged;
            comboBoxOutlineLinearGradientMode.SelectedIndexChanged += TokenControlsChanged;
            textBoxOutlineBrushAngle.TextChanged += TokenControlsChanged;
            trackBarOutlineBrushAngle.Scroll += trackBarOutlineBrushAngle_Scroll;

            checkBoxAntialias.CheckedChanged += TokenControlsChanged;
        }

        /// <summary>
        /// Must detach exactly the set that AddDelegates attaches. A handler present in one list
        /// but missing from the other would end up attached twice, or not at all, after a
        /// Remove/Add cycle.
        /// </summary>
        private void RemoveDelegates()
        {
            checkBoxIndependentRadii.CheckedChanged -= TokenControlsChanged;

            checkBoxTopLeft.CheckedChanged -= checkBoxesRadiiSync_CheckedChanged;
            checkBoxTopRight.CheckedChanged -= checkBoxesRadiiSync_CheckedChanged;
            checkBoxBottomLeft.CheckedChanged -= checkBoxesRadiiSync_CheckedChanged;
            checkBoxBottomRight.CheckedChanged -= checkBoxesRadiiSync_CheckedChanged;

            trackBarLeft.Scroll -= trackBarLeft_Scroll;
            trackBarTop.Scroll -= trackBarTop_Scroll;
            trackBarRight.Scroll -= trackBarRight_Scroll;
            trackBarBottom.Scroll -= trackBarBottom_Scroll;

            textBoxTopLeftX.TextChanged -= TokenControlsChanged;
            textBoxTopLeftY.TextChanged -= TokenControlsChanged;
            textBoxTopRightX.TextChanged -= TokenControlsChanged;
            textBoxTopRightY.TextChanged -= TokenControlsChanged;
            textBoxBottomLeftX.TextChanged -= TokenControlsChanged;
            textBoxBottomLeftY.TextChanged -= TokenControlsChanged;
            textBoxBottomRightX.TextChanged -= TokenControlsChanged;
            textBoxBottomRightY.TextChanged -= TokenControlsChanged;

            checkBoxFill.CheckedChanged -= TokenControlsChanged;
            radioButtonFillPrimaryColour.CheckedChanged -= TokenControlsChanged;
            radioButtonFillSecondaryColour.CheckedChanged -= TokenControlsChanged;
            radioButtonFillLinearGradient.CheckedChanged -= TokenControlsChanged;
            comboBoxFillLinearGradientMode.SelectedIndexChanged -= TokenControlsChanged;
            textBoxFillBrushAngle.TextChanged -= TokenControlsChanged;
            trackBarFillBrushAngle.Scroll -= trackBarFillBrushAngle_Scroll;

            checkBoxOutline.CheckedChanged -= TokenControlsChanged;
            radioButtonOutlinePrimaryColour.CheckedChanged -= TokenControlsChanged;
            radioButtonOutlineSecondaryColour.CheckedChanged -= TokenControlsChanged;
            radioButtonOutlineLinearGradient.CheckedChanged -= TokenControlsChanged;
            comboBoxOutlineLinearGradientMode.SelectedIndexChanged -= TokenControlsChanged;
            textBoxOutlineBrushAngle.TextChanged -= TokenControlsChanged;
            trackBarOutlineBrushAngle.Scroll -= trackBarOutlineBrushAngle_Scroll;

            checkBoxAntialias.CheckedChanged -= TokenControlsChanged;
        }

        /// <summary>
        /// Called only around the control updates in InitDialogFromToken.
        /// </summary>
        private void BlockFinishTokenUpdate()
        {
            block_finish_token_update = true;
        }

        private void UnblockFinishTokenUpdate()
        {
            block_finish_token_update = false;
        }

        // Show panels over radii which will be scaled down (because their sum > side's length)
        private void UpdateScalingIndicators()
        {
            // Side lengths come from the bounding box of the current selection, not the whole
            // image, so a non-rectangular selection is measured by its box.
            PdnRegion selectionRegion = Effect.EnvironmentParameters.GetSelection(Effect.EnvironmentParameters.SourceSurface.Bounds);
            Rectangle selectionBounds = selectionRegion.GetBoundsInt();

            if (checkBoxIndependentRadii.Checked)
            {
                // Top and bottom each pass two corners' X radii with the width; for example,
                // top-left X 60 and top-right X 50 on a 100-pixel-wide selection make 110 against
                // 100.
                panelScalingTop.Visible = Helper.RequiresScaling(textBoxTopLeftX.Text, textBoxTopRightX.Text,
                                                                 selectionBounds.Width);

                panelScalingBottom.Visible = Helper.RequiresScaling(textBoxBottomLeftX.Text, textBoxBottomRightX.Text,
                                                                    selectionBounds.Width);

                // A synced corner has its Y box disabled, so its X text stands in for Y in the
                // left and right checks.
                panelScalingLeft.Visible = Helper.RequiresScaling(checkBoxTopLeft.Checked ? textBoxTopLeftX.Text : textBoxTopLeftY.Text,
                                                                  checkBoxBottomLeft.Checked ? textBoxBottomLeftX.Text : textBoxBottomLeftY.Text,
                                                                  selectionBounds.Height);

                panelScalingRight.Visible = Helper.RequiresScaling(checkBoxTopRight.Checked ? textBoxTopRightX.Text : textBoxTopRightY.Text,
                                                                   checkBoxBottomRight.Checked ? textBoxBottomRightX.Text : textBoxBottomRightY.Text,
                                                                   selectionBounds.Height);
            }
            else
            {
                // Without independent radii, only the top-left X box is editable and stands for
                // all four corners. It is therefore passed as both corners of every side, once
                // against the width and once against the height.
                panelScalingTop.Visible = panelScalingBottom.Visible = Helper.RequiresScaling(textBoxTopLeftX.Text, textBoxTopLeftX.Text,
                                                                                              selectionBounds.Width);

                panelScalingLeft.Visible = panelScalingRight.Visible = Helper.RequiresScaling(textBoxTopLeftX.Text, textBoxTopLeftX.Text,
                                                                                              selectionBounds.Height);
            }

            // The key panel and its label appear only while at least one side marker is shown.
            if (panelScalingTop.Visible || panelScalingBottom.Visible ||
                panelScalingLeft.Visible || panelScalingRight.Visible)
            {
                panelScalingKey.Visible = true;
                labelScalingKey.Visible = true;
            }
            else
            {
                panelScalingKey.Visible = false;
                labelScalingKey.Visible = false;
            }
        }

        private void UpdateTokenControls()
        {
            // This method only sets ranges, colours and Enabled flags, so calling it from the
            // handlers does not raise the CheckedChanged, TextChanged or Scroll events that lead
            // back here.
            UpdateIndependentRadiiDependents();
            UpdateScalingIndicators();

            PdnRegion selectionRegion = Effect.EnvironmentParameters.GetSelection(Effect.EnvironmentParameters.SourceSurface.Bounds);
            Rectangle selectionBounds = selectionRegion.GetBoundsInt();

            trackBarTop.Minimum = trackBarBottom.Minimum = 0;
            // Ranges follow the selection. For a 250×120 selection, top and bottom run 0–250 with
            // LargeChange 25, and left and right run 0–120 with LargeChange 12; integer division
            // gives a LargeChange of 0 for sides shorter than 10 pixels.
            trackBarTop.Maximum = trackBarBottom.Maximum = selectionBounds.Width;
            trackBarTop.SmallChange = trackBarBottom.SmallChange = 1;
            trackBarTop.LargeChange = trackBarBottom.LargeChange = selectionBounds.Width / 10;

            trackBarLeft.Minimum = trackBarRight.Minimum = 0;
            trackBarLeft.Maximum = trackBarRight.Maximum = selectionBounds.Height;
            trackBarLeft.SmallChange = trackBarRight.SmallChange = 1;
            trackBarLeft.LargeChange = trackBarRight.LargeChange = selectionBounds.Height / 10;

            // Both checkboxes turn red when neither is checked, flagging that neither fill nor
            // outline is selected.
            if (checkBoxFill.Checked || checkBoxOutline.Checked)
            {
                checkBoxFill.ForeColor = SystemColors.ControlText;
                checkBoxOutline.ForeColor = SystemColors.ControlText;
            }
            else
            {
                checkBoxFill.ForeColor = Color.Red;
                checkBoxOutline.ForeColor = Color.Red;
            }

            if (checkBoxFill.Checked)
            {
                radioButtonFillPrimaryColour.Enabled = true;
                radioButtonFillSecondaryColour.Enabled = true;
                radioButtonFillLinearGradient.Enabled = true;
            }
            else
            {
                radioButtonFillPrimaryColour.Enabled = false;
                radioButtonFillSecondaryColour.Enabled = false;
                radioButtonFillLinearGradient.Enabled = false;
            }

            // Enabling cascades. The mode combo needs its gradient radio to be both enabled and
            // checked, and the angle controls need the combo enabled with Angle selected, so
            // clearing Fill disables the whole fill chain down to the angle.
            if (radioButtonFillLinearGradient.Enabled && radioButtonFillLinearGradient.Checked)
            {
                comboBoxFillLinearGradientMode.Enabled = true;
            }
            else
            {
                comboBoxFillLinearGradientMode.Enabled = false;
            }

            if (comboBoxFillLinearGradientMode.Enabled && comboBoxFillLinearGradientMode.SelectedIndex == (int)LinearGradientModeEx.Angle)
            {
                textBoxFillBrushAngle.Enabled = true;
                trackBarFillBrushAngle.Enabled = true;
            }
            else
            {
                textBoxFillBrushAngle.Enabled = false;
                trackBarFillBrushAngle.Enabled = false;
            }

            if (checkBoxOutline.Checked)
            {
                radioButtonOutlinePrimaryColour.Enabled = true;
                radioButtonOutlineSecondaryColour.Enabled = true;
                radioButtonOutlineLinearGradient.Enabled = true;
            }
            else
            {
                radioButtonOutlinePrimaryColour.Enabled = false;
                radioButtonOutlineSecondaryColour.Enabled = false;
                radioButtonOutlineLinearGradient.Enabled = false;
            }

            // Same cascade for the outline controls, starting from checkBoxOutline.
            if (radioButtonOutlineLinearGradient.Enabled && radioButtonOutlineLinearGradient.Checked)
            {
                comboBoxOutlineLinearGradientMode.Enabled = true;
            }
            else
            {
                comboBoxOutlineLinearGradientMode.Enabled = false;
            }

            if (comboBoxOutlineLinearGradientMode.Enabled && comboBoxOutlineLinearGradientMode.SelectedIndex == (int)LinearGradientModeEx.Angle)
            {
                textBoxOutlineBrushAngle.Enabled = true;
                trackBarOutlineBrushAngle.Enabled = true;
            }
            else
            {
                textBoxOutlineBrushAngle.Enabled = false;
                trackBarOutlineBrushAngle.Enabled = false;
            }
        }

        /* Repetitious method, but it should work.  It's called when the token controls
         * change, and kind of overwrites all the other logic.  So it shouldn't get into any
         * recursion deep loops.
         */
        private void UpdateIndependentRadiiDependents()
        {
            // Only Enabled flags change here; checked states and texts are kept, so turning
            // independent radii back on brings back the earlier per-corner values.
            if (checkBoxIndependentRadii.Checked)
            {
                /* checkBoxTopLeft.Checked etc could be passed here but since we need to disable
                 * the corresponding textBoxes anyhow, the handling is simpler sans logical operator */
                checkBoxTopLeft.Enabled = true;
                checkBoxBottomLeft.Enabled = true;
                checkBoxTopRight.Enabled = true;
                checkBoxBottomRight.Enabled = true;

                // A corner's Y box is disabled while its sync checkbox is checked. The X boxes
                // stay enabled, and this method never disables top-left X, the radius that stands
                // for every corner when radii are not independent.
                textBoxTopLeftY.Enabled = (checkBoxTopLeft.Checked == true) ? false : true;
                textBoxTopRightX.Enabled = true;
                textBoxTopRightY.Enabled = (checkBoxTopRight.Checked == true) ? false : true;
                textBoxBottomLeftX.Enabled = true;
                textBoxBottomLeftY.Enabled = (checkBoxBottomLeft.Checked == true) ? false : true;
                textBoxBottomRightX.Enabled = true;
                textBoxBottomRightY.Enabled = (checkBoxBottomRight.Checked == true) ? false : true;
            }
            else
            {
                // Don't sync what can't be seen; it confuses users far more than it helps.
                checkBoxTopLeft.Enabled = false;
                checkBoxBottomLeft.Enabled = false;
                checkBoxTopRight.Enabled = false;
                checkBoxBottomRight.Enabled = false;
                textBoxTopLeftY.Enabled = false;
                textBoxTopRightX.Enabled = false;
                textBoxTopRightY.Enabled = false;
                textBoxBottomLeftX.Enabled = false;
                textBoxBottomLeftY.Enabled = false;
                textBoxBottomRightX.Enabled = false;
                textBoxBottomRightY.Enabled = false;
            }
        }

        private void RoundedRectangleConfigDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // If the stored location can't be read or applied, the error is shown and the form
                // keeps the position it already had.
                this.Location = Settings.Default.RoundedRectangleConfigDialog_location;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Rounded Rectangle Config Dialog");
            }
        }

        private void RoundedRectangleConfigDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The location is saved on every close, whether by OK, Cancel or the title bar,
                // because FormClosing runs for each of them.
                Settings.Default.RoundedRectangleConfigDialog_location = this.Location;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Rounded Rectangle Config Dialog");
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // This call is just to cover us in case the user decides to leave without changing anything
            FinishTokenUpdate();
            // Closing raises FormClosing, which stores the dialog position.
            DialogResult = DialogResult.OK;
            Close();
        }

        // Basically need to do all the logical operations on tokens every time any change to a control occurs
        private void TokenControlsChanged(object sender, EventArgs e)
        {
            /* update the trackbar values here since I'm too dumb to find a better way to
             * do it between textbox and trackbar without recursive loops. */
            if (sender == textBoxFillBrushAngle)
            {
                // Only the angle text boxes push values to the trackbars. Setting Value from code
                // does not raise Scroll, so the trackbar's Scroll handler is not re-entered and
                // the text-to-trackbar loop stops here. Math.Round rounds halves to even, so 12.5
                // shows as 12 and 13.5 as 14.
                trackBarFillBrushAngle.Value = (Int32)Math.Round(Helper.FloatTryParseWrapAngle180(textBoxFillBrushAngle.Text));
            }
            else if (sender == textBoxOutlineBrushAngle)
            {
                trackBarOutlineBrushAngle.Value = (Int32)Math.Round(Helper.FloatTryParseWrapAngle180(textBoxOutlineBrushAngle.Text));
            }

            UpdateTokenControls();

            // Commits only outside the blocked section in InitDialogFromToken.
            if (!block_finish_token_update)
            {
                FinishTokenUpdate();
            }
        }

        private void checkBoxesRadiiSync_CheckedChanged(object sender, EventArgs e)
        {
            // Detaching handlers during the refresh and committing once afterwards makes a sync
            // toggle produce a single FinishTokenUpdate call.
            RemoveDelegates();
            UpdateTokenControls();
            AddDelegates();
            FinishTokenUpdate();
        }

        private void trackBarTop_Scroll(object sender, EventArgs e)
        {
            // Handlers are detached so the checkbox and text changes below don't each run
            // TokenControlsChanged or the sync handler; the state is committed once at the end.
            RemoveDelegates();

            // Forces independent radii, because the scaling check uses per-corner values only in
            // that mode, and clears sync on the two corners of this side.
            checkBoxTopLeft.Checked = false;
            checkBoxTopRight.Checked = false;
            checkBoxIndependentRadii.Checked = true;
            // Called directly, because the Checked changes above raised no handler.
            UpdateIndependentRadiiDependents();

            // The two corners split the width. With Maximum 200 and Value 60, top-left X becomes
            // 60 and top-right X becomes 140, so their sum always equals the side length.
            textBoxTopLeftX.Text = trackBarTop.Value.ToString();
            textBoxTopRightX.Text = (trackBarTop.Maximum - trackBarTop.Value).ToString();
            UpdateScalingIndicators();

            AddDelegates();
            FinishTokenUpdate();
        }

        private void trackBarBottom_Scroll(object sender, EventArgs e)
        {
            RemoveDelegates();

            // Same split as the top side, applied to bottom-left and bottom-right X.
            checkBoxBottomLeft.Checked = false;
            checkBoxBottomRight.Checked = false;
            checkBoxIndependentRadii.Checked = true;
            UpdateIndependentRadiiDependents();

            textBoxBottomLeftX.Text = trackBarBottom.Value.ToString();
            textBoxBottomRightX.Text = (trackBarBottom.Maximum - trackBarBottom.Value).ToString();
            UpdateScalingIndicators();

            AddDelegates();
            FinishTokenUpdate();
        }

        private void trackBarLeft_Scroll(object sender, EventArgs e)
        {
            RemoveDelegates();

            // Clearing sync matters here: a synced corner's Y box is disabled and its X text
            // stands in for Y in the scaling check, so the Y values written below would not count
            // there.
            checkBoxTopLeft.Checked = false;
            checkBoxBottomLeft.Checked = false;
            checkBoxIndependentRadii.Checked = true;
            UpdateIndependentRadiiDependents();

            // The left trackbar writes Y values: bottom-left gets Value and top-left gets the
            // rest. For example, Maximum 120 and Value 30 give bottom-left Y 30 and top-left Y 90.
            textBoxBottomLeftY.Text = trackBarLeft.Value.ToString();
            textBoxTopLeftY.Text = (trackBarLeft.Maximum - trackBarLeft.Value).ToString();
            UpdateScalingIndicators();

            AddDelegates();
            FinishTokenUpdate();
        }

        private void trackBarRight_Scroll(object sender, EventArgs e)
        {
            RemoveDelegates();

            checkBoxTopRight.Checked = false;
            checkBoxBottomRight.Checked = false;
            checkBoxIndependentRadii.Checked = true;
            UpdateIndependentRadiiDependents();

            // Mirrors the left side: bottom-right Y takes Value and top-right Y takes the
            // remainder.
            textBoxBottomRightY.Text = trackBarRight.Value.ToString();
            textBoxTopRightY.Text = (trackBarRight.Maximum - trackBarRight.Value).ToString();
            UpdateScalingIndicators();

            AddDelegates();
            FinishTokenUpdate();
        }

        private void trackBarFillBrushAngle_Scroll(object sender, EventArgs e)
        {
            // Setting Text raises TextChanged, which goes through TokenControlsChanged to refresh
            // the dialog and commit, so this handler needs nothing more.
            textBoxFillBrushAngle.Text = trackBarFillBrushAngle.Value.ToString();
        }

        private void trackBarOutlineBrushAngle_Scroll(object sender, EventArgs e)
        {
            // Follows the same path as the fill angle, through the TextChanged event of
            // textBoxOutlineBrushAngle.
            textBoxOutlineBrushAngle.Text = trackBarOutlineBrushAngle.Value.ToString();
        }

        private void buttonResetDefaults_Click(object sender, EventArgs e)
        {
            // Only a RoundedRectangleConfigToken is reset; for any other token the click does
            // nothing.
            if (theEffectToken is RoundedRectangleConfigToken)
            {
                RoundedRectangleConfigToken token = theEffectToken as RoundedRectangleConfigToken;
                // ResetDefaults changes the token in place, and InitDialogFromToken then loads it
                // into the controls with finishing blocked. FinishTokenUpdate is therefore called
                // explicitly afterwards to commit the reset values.
                token.ResetDefaults();
                InitDialogFromToken(token);
                FinishTokenUpdate();
            }
        }
    }
}
