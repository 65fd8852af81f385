namespace ImageShackUpload.Properties {
    using System.Configuration;

    internal sealed partial class Settings {

        // An empty stored value (Mono stores one for a setting never set) reads as the default, as nothing stored does.
        public override object this[string propertyName] {
            // Only an empty string is replaced; non-string values fail the test and are returned
            // unchanged.
            get { object value = base[propertyName]; return value as string == "" ? Properties[propertyName].DefaultValue : value; }
            set { base[propertyName] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("")]
        public string LastSite {
            get { return ((string)(this["LastSite"])); }
            set { this["LastSite"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ShouldResize {
            get { return ((bool)(this["ShouldResize"])); }
            set { this["ShouldResize"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("0x0")]
        public string ResizeTo {
            get { return ((string)(this["ResizeTo"])); }
            set { this["ResizeTo"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool AskFirst {
            get { return ((bool)(this["AskFirst"])); }
            set { this["AskFirst"] = value; }
        }

        [UserScopedSetting()]
        [DefaultSettingValue("False")]
        public bool ForceSilent {
            get { return ((bool)(this["ForceSilent"])); }
            set { this["ForceSilent"] = value; }
        }
    }
}
