/*
 * Models a panel or device type as an ordered list of property definitions, each with an optional
 * default value and the user right needed to change it, and a panel as a value map built from such
 * a definition. CreateObject makes a CDeviceInstance that fills its values from the defaults on
 * construction and on every Reset, and keeps its read-only property names, which Reset clears.
 * CDefinitions indexes definitions by BaseObjectID.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace PanelDefinition
{
    public interface IObjectInfo
    {
        string BaseObjectID { get; }
        string FullObjectID { get; set; }
        string CultureCode { get; set; }
    }

    public class CRestriction
    {
        protected object m_DefaultValue;
        public object DefaultValue { get { return m_DefaultValue; } set { m_DefaultValue = value; } }
    }
    /// <summary>
    /// CObjectDefinition sets this wrapper only when there is a default, and Reset reads the
    /// default from Restriction.DefaultValue.
    /// </summary>
    public class CRestrictions
    {
        protected CRestriction m_Restriction;
        public CRestriction Restriction { get { return m_Restriction; } set { m_Restriction = value; } }
    }

    public interface IObjectDefinition
    {
        string PropID { get; }
        /// <summary>Null when the property has no restriction.</summary>
        CRestrictions Restrictions { get; }
        /// <summary>The right needed to change the property; 0 when none is needed.</summary>
        int UserRightID { get; }
    }
    public class CObjectDefinition : IObjectDefinition
    {
        // A property without a default value has no restriction.
        public CObjectDefinition(string sPropID, object oDefaultValue, int iUserRightID)
        {
            m_PropID = sPropID;
            // Example: ("VERSION", "2.1", 0) gets a restriction with default "2.1", while a null
            // default leaves Restrictions null, and Reset then stores null for that property.
            if (oDefaultValue != null)
                m_Restrictions = new CRestrictions { Restriction = new CRestriction { DefaultValue = oDefaultValue } };
            m_UserRightID = iUserRightID;
        }
        protected string m_PropID;
        public string PropID { get { return m_PropID; } }
        protected CRestrictions m_Restrictions;
        public CRestrictions Restrictions { get { return m_Restrictions; } }
        protected int m_UserRightID;
        public int UserRightID { get { return m_UserRightID; } }
    }

    public interface IPanelDefinition
    {
        string BaseObjectID { get; }
        string Name { get; }
    }
    public interface IDeviceDefinition : IPanelDefinition, IEnumerable<IObjectDefinition>
    {
        /// <summary>Null when the definition has no such property.</summary>
        IObjectDefinition this[string sPropID] { get; }
        object CreateObject();
    }
    /// <summary>
    /// As a list it keeps definition order and allows repeated PropIDs: with two "CODE" entries the
    /// indexer gives the first, while Reset ends with the last one's default.
    /// </summary>
    public class CDeviceDefinition : List<IObjectDefinition>, IDeviceDefinition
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
        public IObjectDefinition this[string sPropID] { get { return Find(oDefinition => oDefinition.PropID == sPropID); } }
        public object CreateObject()
        {
            // Each call makes a new instance that keeps a reference to this definition, so
            // properties added later reach it only on its next Reset.
            return new CDeviceInstance(this);
        }
    }

    public interface IDeviceInstance
    {
        object this[string sPropID] { get; set; }
        IDeviceDefinition Definition { get; }
        ICollection<string> ReadOnlyProperties { get; }
    }
    public interface IPanelInstance : IDeviceInstance
    {
        string FullName { get; }
        void Reset();
    }

    public class CDeviceInstance : IPanelInstance, IObjectInfo
    {
        public CDeviceInstance(IDeviceDefinition oDefinition)
        {
            m_Definition = oDefinition;
            // FullObjectID starts as the BaseObjectID, so Program's panel reads "Panel 100
            // (PNL100)" in FullName until FullObjectID is changed, for instance to "PNL100[3]",
            // whose index ReturnModPropertyIndex reads as "3".
            m_FullObjectID = oDefinition.BaseObjectID;
            // Field initializers have run before this body, so the value map and the read-only
            // list exist when Reset fills them.
            Reset();
        }
        protected IDeviceDefinition m_Definition;
        public IDeviceDefinition Definition { get { return m_Definition; } }
        protected Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public object this[string sPropID]
        {
            // A missing id gives null rather than KeyNotFoundException, so it cannot be told apart
            // from a property whose value is null.
            get { object oValue; return m_Values.TryGetValue(sPropID, out oValue) ? oValue : null; }
            // Adds or overwrites any id, defined or not; the read-only list is not consulted.
            set { m_Values[sPropID] = value; }
        }
        protected List<string> m_ReadOnlyProperties = new List<string>();
        public ICollection<string> ReadOnlyProperties { get { return m_ReadOnlyProperties; } }
        public string BaseObjectID { get { return m_Definition.BaseObjectID; } }
        protected string m_FullObjectID;
        public string FullObjectID { get { return m_FullObjectID; } set { m_FullObjectID = value; } }
        protected string m_CultureCode;
        public string CultureCode { get { return m_CultureCode; } set { m_CultureCode = value; } }
        public string FullName { get { return String.Format("{0} ({1})", m_Definition.Name, m_FullObjectID); } }

        /// <summary>
        /// Every property goes back to its default value, and none is read-only.
        /// </summary>
        public void Reset()
        {
            m_Values.Clear();
            foreach (IObjectDefinition oDefinition in m_Definition)
                m_Values[oDefinition.PropID] = oDefinition.Restrictions != null ? oDefinition.Restrictions.Restriction.DefaultValue : null;
            // Clearing the read-only list means access has to be limited again after a reset.
            m_ReadOnlyProperties.Clear();
        }
    }

    /// <summary>
    /// Definitions keyed by BaseObjectID; an unknown key throws.
    /// </summary>
    public class CDefinitions : KeyedCollection<string, IDeviceDefinition>
    {
        /// <summary>
        /// Adding a second definition with the same BaseObjectID throws ArgumentException.
        /// </summary>
        protected override string GetKeyForItem(IDeviceDefinition oDefinition)
        {
            return oDefinition.BaseObjectID;
        }
    }
}
