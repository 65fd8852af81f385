using PaintDotNet;
using System;
using System.Reflection;

namespace LightningEffect
{
	public class PluginSupportInfo : IPluginSupportInfo
	{
		public string Author
		{
			get
			{
				return "Sample Author";
			}
		}

		public string Copyright
		{
			get
			{
				return ((AssemblyCopyrightAttribute)this.GetType().Assembly.GetCustomAttributes(
					typeof(AssemblyCopyrightAttribute), false)[0]).Copyright;
			}
		}

		public string DisplayName
		{
			get
			{
				return ((AssemblyProductAttribute)this.GetType().Assembly.GetCustomAttributes(
					typeof(AssemblyProductAttribute), false)[0]).Product;
			}
		}

		public Version Version
		{
			get
			{
				// Comes from the assembly version, not a file version attribute.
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
