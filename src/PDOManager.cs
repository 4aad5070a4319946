using System;
using System.Linq;
using PanelDefinition;


namespace PDOManager
{
    /// <summary>
    /// A panel template; it is handed out once, and locked from then on.
    /// </summary>
    public class CPanelDetails
    {
        public CPanelDetails(IPanelInstance oDetails)
        {
            m_Details = oDetails;
        }
        protected IPanelInstance m_Details;
        public IPanelInstance Details { get { return m_Details; } }
        protected bool m_IsLocked;
        public bool IsLocked { get { return m_IsLocked; } }
        public void Lock()
        {
            m_IsLocked = true;
        }
    }
}

namespace Validation
{
    public static class PanelValidation
    {
        /// <summary>
        /// Each property whose right is not among the given rights becomes read-only.
        /// </summary>
        public static void LimitPropertyAccess(IPanelInstance oPanel, EDUIWorkflowInterfaces.IUserRights oUserRights)
        {
            foreach (IObjectDefinition oDefinition in oPanel.Definition)
            {
                if (oDefinition.UserRightID != 0 && !oUserRights.Any(oRight => oRight.ID == oDefinition.UserRightID))
                    oPanel.ReadOnlyProperties.Add(oDefinition.PropID);
            }
        }
    }
}
