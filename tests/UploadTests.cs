/*
 * These tests run the upload sites and the upload form against local Python processes: an upload
 * server that the test process uses as its default web proxy, and a pyftpdlib FTP server rooted in
 * a temp folder. The Servers fixture starts both processes once for the class and builds the
 * shared 12x9 picture. Each test reads back what was uploaded and compares it pixel by pixel
 * through AssertSame. Form tests drive dialogs through callbacks and close them by setting
 * DialogResult.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using ImageShackUpload;
using ImageShackUpload.UploadSites;
using Xunit;

namespace Tests
{
    /// <summary>020 "Upload to...": each site against the stand-ins (stubs/UploadServer as http_proxy, pyftpdlib for FTP).</summary>
    public class UploadTests : IClassFixture<UploadTests.Servers>
    {
        /// <summary>
        /// xUnit builds this fixture once for the whole class and hands the same instance to every
        /// test; Dispose kills both server processes.
        /// </summary>
        public class Servers : IDisposable
        {
            public readonly string FtpRoot = TestImage.Temp("ftp");
            public readonly int FtpPort = FreePort();
            public readonly Bitmap Picture;
            private readonly Process upload, ftp;

            public Servers()
            {
                string build = Path.GetDirectoryName(typeof(PdnHost.Program).Assembly.Location);
                string home = TestImage.Temp("home");
                // Both XDG variables point at one temp folder, so per-user config and data paths
                // resolve there and not under the real home.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", home);
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
                Directory.CreateDirectory(Path.Combine(FtpRoot, "img"));
                // Every channel varies, alpha included, so the comparisons also check that alpha
                // survives the round trip. At the corner x=11, y=8 the colour is ARGB(205, 220,
                // 200, 90), and every value stays within 0..255.
                Picture = TestImage.Load(TestImage.Make(12, 9, (x, y) => Color.FromArgb(40 + x * 15, x * 20, y * 25, 90)));

                upload = Start(Path.Combine(build, "..", "stubs", "UploadServer", "upload_server.py") + " --port 0 --store " + TestImage.Temp("store"));
                // The server starts on port 0 and reports the port it bound in its first output
                // line. The second field after splitting on ':' or ',' is taken as that port. Once
                // this becomes the default proxy, requests sent through it, including those for
                // the public host names in the links, reach the local server.
                string port = upload.StandardOutput.ReadLine().Split(':', ',')[1];
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);
                // The flags give write access (-w) and a single user, pdn/secret, whose home is
                // FtpRoot; the FTP tests' tokens must use these same credentials.
                ftp = Start($"-m pyftpdlib -i 127.0.0.1 -p {FtpPort} -w -d {FtpRoot} -u pdn -P secret");
                // This loop polls until the FTP port accepts a connection, trying up to 50 times
                // 100 ms, about five seconds. If the port never opens, the loop ends without an
                // error.
                for (int i = 0; i < 50; i++)
                {
                    try { new TcpClient("127.0.0.1", FtpPort).Close(); break; }
                    catch (SocketException) { System.Threading.Thread.Sleep(100); }
                }
            }

            /// <summary>
            /// Standard output is redirected without a shell so the constructor can read the upload
            /// server's port line.
            /// </summary>
            private static Process Start(string args) => Process.Start(new ProcessStartInfo("/usr/bin/python3", args)
                { UseShellExecute = false, RedirectStandardOutput = true });

            private static int FreePort()
            {
                // Binding to port 0 lets the OS pick a free port. The port is read and then
                // released so pyftpdlib can bind it.
                var l = new TcpListener(IPAddress.Loopback, 0);
                l.Start();
                int port = ((IPEndPoint)l.LocalEndpoint).Port;
                l.Stop();
                return port;
            }

            public void Dispose()
            {
                upload.Kill();
                ftp.Kill();
            }
        }

        private readonly Servers servers;
        private Bitmap Picture => servers.Picture;

        public UploadTests(Servers servers) => this.servers = servers;

        /// <summary>
        /// AssertSame decodes the PNG and requires its size to match the region. Each decoded pixel
        /// (x, y) is compared with expected at (region.X + x, region.Y + y). For example, with
        /// region (3,2,6,5), decoded (0,0) must equal expected (3,2).
        /// </summary>
        private static void AssertSame(Bitmap expected, Rectangle region, byte[] png)
        {
            using (var got = new Bitmap(new MemoryStream(png)))
            {
                Assert.Equal(region.Size, got.Size);
                for (int y = 0; y < region.Height; y++)
                    for (int x = 0; x < region.Width; x++)
                        Assert.Equal(expected.GetPixel(region.X + x, region.Y + y), got.GetPixel(x, y));
            }
        }

        /// <summary>Uploads through the site, then fetches the direct link and the page from the stand-in.</summary>
        private UploadedImage Upload(ISite site, string token)
        {
            // The response from UploadImage goes straight to ParseResponse. The direct link must
            // then serve the exact picture, and a different page link must contain the direct
            // link.
            UploadedImage links = site.ParseResponse(site.UploadImage(Picture, token));
            using (var web = new WebClient())
            {
                AssertSame(Picture, new Rectangle(Point.Empty, Picture.Size), web.DownloadData(links.DirectLink));
                if (links.Hyperlink != links.DirectLink)
                    Assert.Contains(links.DirectLink, web.DownloadString(links.Hyperlink));
            }
            return links;
        }

        [Fact]
        public void ImageShack_guest_upload_is_stored_and_linked() =>
            Assert.StartsWith("http://img.imageshack.us/", Upload(new ImageShack(), "").DirectLink);

        [Fact]
        public void TinyPic_user_upload_signs_in_and_is_stored() =>
            Assert.StartsWith("http://i.tinypic.com/", Upload(new TinyPic(), "me@example.org|pw").DirectLink);

        [Fact]
        public void Ftp_mends_a_server_typed_without_scheme_and_with_backslashes()
        {
            // The fields are separated by '|': the server without a scheme and with a trailing
            // backslash, then the user, the password, the folder in backslashes, and the web
            // address with a backslash path.
            string token = $"127.0.0.1:{servers.FtpPort}\\|pdn|secret|\\img\\|files.example.org\\pics";
            UploadedImage links = ((ISite)new FTP()).ParseResponse(((ISite)new FTP()).UploadImage(Picture, token));
            // The stored file name is the part of the link after the expected prefix; it is used
            // to find the file under FtpRoot/img.
            string name = links.DirectLink.Substring("http://files.example.org/pics/".Length);
            Assert.StartsWith("http://files.example.org/pics/", links.DirectLink);
            AssertSame(Picture, new Rectangle(Point.Empty, Picture.Size), File.ReadAllBytes(Path.Combine(servers.FtpRoot, "img", name)));
        }

        [Fact]
        public void Photobucket_signs_in_through_its_token_method_and_uploads()
        {
            ISite site = new Photobucket();
            // the site asks the user to confirm the sign-in in a message box: press its OK
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox"))
                .SelectMany(f => f.Controls.OfType<Button>()).FirstOrDefault(b => b.Text == "OK")?.PerformClick();
            timer.Start();
            string token = site.GetTokenMethod();
            timer.Dispose();
            Assert.StartsWith("http://i.photobucket.com/albums/pdnuser/", Upload(site, token).DirectLink);
        }

        [Fact]
        public void Form_uploads_the_whole_picture_or_the_selection()
        {
            string input = TestImage.Make(12, 9, (x, y) => Picture.GetPixel(x, y));
            // "Resize image" ticked in an earlier session with no size picked, which Mono stores as an empty size
            var settings = (System.Configuration.SettingsBase)typeof(EffectForm).Assembly
                .GetType("ImageShackUpload.Properties.Settings").GetProperty("Default").GetValue(null);
            // Clearing ResizeTo while ShouldResize stays on checks that the form still uploads the
            // picture at its own size.
            settings["ShouldResize"] = true;
            settings["ResizeTo"] = "";
            // The selection 3,2,6,5 is read as x, y, width, height, which the expected rectangle
            // mirrors.
            foreach (bool selection in new[] { false, true })
            {
                string direct = null;
                Action<Form> click = form =>
                {
                    Control[] all = form.Controls.Cast<Control>().ToArray();
                    all.OfType<ComboBox>().First().SelectedItem = "ImageShack";
                    all.OfType<RadioButton>().First(r => r.Text == (selection ? "Selected image" : "Entire image")).Checked = true;
                    all.OfType<Button>().First(b => b.Text == "Upload").PerformClick();
                    // The link is read right after the click returns, so the upload must have
                    // filled it in by then.
                    direct = all.OfType<CopyLink>().First(c => c.Label == "Direct image link:").Code;
                    form.DialogResult = DialogResult.OK;
                };
                TestImage.Render(click, "ImageShackUpload.EffectPlugin", input, "--selection", "3,2,6,5").Dispose();
                using (var web = new WebClient())
                    AssertSame(Picture, selection ? new Rectangle(3, 2, 6, 5) : new Rectangle(0, 0, 12, 9), web.DownloadData(direct));
            }
        }

        [Fact]
        public void Form_built_while_an_upload_is_in_progress_shows_its_progress()
        {
            int shown = -1;
            // Both values are set before the form is built, so its progress bar should start at
            // 40. The finally block clears the flag so later tests do not see an upload in
            // progress.
            GlobalData.UploadProgress = 40;
            GlobalData.UploadInProgress = true;
            try
            {
                TestImage.Render(form =>
                {
                    shown = form.Controls.OfType<ProgressBar>().Single().Value;
                    form.DialogResult = DialogResult.Cancel;
                }, "ImageShackUpload.EffectPlugin", TestImage.Make(4, 4, (x, y) => Color.Gray)).Dispose();
            }
            finally
            {
                GlobalData.UploadInProgress = false;
            }
            Assert.Equal(40, shown);
        }

        [Fact]
        public void Account_settings_are_saved_and_read_back_without_separators()
        {
            // The password contains '|', which the site tokens use as a separator. The assertion
            // expects it to come back as "secret".
            string[] typed = { "ftp.example.org", "pdn", "se|cret", "img", "files.example.org" };
            string[] shown = null;
            // The first pass saves the typed values. The second pass captures what the dialog
            // shows after reading them back, and that capture is the one asserted.
            for (int pass = 0; pass < 2; pass++)
            {
                var dialog = new SiteSettings { CurrentSite = new FTP() };
                dialog.Shown += (s, e) =>
                {
                    // The account fields sit one level below the dialog's own controls.
                    var fields = dialog.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).ToArray();
                    var settings = fields.OfType<FlowLayoutPanel>().Single().Controls.OfType<ImageShackUpload.Controls.AccountSetting>().ToArray();
                    shown = settings.Select(a => a.SettingValue).ToArray();
                    fields.OfType<CheckBox>().Single().Checked = true;
                    for (int i = 0; i < settings.Length; i++)
                        settings[i].SettingValue = typed[i];
                    dialog.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                };
                dialog.ShowDialog();
            }
            Assert.Equal(new[] { "ftp.example.org", "pdn", "secret", "img", "files.example.org" }, shown);
        }
    }
}
