/*
 * Data classes behind the workflow interfaces for rights, user groups, operators, panel types,
 * lookup strings and property aliases, each field exposed through a get/set property, plus list
 * classes that derive from List<T> to satisfy the IList-based collection interfaces. An operator
 * stores no rights of its own: UserRights gathers them from its groups on every read.
 * CPropertyAliases adds a lookup of an alias by kind and panel type.
 */
using System;
using System.Collections.Generic;
using EDUIWorkflowInterfaces;


namespace __UIWorkFlow
{
    public class CUserRight : IUserRight
    {
        protected int m_ID;
        public int ID { get { return m_ID; } set { m_ID = value; } }
    }
    /// <summary>
    /// List&lt;T&gt; already supplies every IList member, so this and the other list classes need
    /// no body of their own.
    /// </summary>
    public class CUserRights : List<IUserRight>, IUserRights { }

    public class CUserGroup : IUserGroup
    {
        protected int m_ID;
        public int ID { get { return m_ID; } set { m_ID = value; } }
        protected string m_Name;
        public string Name { get { return m_Name; } set { m_Name = value; } }
        protected string m_Description;
        public string Description { get { return m_Description; } set { m_Description = value; } }
        /// <summary>
        /// Starts as an empty list, so rights can be added to a new group at once; a group whose
        /// Rights is set to null makes COperator.UserRights throw ArgumentNullException.
        /// </summary>
        protected IUserRights m_Rights = new CUserRights();
        public IUserRights Rights { get { return m_Rights; } set { m_Rights = value; } }
    }
    public class CUserGroups : List<IUserGroup>, IUserGroups { }

    public class COperator : IOperator
    {
        protected int m_ID;
        public int ID { get { return m_ID; } set { m_ID = value; } }
        protected string m_OperatorName;
        public string OperatorName { get { return m_OperatorName; } set { m_OperatorName = value; } }
        protected string m_UserName;
        public string UserName { get { return m_UserName; } set { m_UserName = value; } }
        protected string m_Password;
        public string Password { get { return m_Password; } set { m_Password = value; } }
        protected string m_Description;
        public string Description { get { return m_Description; } set { m_Description = value; } }
        protected bool m_Active;
        public bool Active { get { return m_Active; } set { m_Active = value; } }
        protected bool m_ChangePassword;
        public bool ChangePassword { get { return m_ChangePassword; } set { m_ChangePassword = value; } }
        protected bool m_PasswordChanged;
        public bool PasswordChanged { get { return m_PasswordChanged; } set { m_PasswordChanged = value; } }
        protected DateTime m_PasswordChangeDate;
        public DateTime PasswordChangeDate { get { return m_PasswordChangeDate; } set { m_PasswordChangeDate = value; } }
        /// <summary>
        /// Starts empty, so an operator with no groups has no rights.
        /// </summary>
        protected IUserGroups m_UserGroups = new CUserGroups();
        public IUserGroups UserGroups { get { return m_UserGroups; } set { m_UserGroups = value; } }
        /// <summary>
        /// Built anew on each read by appending each group's rights in group order, keeping
        /// duplicates: groups holding [1] and [1, 3] give [1, 1, 3]. Adding to the returned list
        /// changes no group.
        /// </summary>
        public IUserRights UserRights
        {
            get
            {
                CUserRights oRights = new CUserRights();
                foreach (IUserGroup oUserGroup in m_UserGroups)
                    oRights.AddRange(oUserGroup.Rights);
                return oRights;
            }
        }
    }

    public class CPanelType : IPanelType
    {
        protected string m_ID;
        public string ID { get { return m_ID; } set { m_ID = value; } }
        protected string m_Name;
        public string Name { get { return m_Name; } set { m_Name = value; } }
        protected string m_Revision;
        public string Revision { get { return m_Revision; } set { m_Revision = value; } }
    }
    public class CPanelTypes : List<IPanelType>, IPanelTypes { }

    public class CLookupString : ILookupString
    {
        protected int m_ID;
        public int ID { get { return m_ID; } set { m_ID = value; } }
        protected string m_Name;
        public string Name { get { return m_Name; } set { m_Name = value; } }
    }
    public class CLookupStrings : List<ILookupString>, ILookupStrings { }

    public class CPropertyAlias : IPropertyAlias
    {
        protected PROPERTY_ALIAS m_Alias;
        public PROPERTY_ALIAS Alias { get { return m_Alias; } set { m_Alias = value; } }
        protected string m_PanelTypeID;
        public string PanelTypeID { get { return m_PanelTypeID; } set { m_PanelTypeID = value; } }
        protected string m_PropID;
        public string PropID { get { return m_PropID; } set { m_PropID = value; } }
    }
    public class CPropertyAliases : List<IPropertyAlias>
    {
        /// <summary>
        /// The alias of that kind for the panel type, or null when the type has none.
        /// </summary>
        public IPropertyAlias this[PROPERTY_ALIAS eAlias, IPanelType oPanelType]
        {
            // Find gives the first alias of that kind for the type, or null. In Program,
            // PALIAS_DEVICE_VERSION with the type whose ID is "PNL100" yields the alias pointing
            // at "VERSION"; a null panel type throws once an alias of the asked kind is checked.
            get { return Find(oAlias => oAlias.Alias == eAlias && oAlias.PanelTypeID == oPanelType.ID); }
        }
    }
}
