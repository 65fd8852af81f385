/*
 * Link format named "Hyperlink" that returns the uploaded image's Hyperlink unchanged.
 */
using ImageShackUpload;

namespace ImageShackUpload.LinkFormats
{
    public class HyperLink : IFormat
    {
        string IFormat.Name()
        {
            return "Hyperlink";
        }

        string IFormat.GetUrl(UploadedImage imageUrls)
        {
            return imageUrls.Hyperlink;
        }
    }
}
