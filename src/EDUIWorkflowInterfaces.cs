/*
 * Declares the contracts that the workflow and its callers share: single-member enums passed to
 * error reporting and alias lookup, data interfaces for rights, user groups, operators, panel
 * types, lookup strings and property aliases, IList-based collections of them, and service
 * interfaces for areas such as operators, user groups, panels and sub-devices. The data interfaces
 * are implemented by classes in the __UIWorkFlow namespace, and the panel members return types
 * from PanelDefinition.
 */
using System;
using System.Collections.Generic;


namespace EDUIWorkflowInterfaces
{
    /// <summary>
    /// Each of these enums has one member, which is therefore also its default value 0.
    /// </summary>
    public enum ErrorStatus { NOTE }
    public enum ErrorSkip { NONE }
    public enum DisplayButtons { OK }
    public enum MessageBoxType { INFORMATION }
    public enum DefaultButton { BUTTON2 }
    public enum MessageAlignment { MBCENTER }
    public enum PROPERTY_ALIAS { PALIAS_DEVICE_VERSION }

    public interface ISearchCriteria
    {
        String SearchIDs { get; set; }
        String LookFor { get; set; }
        int MaxRecords { get; set; }
        String Filter { get; set; }
    }

    public interface IUserRight
    {
        int ID { get; set; }
    }
    /// <summary>
    /// Each collection interface adds nothing to IList of its item type, so any List&lt;T&gt;
    /// subclass that names the interface satisfies it, as CUserRights does.
    /// </summary>
    public interface IUserRights : IList<IUserRight> { }

    public interface IUserGroup
    {
        int ID { get; set; }
        string Name { get; set; }
        string Description { get; set; }
        IUserRights Rights { get; set; }
    }
    public interface IUserGroups : IList<IUserGroup> { }

    public interface IOperator
    {
        int ID { get; set; }
        string OperatorName { get; set; }
        string UserName { get; set; }
        string Password { get; set; }
        string Description { get; set; }
        bool Active { get; set; }
        bool ChangePassword { get; set; }
        bool PasswordChanged { get; set; }
        DateTime PasswordChangeDate { get; set; }
        /// <summary>
        /// The groups the operator's rights come from; in COperator, UserRights is derived from
        /// them.
        /// </summary>
        IUserGroups UserGroups { get; set; }
        /// <summary>The rights of all the operator's user groups.</summary>
        IUserRights UserRights { get; }
    }

    public interface IPanelType
    {
        string ID { get; set; }
        string Name { get; set; }
        string Revision { get; set; }
    }
    public interface IPanelTypes : IList<IPanelType> { }

    public interface ILookupString
    {
        int ID { get; set; }
        string Name { get; set; }
    }
    public interface ILookupStrings : IList<ILookupString> { }

    public interface IPropertyAlias
    {
        PROPERTY_ALIAS Alias { get; set; }
        string PanelTypeID { get; set; }
        string PropID { get; set; }
    }

    /// <summary>
    /// These interfaces declare no members and serve only as types.
    /// </summary>
    public interface IPanelAccountWorkflow { }
    public interface IWFPanelAccount { }
    public interface IWFJobTemplate { }
    public interface IWFJobHistory { }
    public interface IWFCustomer { }
    public interface IWFAccountExtension { }
    public interface IWFJobSecurityData { }

    public interface IWFSystem
    {
        int SetLoginTime(DateTime loginTime, string userName, string computerName, string description);
        bool SetLogoutTime(int pkid, DateTime logoutTime);
    }

    public interface IWFPanel
    {
        IPanelTypes PanelTypes { get; }
        ILookupStrings PanelStatuses { get; }
    }

    public interface IWFPanelTemplate
    {
        PanelDefinition.IPanelInstance CreatePanelTemplateDetails(string sPanelTypeID);
    }

    public interface IWFJob
    {
        ILookupStrings JobToDoTypes { get; }
    }

    public interface IWFAccountFolder
    {
        bool RefreshFolders();
    }

    public interface IWFOperator
    {
        int AddOperator(IOperator oOperator);
        bool ChangeOperator(IOperator oOperator);
        bool DeleteOperator(int lOperatorPKID);
    }

    public interface IWFUserGroup
    {
        int AddUserGroup(IUserGroup oUserGroup);
        bool ChangeUserGroup(IUserGroup oUserGroup);
        bool DeleteUserGroup(int lUserGroupPKID);
    }

    public interface IWFSubDevices
    {
        PanelDefinition.IDeviceInstance GetDevice(string sModTypeID);
        PanelDefinition.IDeviceInstance CreateDeviceDetails(string sModTypeID);
        int AddSubModule(PanelDefinition.IDeviceInstance oDevice, int ModPanelID);
    }
}
