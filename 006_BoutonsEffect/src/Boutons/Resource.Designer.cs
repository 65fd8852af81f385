namespace Boutons {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Boutons.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap Boutons {
            get {
                object obj = ResourceManager.GetObject("Boutons");
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
