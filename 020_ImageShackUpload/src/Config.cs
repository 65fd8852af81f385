/*
 * Supplies the fixed tables the upload dialog builds its choices from: the resize targets and the
 * enabled upload sites, each in a set order. Both are rebuilt on every call. Callers index into
 * them by position, so the order of entries here is what ties a combo box index to a size or a
 * site.
 */
using System.Collections.Generic;
using ImageShackUpload;
using ImageShackUpload.UploadSites;
using ImageShackUpload.LinkFormats;

namespace ImageShackUpload
{
    public static class BasicConfig
    {
        /// <summary>
        /// Nine sizes, ascending by width. Entry 0 (0x0) is shown as "Never resize" and makes
        /// ResizeImage return the image unchanged. DoUpload binary-searches this array, so keep the
        /// order.
        /// </summary>
        public static System.Drawing.Size[] GetResizeSizes()
        {
            System.Drawing.Size[] res = new System.Drawing.Size[9];
            res[0] = new System.Drawing.Size(0, 0);
            res[1] = new System.Drawing.Size(100, 75);
            res[2] = new System.Drawing.Size(150, 112);
            res[3] = new System.Drawing.Size(320, 240);
            res[4] = new System.Drawing.Size(640, 480);
            res[5] = new System.Drawing.Size(800, 600);
            res[6] = new System.Drawing.Size(1024, 768);
            res[7] = new System.Drawing.Size(1280, 1024);
            res[8] = new System.Drawing.Size(1600, 1200);
            return res;
        }
    }

    public class ParseUploadSites
    {
        public static string[] GetSiteNames()
        {
            // Each GetUploadSites call builds new instances. Names line up with a later
            // GetUploadSites index only because every call applies the same filter in the same
            // order.
            string[] r = new string[GetUploadSites().Count];
            for (int w = 0; w < GetUploadSites().Count; w++)
            {
                r[w] = GetUploadSites()[w].Name();
            }
            return r;
        }

        /// <summary>
        /// Sites are listed in a fixed order: ImageShack, TinyPic, FTP, Photobucket. Disabled ones
        /// are skipped, so indexes count enabled sites only.
        /// </summary>
        public static List<ISite> GetUploadSites()
        {
            var allSites = new List<ISite>();

            allSites.Add(new ImageShack());
            allSites.Add(new TinyPic());
            allSites.Add(new FTP());
            allSites.Add(new Photobucket());

            List<ISite> resulting = new List<ISite>();

            for (int i = 0; i < allSites.Count; i++)
            {
                if (!allSites[i].Enabled())
                {
                    continue;
                }

                resulting.Add(allSites[i]);
            }

            return resulting;
        }
    }
}
