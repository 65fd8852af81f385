using ImageShackUpload;

namespace ImageShackUpload.LinkFormats
{
    public class HTML : IFormat
    {
        string IFormat.Name()
        {
            return "HTML";
        }

        string IFormat.GetUrl(UploadedImage imageUrls)
        {
            // The image shown comes from DirectLink; clicking it follows Hyperlink.
            return "<a href=\"" + imageUrls.Hyperlink + "\"><img src=\"" + imageUrls.DirectLink + "\" /></a>";
        }
    }
}
