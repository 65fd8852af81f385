namespace ImageShackUpload.Options
{
    /// <summary>
    /// Whether the whole picture or only the selection is uploaded.
    /// </summary>
    public enum SelectionType { FULL_IMAGE, SELECTED_ONLY }
}
