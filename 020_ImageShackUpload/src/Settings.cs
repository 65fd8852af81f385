namespace ImageShackUpload
{
    /// <summary>
    /// Process-wide state: upload area, chosen site and token, shared by all.
    /// </summary>
    public static class Settings
    {
        public static Options.SelectionType UploadType = Options.SelectionType.FULL_IMAGE;
        public static ISite HostingData;
        public static string token = "";
    }
}
