using System;
using System.Reflection;
using PaintDotNet;

namespace BasicPhotoAdjustmentsEffect
{
    public class PluginSupportInfo
        : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "Jane Developer";
            }
        }

        public string Copyright
        {
            get
            {
                // Index 0 requires that the assembly carry an AssemblyCopyrightAttribute. If it is
                // missing, the empty array throws. The product attribute on DisplayName has the
                // same requirement.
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
                // The version comes from the assembly identity, not from a separate attribute.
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
