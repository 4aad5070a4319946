/*
 * Shared helpers: a SHA-256 hash of text as Base64, one process-wide logger that writes through
 * Trace, a regex that reads the trailing index of an object ID, and an error reporter that writes
 * to the trace listeners.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;


namespace CommonTools
{
    public static class EncryptFile
    {
        /// <summary>
        /// SHA-256 of the UTF-8 text, as Base64.
        /// </summary>
        public static string HashString(string sText)
        {
            using (SHA256 oSha = SHA256.Create())
            {
                // A null text throws ArgumentNullException; every result is 44 characters, since
                // 32 hash bytes encode to 44 Base64 characters with one padding sign.
                return Convert.ToBase64String(oSha.ComputeHash(Encoding.UTF8.GetBytes(sText)));
            }
        }
    }

    public class Log
    {
        public enum EntryPlace { OperatorManager, OperatorManagerSetOperatorRoleStrt, UserRoleRightSet, UserRightsSetForRole }

        protected static readonly Log m_Logger = new Log();
        public static Log GetLogger()
        {
            return m_Logger;
        }
        public void Information(EntryPlace ePlace, string sMessage)
        {
            Trace.TraceInformation("{0}: {1}", ePlace, sMessage);
        }
    }

    public static class StringHelper
    {
        /// <summary>
        /// The index in a trailing [n] of a FullObjectID ("M1[3]" gives "3"), else "".
        /// </summary>
        public static string ReturnModPropertyIndex(string sFullObjectID)
        {
            // Anchored at the end, so "A[1][2]" gives "2", while "M1[3]x" and "M1[]" give "". A
            // null ID throws ArgumentNullException.
            Match oMatch = Regex.Match(sFullObjectID, @"\[(\d+)\]$");
            return oMatch.Success ? oMatch.Groups[1].Value : "";
        }
    }

    public class CErrorClass
    {
        public void AddErrorToEventLog(string sResourceID, string sSite, Exception ex, EDUIWorkflowInterfaces.ErrorStatus eStatus, EDUIWorkflowInterfaces.ErrorSkip eSkip, EDUIWorkflowInterfaces.DisplayButtons eButtons, EDUIWorkflowInterfaces.MessageBoxType eType, EDUIWorkflowInterfaces.DefaultButton eDefaultButton, EDUIWorkflowInterfaces.MessageAlignment eAlignment)
        {
            // A null exception throws NullReferenceException here.
            Trace.TraceError("{0} in {1}: {2}", sResourceID, sSite, ex.Message);
        }
    }
}
