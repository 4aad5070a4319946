/*
 * Holds the settings for a search (ID list, text to look for, record limit and filter) behind
 * ISearchCriteria, and both constructors reset them to defaults through Clear before any copying.
 */
using System;
using EDUIWorkflowInterfaces;


namespace __UIWorkFlow
{
    public class CSearchCriteria : ISearchCriteria
    {
        public CSearchCriteria()
        {
            Clear();
        }
        public CSearchCriteria(ISearchCriteria srch)
        {
            // Clear runs first, so a null source still leaves every field at its default.
            Clear();
            if (srch != null)
            {
                // Values are copied from the source's properties, so reassigning them on the
                // source later does not affect this object.
                m_SearchIDs = srch.SearchIDs;
                m_LookFor = srch.LookFor;
                m_MaxRecords = srch.MaxRecords;
                m_Filter = srch.Filter;
            }
        }
        protected String m_SearchIDs;
        public String SearchIDs { get { return m_SearchIDs; } set { m_SearchIDs = value; } }
        protected String m_LookFor;
        public String LookFor { get { return m_LookFor; } set { m_LookFor = value; } }
        protected int m_MaxRecords;
        public int MaxRecords { get { return m_MaxRecords; } set { m_MaxRecords = value; } }
        protected String m_Filter;
        public String Filter { get { return m_Filter; } set { m_Filter = value; } }
        /// <summary>
        /// Called by both constructors; callers can also use it to reset the criteria for reuse.
        /// </summary>
        public void Clear()
        {
            m_SearchIDs = "1";
            m_LookFor = "";
            m_MaxRecords = 500;
            m_Filter = "";
        }
    }
}
