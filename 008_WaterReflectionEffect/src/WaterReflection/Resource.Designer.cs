namespace WaterReflection {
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
                    resourceMan = new global::System.Resources.ResourceManager("WaterReflection.Resource", typeof(Resource).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap WaterReflection {
            get {
                object obj = ResourceManager.GetObject("WaterReflection");
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
