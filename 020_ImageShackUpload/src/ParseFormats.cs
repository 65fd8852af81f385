/*
 * Builds the four link formats in a fixed order. DoUpload reads them by index, so reordering
 * changes which box gets which code.
 */
using ImageShackUpload.UploadSites;
using ImageShackUpload.LinkFormats;
using ImageShackUpload;

namespace ImageShackUpload
{
    public class ParseFormats
    {
        public static IFormat[] GetFormats()
        {
            IFormat[] formats = new IFormat[4];
            formats[0] = new HyperLink();
            formats[1] = new DirectLink();
            formats[2] = new BBCode();
            formats[3] = new HTML();
            return formats;
        }
    }
}
