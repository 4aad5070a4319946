/*
 * Reads named strings from the assembly's embedded resource set "__UIWorkFlow.EDUIRes" through one
 * shared ResourceManager; an unknown name gives null.
 */
using System;
using System.Resources;


namespace EDUIRes
{
    /// <summary>
    /// The strings of EDUIRes.resx.
    /// </summary>
    public static class ResourceStrings
    {
        static readonly ResourceManager m_Resources = new ResourceManager("__UIWorkFlow.EDUIRes", typeof(ResourceStrings).Assembly);
        public static string LoadString(string sID)
        {
            return m_Resources.GetString(sID);
        }
    }
}
