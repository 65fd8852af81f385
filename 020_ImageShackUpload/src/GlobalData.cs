/*
 * Holds the upload progress value and an in-progress flag as shared, mutable static state.
 */
namespace ImageShackUpload
{
    public static class GlobalData
    {
        public static int UploadProgress = 0;

        public static bool UploadInProgress = false;
  }
}
