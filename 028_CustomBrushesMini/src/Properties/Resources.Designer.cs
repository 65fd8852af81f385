namespace CustomBrushesMini.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CustomBrushesMini.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        private static System.Drawing.Bitmap Get(string name) {
            return ((System.Drawing.Bitmap)(ResourceManager.GetObject(name)));
        }
        
        internal static System.Drawing.Bitmap ico { get { return Get("ico"); } }
        internal static System.Drawing.Bitmap transtile { get { return Get("transtile"); } }
        internal static System.Drawing.Bitmap thebrush { get { return Get("thebrush"); } }
        internal static System.Drawing.Bitmap spraypaint { get { return Get("spraypaint"); } }
        internal static System.Drawing.Bitmap zoomin { get { return Get("zoomin"); } }
        internal static System.Drawing.Bitmap zoomout { get { return Get("zoomout"); } }
        internal static System.Drawing.Bitmap arrow_undo { get { return Get("arrow_undo"); } }
        internal static System.Drawing.Bitmap arrow_redo { get { return Get("arrow_redo"); } }
        internal static System.Drawing.Bitmap arrow_left { get { return Get("arrow_left"); } }
        internal static System.Drawing.Bitmap cog_add { get { return Get("cog_add"); } }
        internal static System.Drawing.Bitmap cog_go { get { return Get("cog_go"); } }
    }
}
