/*
 * With Hyperlink P and DirectLink D, it produces an image that links to P:
 * "[url=P][img]D[/img][/url]".
 */
using ImageShackUpload;

namespace ImageShackUpload.LinkFormats
{
    public class BBCode : IFormat
    {
        string IFormat.Name()
        {
            return "BBCode";
        }

        string IFormat.GetUrl(UploadedImage imageUrls)
        {
            return "[url=" + imageUrls.Hyperlink + "][img]" + imageUrls.DirectLink + "[/img][/url]";
        }
    }
}
