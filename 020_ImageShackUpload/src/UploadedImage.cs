/*
 * Holds the two links every link format is built from: a page link and a direct image link.
 */
namespace ImageShackUpload
{
    public class UploadedImage
    {
        public string Hyperlink;
        public string DirectLink;
    }
}
