using System;
using System.Xml;

namespace IxriVia.Utilities.XML
{
    public static class XMLHelper
    {
        /// <summary>
        /// Find first subnode with specified Name
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlNode FindNode(XmlNode parentNode, string nodeName)
        {
            // Only direct children are searched, and the name comparison is case-sensitive.
            foreach (XmlNode node in parentNode.ChildNodes)
                if (node.Name == nodeName)
                    return node;
            return null;
        }

        /// <summary>
        /// Find first subnode with specified Name and Attribute name and value
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlNode FindNodeWithAttr(this XmlNode parentNode, string nodeName, string attrName, string attrValue)
        {
            foreach (XmlNode node in parentNode.ChildNodes)
                if (node.Name == nodeName)
                {
                    // Attributes is null on non-element nodes, so a non-element child with the
                    // requested name would throw here.
                    XmlAttribute attr = node.Attributes[attrName];
                    if (attr != null && attr.Value == attrValue)
                        return node;
                }
            return null;
        }

        /// <summary>
        /// Find first node with specified name
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="nodeName"></param>
        /// <returns></returns>
        public static XmlNode SelectOrFindNode(XmlNode parentNode, string nodeName)
        {
            // XPath is tried first; names that aren't valid XPath make SelectSingleNode throw
            // rather than fall through to the plain search.
            XmlNode node = parentNode.SelectSingleNode(nodeName);
            if (node == null)
                node = FindNode(parentNode, nodeName);
            return node;
        }
    
    }
}
