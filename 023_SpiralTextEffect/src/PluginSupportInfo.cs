using System;
using System.Reflection;
using PaintDotNet;

namespace SpiralTextEffect
{
    // This class builds on what Paint.NET knows about itself
    // (via interface implementations) with additional information
    // about your plugin.
    public class PluginSupportInfo : IPluginSupportInfo
    {        
        public string Author
        {
            get { return "Example Author"; }
        }

        public string Copyright
        {
            get 
            {
                // The assembly must carry an AssemblyCopyrightAttribute; with none, the returned
                // array is empty and indexing it throws.
                return ((AssemblyCopyrightAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
            }
        }

        public string DisplayName
        {
            get
            {
                return ((AssemblyProductAttribute)GetType().Assembly.GetCustomAttributes(typeof(AssemblyProductAttribute), false)[0]).Product;
            }
        }

        public Version Version
        {
            get
            {
                return GetType().Assembly.GetName().Version;
            }
        }

        public Uri WebsiteUri
        {
            get
            {
                return new Uri("http://plugins.example/");
            }
        }
    }
}
