/*
 * A simpler definition model: each property definition always carries a CRestriction, and the
 * device definition is a plain list of them with a lookup by PropID, making no instances.
 */
using System;
using System.Collections.Generic;


namespace PanelDefinition2
{
    public class CObjectDefinition
    {
        public CObjectDefinition(string sPropID, object oDefaultValue)
        {
            m_PropID = sPropID;
            // Unlike PanelDefinition.CObjectDefinition, a null default still gets a restriction,
            // so Restriction is never null while its DefaultValue may be.
            m_Restriction = new PanelDefinition.CRestriction { DefaultValue = oDefaultValue };
        }
        protected string m_PropID;
        public string PropID { get { return m_PropID; } }
        protected PanelDefinition.CRestriction m_Restriction;
        public PanelDefinition.CRestriction Restriction { get { return m_Restriction; } }
    }

    public class CDeviceDefinition : List<CObjectDefinition>
    {
        public CDeviceDefinition(string sBaseObjectID, string sName)
        {
            m_BaseObjectID = sBaseObjectID;
            m_Name = sName;
        }
        protected string m_BaseObjectID;
        public string BaseObjectID { get { return m_BaseObjectID; } }
        protected string m_Name;
        public string Name { get { return m_Name; } }
        /// <summary>Null when the definition has no such property.</summary>
        public CObjectDefinition this[string sPropID] { get { return Find(oDefinition => oDefinition.PropID == sPropID); } }
    }
}
