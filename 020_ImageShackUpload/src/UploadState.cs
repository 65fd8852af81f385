/*
 * Lists the three states an upload can be in.
 */
namespace ImageShackUpload
{
    public enum UploadState { Uploading, Finished, Error }
}
