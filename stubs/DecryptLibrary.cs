// Stand-in for DecryptLibrary.dll (the bank's decryption library, not to be had): DecryptData reverses a small
// reversible scheme, base64 of the text written backwards. web.config holds its settings in that form.
using System;
using System.Text;

namespace DecryptLibrary
{
    public class DecryptLibrary
    {
        public static string DecryptData(string encrypted)
        {
            if (string.IsNullOrEmpty(encrypted)) return encrypted;
            char[] text = Encoding.UTF8.GetString(Convert.FromBase64String(encrypted)).ToCharArray();
            Array.Reverse(text);
            return new string(text);
        }
    }
}
