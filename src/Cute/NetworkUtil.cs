/*
 * Classifies result codes: IsSystemError returns true for 0 through SYSTEM_ERROR_MAX (1000) and
 * for 2200 through 2299, and false for everything else, negative codes included.
 */
#pragma warning disable 0219

using UnityEngine;
using LitJson;
using System.Net.Sockets;
using static Wizard.Data.Load;

namespace Cute
{
    public static class NetworkUtil
    {
        public const int SYSTEM_ERROR_MAX = 1000;

        public static bool IsSystemError(int errorCode)
        {
            if (errorCode >= 0 && errorCode <= SYSTEM_ERROR_MAX)
            {
                return true;
            }

            if (2200 <= errorCode
                      && errorCode <= 2299)
            {
                return true;
            }

            return false;
        }
    }
}
