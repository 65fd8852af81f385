namespace AnimationEffect {
    /// <summary>
    ///   A strongly-typed resource class for Resource1.resx, which holds the effect's icon.
    /// </summary>
    internal class Resource1 {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use, then reused for every later lookup.
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("AnimationEffect.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static System.Drawing.Bitmap Icon {
            get {
                // Null when the resource file holds no entry named Icon.
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Icon")));
            }
        }
    }
}
