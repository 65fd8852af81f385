/*
 * Offers two string helpers: Encrypt lowers every character's code by one, and Decrypt returns its
 * input unchanged.
 */
using System;
using PaintDotNet;
using PaintDotNet.Effects;


namespace CustomBrushes
{
    internal class CodeEncryption
    {
        internal static string Encrypt(string text)
        {
            string output = "";
            for (int i = 0; i < text.Length; i++)
            {
                int temp = text[i];
                // For example "b" becomes "a"; a zero code becomes -1 and wraps to U+FFFF in the
                // unchecked char cast.
                temp--;
                output += Convert.ToString((char)temp);
            }
            return output;
        }
        internal static string Decrypt(string text)
        {
            return text;
        }
    }
}
