using PaintDotNet;
using System;
using System.Reflection;

namespace GaussianBlurPlus
{
    public class PluginSupportInfo : IPluginSupportInfo
    {
        public string Author
        {
            get
            {
                return "ElvoZa";
            }
        }

        public string Copyright
        {
            get
            {
                // The assembly must carry an AssemblyCopyrightAttribute, because the first one
                // found is indexed without a check.
                return ((AssemblyCopyrightAttribute)this.GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
            }
        }

        public string DisplayName
        {
            get
            {
                // The product name comes from AssemblyProductAttribute and has the same
                // requirement.
                return ((AssemblyProductAttribute)this.GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
            }
        }

        public Version Version
        {
            get
            {
                // The assembly's own version number.
                return this.GetType().Assembly.GetName().Version;
            }
        }

        public Uri WebsiteUri
        {
            get
            {
                return new Uri("http://www.ElvoZa.com");
            }
        }
    }
}
