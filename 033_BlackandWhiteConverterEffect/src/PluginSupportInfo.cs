#region UICode
using System;
using System.Reflection;
using PaintDotNet;

namespace BlackandWhiteConverterEffect
{
    public class PluginSupportInfo
        : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "Alex Sample";
            }
        }

        public string Copyright
        {
            get
            {
                // Takes element [0] of the attribute array, so the assembly must carry this
                // attribute or the getter throws. The same holds for the product attribute below.
                return ((AssemblyCopyrightAttribute)this.GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
            }
        }

        public string DisplayName
        {
            get
            {
                return ((AssemblyProductAttribute)this.GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
            }
        }

        public Version Version
        {
            get
            {
                // Follows the version number of the assembly that contains this class.
                return this.GetType().Assembly.GetName().Version;
            }
        }

        public Uri WebsiteUri
        {
            get
            {
                return new Uri("http://www.getpaint.net/redirect/plugins.html");
            }
        }
    }
}
#endregion
