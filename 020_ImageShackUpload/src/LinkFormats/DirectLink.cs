using ImageShackUpload;

namespace ImageShackUpload.LinkFormats
{
    /// <summary>
    /// Hands back the uploaded image's direct link unchanged.
    /// </summary>
    public class DirectLink : IFormat
    {
        string IFormat.Name()
        {
            return "Direct link";
        }

        string IFormat.GetUrl(UploadedImage imageUrls)
        {
            return imageUrls.DirectLink;
        }
    }
}
