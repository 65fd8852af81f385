namespace ChartWhiteBalance.My.Resources;

/// <summary>
/// A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
internal static class Resources
{
    private static System.Resources.ResourceManager resourceMan;

    /// <summary>
    /// Returns the cached ResourceManager instance used by this class.
    /// </summary>
    internal static System.Resources.ResourceManager ResourceManager
    {
        get
        {
            if (ReferenceEquals(resourceMan, null))
                resourceMan = new System.Resources.ResourceManager("ChartWhiteBalance.Resources", typeof(Resources).Assembly);
            return resourceMan;
        }
    }

    internal static System.Drawing.Bitmap MBCCC
    {
        get
        {
            return (System.Drawing.Bitmap)ResourceManager.GetObject("MBCCC");
        }
    }
}
