/*
 * Builds the plugin's upload dialog in code and runs the upload from it. The constructor lays out
 * the site chooser, options, upload type, four link boxes, the Upload button and a progress bar,
 * and wires each option to save straight into Properties.Settings.Default. The Upload click copies
 * the chosen site and its stored token into the shared Settings class and calls DoUpload. DoUpload
 * cuts the source rectangle out of the Paint.NET surface, optionally resizes it, uploads it and
 * fills the link boxes from ParseFormats. Controls live in constructor locals that the handlers
 * capture, so the form keeps no fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PaintDotNet;
using PaintDotNet.Effects;
using ImageShackUpload;
using ImageShackUpload.UploadSites;
using ImageShackUpload.LinkFormats;

namespace ImageShackUpload
{
    /// <summary>
    /// Paint.NET opens this fixed-size dialog through EffectPlugin.CreateConfigDialog.
    /// </summary>
    public class EffectForm : EffectConfigDialog
    {

        /// <summary>
        /// Controls are placed at absolute pixel positions, top to bottom, so moving one means
        /// moving the ones below it by hand.
        /// </summary>
        public EffectForm()
        {
            this.Text = "Upload image...";

            // Equal minimum and maximum sizes lock the form at 435x560.
            this.MinimumSize = new Size(435, 560);
            this.MaximumSize = new Size(435, 560);
            this.Size = new Size(435, 560);
            this.MinimizeBox = false;
            this.MaximizeBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;

            // Header strip at the top; clicking it opens the forum thread through logo_Click.
            PictureBox logo = new PictureBox();
            logo.Size = new Size(419, 120);
            logo.Location = new Point(0, 0);
            logo.BackColor = ColorTranslator.FromHtml("#181818");
            logo.Cursor = System.Windows.Forms.Cursors.Hand;
            logo.BackgroundImageLayout = ImageLayout.Stretch;
            logo.Click += new EventHandler(logo_Click);
            this.Controls.Add(logo);
            this.ForeColor = ColorTranslator.FromHtml("#EFEFEF");

            Label headerTypeLabel = new Label();
            headerTypeLabel.AutoSize = true;
            headerTypeLabel.BackColor = ColorTranslator.FromHtml("#000000");
            headerTypeLabel.Font = new Font(Font.FontFamily, 10);
            headerTypeLabel.Text = "Uploading to:";
            headerTypeLabel.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            headerTypeLabel.Location = new Point(16, 130);
            this.Controls.Add(headerTypeLabel);

            ComboBox outputsite = new ComboBox();
            outputsite.Location = new Point(24, 150);
            outputsite.Width = 384;
            outputsite.DropDownStyle = ComboBoxStyle.DropDownList;
            outputsite.FlatStyle = FlatStyle.Flat;
            outputsite.BackColor = ColorTranslator.FromHtml("#131313");
            outputsite.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            // Items come from GetSiteNames in GetUploadSites order. A combo index is therefore
            // also an index into GetUploadSites(), which the change and Upload handlers rely on.
            outputsite.Items.AddRange(ParseUploadSites.GetSiteNames());
            // An empty LastSite selects the first site. Otherwise the saved name is looked up, and
            // FindIndex gives -1 when no enabled site has that name, leaving nothing selected.
            outputsite.SelectedIndex = Properties.Settings.Default.LastSite == "" ? 0 : ParseUploadSites.GetUploadSites().FindIndex(delegate(ISite site) { return site.Name() == Properties.Settings.Default.LastSite; });
            this.Controls.Add(outputsite);
            // Hooked up after the initial selection, so restoring the saved site does not write it
            // back. Each later change saves the new site name at once.
            outputsite.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                Properties.Settings.Default.LastSite = ParseUploadSites.GetUploadSites()[outputsite.SelectedIndex].Name();
                Properties.Settings.Default.Save();
            };

            Button settings = new Button();
            settings.Size = new Size(355, 20);
            settings.Text = "Site settings";
            settings.BackColor = ColorTranslator.FromHtml("#131313");
            settings.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            settings.FlatStyle = FlatStyle.Popup;
            settings.Location = new Point(24, 175);
            // Opens SiteSettings for the last saved site; see settings_Click.
            settings.Click += new EventHandler(settings_Click);
            this.Controls.Add(settings);

            Label headerOptions = new Label();
            headerOptions.AutoSize = true;
            headerOptions.BackColor = ColorTranslator.FromHtml("#000000");
            headerOptions.Font = new Font(Font.FontFamily, 10);
            headerOptions.Text = "Options:";
            headerOptions.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            headerOptions.Location = new Point(16, 197);
            this.Controls.Add(headerOptions);

            CheckBox resize = new CheckBox();
            resize.AutoSize = true;
            resize.Location = new Point(24, 217);
            // Starts from the saved value. The save handler is attached afterwards, so it runs
            // only on later user changes, as with the other checkboxes.
            resize.Checked = Properties.Settings.Default.ShouldResize;
            resize.Text = "Resize image:";
            resize.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            resize.CheckedChanged += delegate(object sender, EventArgs e)
            {
                Properties.Settings.Default.ShouldResize = resize.Checked;
                Properties.Settings.Default.Save();
            };
            this.Controls.Add(resize);

            ComboBox resizeTo = new ComboBox();
            Size[] resizeSizes = BasicConfig.GetResizeSizes();
            // The size list is usable only while resizing is on; the second CheckedChanged handler
            // below keeps the two in step.
            resizeTo.Enabled = Properties.Settings.Default.ShouldResize;
            resizeTo.DropDownStyle = ComboBoxStyle.DropDownList;
            resizeTo.AutoSize = true;
            resizeTo.FlatStyle = FlatStyle.Flat;
            resizeTo.BackColor = ColorTranslator.FromHtml("#131313");
            resizeTo.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            resizeTo.Location = new Point(115, 210);
            resizeTo.Width = 293;
            // Items are added in GetResizeSizes order, so item index equals array index, which the
            // change handler uses.
            for (int b = 0; b < resizeSizes.Length; b++)
            {
                var size = resizeSizes[b];
                // Size.ToString gives text like "{Width=640, Height=480}".
                var text = new Size(size.Width, size.Height).ToString();

                // The 0x0 entry is shown as "Never resize" instead.
                if (size.Width == 0)
                {
                    text = "Never resize";
                }

                resizeTo.Items.Add(text);
            }

            // Restores the saved choice by reducing each item text to the stored "WxH" form and
            // comparing it with ResizeTo, e.g. "{Width=640, Height=480}" becomes "640x480".
            foreach (string item in resizeTo.Items)
            {
                if (item.Replace("{Width=", "").Replace(", Height=", "x").Replace("}", "") == Properties.Settings.Default.ResizeTo)
                {
                    resizeTo.SelectedIndex = resizeTo.Items.IndexOf(item);
                }
            }

            // Stores the choice as "WxH", e.g. index 4 gives "640x480" and index 0 gives "0x0".
            // DoUpload splits this string on 'x'.
            resizeTo.SelectedIndexChanged += delegate(object sender, EventArgs e)
            {
                Size[] sizes = BasicConfig.GetResizeSizes();
                string selected = sizes[resizeTo.SelectedIndex].Width.ToString() + "x" + sizes[resizeTo.SelectedIndex].Height.ToString();
                selected = selected.Replace("{Width=", "").Replace(", Height=", "x").Replace("}", "");
                Properties.Settings.Default.ResizeTo = selected;
                Properties.Settings.Default.Save();
            };

            // A second handler on the same checkbox: together with the first, a change both saves
            // the flag and enables or disables the size list.
            resize.CheckedChanged += delegate(object sender, EventArgs e)
            {
                resizeTo.Enabled = resize.Checked;
            };
            this.Controls.Add(resizeTo);

            CheckBox confirmUploads = new CheckBox();
            confirmUploads.AutoSize = true;
            confirmUploads.Location = new Point(24, 243);
            // Saved AskFirst flag; DoUpload asks for confirmation only when it is set.
            confirmUploads.Checked = Properties.Settings.Default.AskFirst;
            confirmUploads.Text = "Confirm uploads before uploading.";
            confirmUploads.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            confirmUploads.CheckedChanged += delegate(object sender, EventArgs e)
            {
                Properties.Settings.Default.AskFirst = confirmUploads.Checked;
                Properties.Settings.Default.Save();
            };
            this.Controls.Add(confirmUploads);

            CheckBox forceSilent = new CheckBox();
            forceSilent.AutoSize = true;
            forceSilent.Location = new Point(24, 261);
            // Saved ForceSilent flag, written back on every change.
            forceSilent.Checked = Properties.Settings.Default.ForceSilent;
            forceSilent.Text = "Don't open Internet window when uploading";
            forceSilent.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            forceSilent.CheckedChanged += delegate(object sender, EventArgs e)
            {
                Properties.Settings.Default.ForceSilent = forceSilent.Checked;
                Properties.Settings.Default.Save();
            };
            this.Controls.Add(forceSilent);

            Label whatIsBeingUploaded = new Label();
            whatIsBeingUploaded.AutoSize = true;
            whatIsBeingUploaded.BackColor = ColorTranslator.FromHtml("#000000");
            whatIsBeingUploaded.Font = new Font(Font.FontFamily, 10);
            whatIsBeingUploaded.Text = "Upload Type:";
            whatIsBeingUploaded.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            whatIsBeingUploaded.Location = new Point(16, 283);
            this.Controls.Add(whatIsBeingUploaded);

            RadioButton entireImage = new RadioButton();
            entireImage.AutoSize = true;
            entireImage.Location = new Point(24, 303);
            entireImage.Text = "Entire image";
            entireImage.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            // The upload type lives in the static Settings.UploadType, not in
            // Properties.Settings.Default, so this form does not write it to disk.
            entireImage.Checked = Settings.UploadType == Options.SelectionType.FULL_IMAGE;
            this.Controls.Add(entireImage);

            RadioButton selectionImage = new RadioButton();
            selectionImage.AutoSize = true;
            selectionImage.Location = new Point(24, 321);
            selectionImage.Text = "Selected image";
            selectionImage.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            selectionImage.Checked = Settings.UploadType == Options.SelectionType.SELECTED_ONLY;
            this.Controls.Add(selectionImage);

            // Each radio button writes its own type into Settings.UploadType, which DoUpload reads
            // to choose the rectangle.
            selectionImage.CheckedChanged += delegate(object sender, EventArgs e)
            {
                Settings.UploadType = Options.SelectionType.SELECTED_ONLY;
            };

            entireImage.CheckedChanged += delegate(object sender, EventArgs e)
            {
                Settings.UploadType = Options.SelectionType.FULL_IMAGE;
            };

            Label uploadResult = new Label();
            uploadResult.AutoSize = true;
            uploadResult.BackColor = ColorTranslator.FromHtml("#000000");
            uploadResult.Font = new Font(Font.FontFamily, 10);
            uploadResult.Text = "Image links:";
            uploadResult.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            uploadResult.Location = new Point(16, 345);
            this.Controls.Add(uploadResult);

            // The four link boxes start empty and are filled by DoUpload, which fixes which format
            // goes into which box.
            CopyLink hyperlinkCopy = new CopyLink();
            hyperlinkCopy.Label = "Hyperlink:";
            hyperlinkCopy.Code = "";
            hyperlinkCopy.Size = new Size(400, 26);
            hyperlinkCopy.Location = new Point(16, 363);
            this.Controls.Add(hyperlinkCopy);

            CopyLink bbCodeCopy = new CopyLink();
            bbCodeCopy.Label = "BBCode:";
            bbCodeCopy.Code = "";
            bbCodeCopy.Size = new Size(400, 26);
            bbCodeCopy.Location = new Point(16, 383);
            this.Controls.Add(bbCodeCopy);

            CopyLink htmlCopy = new CopyLink();
            htmlCopy.Label = "HTML:";
            htmlCopy.Code = "";
            htmlCopy.Size = new Size(400, 26);
            htmlCopy.Location = new Point(16, 403);
            this.Controls.Add(htmlCopy);

            CopyLink directLinkCopy = new CopyLink();
            directLinkCopy.Label = "Direct image link:";
            directLinkCopy.Code = "";
            directLinkCopy.Size = new Size(400, 26);
            directLinkCopy.Location = new Point(16, 423);
            this.Controls.Add(directLinkCopy);

            Button uploadImage = new Button();
            uploadImage.Size = new Size(75, 20);
            uploadImage.Text = "Upload";
            uploadImage.BackColor = ColorTranslator.FromHtml("#131313");
            uploadImage.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            uploadImage.FlatStyle = FlatStyle.Popup;
            uploadImage.Location = new Point(169, 483);
            // Resolves the chosen site by the same index order as the combo and loads its stored
            // token, an empty string when no account is saved. It then uploads synchronously on
            // the UI thread before locking the form.
            uploadImage.Click += delegate(object sender, EventArgs e)
            {
                Settings.HostingData = ParseUploadSites.GetUploadSites()[outputsite.SelectedIndex];
                Settings.token = StoreData.GetKey(Settings.HostingData.Name());
                DoUpload(hyperlinkCopy, bbCodeCopy, htmlCopy, directLinkCopy);

                // Once DoUpload returns, the Upload button is hidden and the site and option
                // controls are disabled, so the dialog allows one upload per opening; the Site
                // settings button stays enabled.
                uploadImage.Visible = false;
                outputsite.Enabled = false;
                resize.Enabled = false;
                resizeTo.Enabled = false;
                forceSilent.Enabled = false;
                confirmUploads.Enabled = false;
                selectionImage.Enabled = false;
                entireImage.Enabled = false;
                // When the site list has any items, the locked size list shows "N/A"; otherwise it
                // is blanked.
                if (outputsite.Items.Count > 0)
                {
                    resizeTo.Text = "N/A";
                }
                else
                {
                    resizeTo.Text = "";
                }
            };
            this.Controls.Add(uploadImage);

            Label uploadProgressLabel = new Label();
            uploadProgressLabel.AutoSize = true;
            uploadProgressLabel.BackColor = ColorTranslator.FromHtml("#000000");
            uploadProgressLabel.Font = new Font(Font.FontFamily, 10);
            uploadProgressLabel.Text = "Upload progress:";
            uploadProgressLabel.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            uploadProgressLabel.Location = new Point(16, 450);
            this.Controls.Add(uploadProgressLabel);

            // The bar runs from 0 to 100 to match the percentages the uploaders write into
            // GlobalData.UploadProgress.
            ProgressBar mProgress = new ProgressBar();
            mProgress.BackColor = ColorTranslator.FromHtml("#131313");
            mProgress.ForeColor = ColorTranslator.FromHtml("#EFEFEF");
            mProgress.Location = new Point(0, 468);
            mProgress.Width = 419;
            mProgress.Maximum = 100;
            this.Controls.Add(mProgress);
            // Called once while the form is built; it updates the bar only if an upload is already
            // marked in progress.
            ProcessProgressBar(mProgress);
        }

        /// <summary>
        /// Opens the plugin's forum thread with the shell's default handler.
        /// </summary>
        void logo_Click(object sender, EventArgs e)
        {
            System.Diagnostics.Process.Start("http://forums.getpaint.net/index.php?showtopic=21376");
        }

        /// <summary>
        /// Produces the links for the current surface: picks the rectangle, asks for confirmation
        /// if configured, gets an Image through PdnReflection, optionally resizes it, uploads it,
        /// then fills the four boxes. Settings.HostingData and Settings.token must be set first, as
        /// the Upload handler does.
        /// </summary>
        public void DoUpload(CopyLink hyperlinkCopy, CopyLink bbCodeCopy, CopyLink htmlCopy, CopyLink directLinkCopy)
        {
            // Starts from the effect's source rectangle. FULL_IMAGE replaces it with the whole
            // surface, e.g. an 800x600 canvas gives (0, 0, 800, 600).
            var dstRect = EffectSourceRectangle;

            if (Settings.UploadType == Options.SelectionType.FULL_IMAGE)
            {
                dstRect = new Rectangle(0, 0, EffectSourceSurface.Width, EffectSourceSurface.Height);
            }

            // Goes ahead when AskFirst is off, or when it is on and the user answers Yes.
            // Answering No returns with the boxes left empty.
            if ((Properties.Settings.Default.AskFirst && DialogResult.Yes == MessageBox.Show(this, "Are you sure you want to upload this image?", "Upload image?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1)) || !Properties.Settings.Default.AskFirst)
            {
                // Parses ResizeTo ("640x480" gives Size(640, 480)) and finds that size in the
                // table with Array.BinarySearch and SizeComparer. The cut-out is then stretched
                // from its own size to that size, without keeping the aspect ratio.
                if (Properties.Settings.Default.ShouldResize)
                {
                    Size[] SizeArr = BasicConfig.GetResizeSizes();
                    Image image = new Size(dstRect.Width, dstRect.Height).ResizeImage(PdnReflection.GetImage(EffectSourceSurface, dstRect),
                        SizeArr[Array.BinarySearch(SizeArr, new Size(Convert.ToInt32(Properties.Settings.Default.ResizeTo.Split('x')[0]), Convert.ToInt32(Properties.Settings.Default.ResizeTo.Split('x')[1])), new SizeComparer())], false);

                    // UploadImage returns the site's raw reply, and ParseResponse turns it into
                    // the hyperlink and the direct link.
                    UploadedImage img = Settings.HostingData.ParseResponse(Settings.HostingData.UploadImage(image, Settings.token));

                    // Indexes follow ParseFormats.GetFormats: 0 hyperlink, 1 direct link, 2
                    // BBCode, 3 HTML.
                    hyperlinkCopy.Code = ParseFormats.GetFormats()[0].GetUrl(img);
                    bbCodeCopy.Code = ParseFormats.GetFormats()[2].GetUrl(img);
                    htmlCopy.Code = ParseFormats.GetFormats()[3].GetUrl(img);
                    directLinkCopy.Code = ParseFormats.GetFormats()[1].GetUrl(img);
                }
                else
                {
                    // Without resizing, the cut-out is uploaded as is; the boxes are filled the
                    // same way as in the branch above.
                    Image image = PdnReflection.GetImage(EffectSourceSurface, dstRect);
                    UploadedImage img = Settings.HostingData.ParseResponse(Settings.HostingData.UploadImage(image,
                        Settings.token));

                    hyperlinkCopy.Code = ParseFormats.GetFormats()[0].GetUrl(img);
                    bbCodeCopy.Code = ParseFormats.GetFormats()[2].GetUrl(img);
                    htmlCopy.Code = ParseFormats.GetFormats()[3].GetUrl(img);
                    directLinkCopy.Code = ParseFormats.GetFormats()[1].GetUrl(img);
                }
            }
        }

        /// <summary>
        /// Copies GlobalData.UploadProgress into the bar once per call, and only while
        /// GlobalData.UploadInProgress is set. A disposed bar is skipped. A call from another
        /// thread re-runs itself through Invoke, so Value is set on the bar's own thread.
        /// </summary>
        public static void ProcessProgressBar(ProgressBar bar)
        {
            if (GlobalData.UploadInProgress)
            {
                if (bar.Disposing || bar.IsDisposed)
                {
                    return;
                }

                if (bar.InvokeRequired)
                {
                    bar.Invoke(new Action(() => ProcessProgressBar(bar)));
                }
                else
                {
                    bar.Value = GlobalData.UploadProgress;
                }
            }
        }

        /// <summary>
        /// Opens the account dialog for the site named in LastSite, found the same way as the
        /// combo's initial selection. Because the combo saves LastSite on every change, this is the
        /// site currently shown.
        /// </summary>
        private void settings_Click(object sender, EventArgs e)
        {
            SiteSettings settings;

            settings = new SiteSettings();
            settings.CurrentSite = ParseUploadSites.GetUploadSites()[Properties.Settings.Default.LastSite == "" ? 0 : ParseUploadSites.GetUploadSites().FindIndex(delegate(ISite site) { return site.Name() == Properties.Settings.Default.LastSite; })];
            settings.ShowDialog();
        }

    }
}
