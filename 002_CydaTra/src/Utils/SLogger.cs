/*
 * Sends an exception's full ToString text, stack trace included, to debug output.
 */
using System;
using System.Diagnostics;

namespace CydaTra.Utils
{
    public static class SLogger
    {
        public static void LogException(Exception ex)
        {
            Debug.WriteLine(ex.ToString());
        }
    }
}
