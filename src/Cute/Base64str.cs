/*
 * Converts text to Base64 and back using the character encoding named in the constructor; Encode
 * and Decode share that encoding, so their results round-trip.
 */
using System;
using System.Text;
using UnityEngine;

namespace Cute
{
    public class Base64str
    {
        private Encoding enc;

        public Base64str(string encStr)
        {
            enc = Encoding.GetEncoding(encStr);
        }

        public string Encode(string str)
        {
            return Convert.ToBase64String(enc.GetBytes(str));
        }

        public string Decode(string str)
        {
            return enc.GetString(Convert.FromBase64String(str));
        }
    }
}
