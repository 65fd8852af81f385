/*
 * Stores one per-user setting, a screen point named for the rounded-rectangle configuration
 * dialog's location and defaulting to (100, 20), and exposes it through a single shared instance.
 */
namespace SelriRio.Effects.RoundedRectangle.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the one instance so that reads and writes from several threads are
        /// serialized; Default always returns this same object.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100, 20")]
        public global::System.Drawing.Point RoundedRectangleConfigDialog_location {
            get {
                // The indexer returns object, so the cast needs a stored Point; the default string
                // "100, 20" is converted to Point(100, 20).
                return ((global::System.Drawing.Point)(this["RoundedRectangleConfigDialog_location"]));
            }
            set {
                this["RoundedRectangleConfigDialog_location"] = value;
            }
        }
    }
}
