/*
 * Contract for a named output format that builds one string from an uploaded image's links.
 */
namespace ImageShackUpload
{
    public interface IFormat
    {
        string Name();
        string GetUrl(UploadedImage imageUrls);
    }
}
