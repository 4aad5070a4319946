/*
 * Implements the workflow layer's panel, device, operator, user-group and lookup operations. It
 * does so by calling the server transaction objects over the shared DBConnect. Operator and
 * user-group writes hash passwords and keep the operator-to-group and group-to-right link rows in
 * step with the in-memory object. They log role and right changes and reload the cached operator
 * or group lists only after the server reports success. Panel types and the two lookup lists are
 * built lazily into cached fields on first property access. Most methods catch exceptions into the
 * shared error object and then return 0 or false.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;

using PanelDefinition;
using PanelDefinition2;
using Validation;
using System.Collections.Generic;
using System.ComponentModel;
using CommonTools;
using PDOManager;
using System.Linq;
using Microsoft.Win32.SafeHandles;
namespace __UIWorkFlow
{
	public partial class __UIWorkFlow:EDUIWorkflowInterfaces.IPanelAccountWorkflow, EDUIWorkflowInterfaces.IWFSystem, EDUIWorkflowInterfaces.IWFPanelAccount, EDUIWorkflowInterfaces.IWFPanel, EDUIWorkflowInterfaces.IWFPanelTemplate, EDUIWorkflowInterfaces.IWFJob, EDUIWorkflowInterfaces.IWFJobTemplate, EDUIWorkflowInterfaces.IWFJobHistory, EDUIWorkflowInterfaces.IWFCustomer, EDUIWorkflowInterfaces.IWFAccountFolder, EDUIWorkflowInterfaces.IWFAccountExtension,EDUIWorkflowInterfaces.IWFOperator,EDUIWorkflowInterfaces.IWFUserGroup, EDUIWorkflowInterfaces.IWFJobSecurityData, EDUIWorkflowInterfaces.IWFSubDevices
	{
        #region Methods

        public PanelDefinition.IPanelInstance CreatePanelTemplateDetails(string sPanelTypeID)
        {
			CPanelDetails panelDetails = null;

			// The details object comes from PanelInstance and is reused, so its lock flag guards
			// against two callers editing the same template at once.
			panelDetails = this.PanelInstance(sPanelTypeID);

			if ((!panelDetails.IsLocked))
            {
				// The lock is still set when the method returns, so a second call for the same
				// type ID lands in the else branch and throws until the details are unlocked.
				panelDetails.Lock();
				// Details are reset before use so values from a previous edit do not leak into a
				// new template.
				panelDetails.Details.Reset();
				((IObjectInfo)(panelDetails.Details)).CultureCode = CultureCode;  
				if ((CurrentOperator != null))
				{
					// Property access is narrowed to the current operator's rights only when an
					// operator is logged in; with no operator the details keep full access.
					Validation.PanelValidation.LimitPropertyAccess(panelDetails.Details, CurrentOperator.UserRights);
				}
            }
            else
            {
                throw new System.ApplicationException(String.Format("PanelDetails {0} have not been released!", panelDetails.Details.FullName));
            }

			return panelDetails.Details;
        }

		public PanelDefinition.IDeviceInstance GetDevice(string sModTypeID)
		{
			System.Data.DataSet dataSet = null;
			PanelDefinition.IDeviceInstance pnlDetails = null;
			int nPKID = 0;

			// The instance is built from its definition first, and the server defaults are then
			// layered onto it table by table.
			pnlDetails = this.CreateDeviceDetails(sModTypeID);
			// The last argument is passed as 0 here; each returned table describes one set of
			// default sub-module properties.
			dataSet = this.ServerE3TransServer.GetDefaultSubMod(this.DBConnect, sModTypeID, 0);
			if (dataSet != null && dataSet.Tables.Count > 0)
			{
				for (int index = 0; index <= dataSet.Tables.Count - 1; index++)
				{
					// Empty tables are skipped, because the first cell of the first row supplies
					// the key passed to the parser.
					if ((dataSet.Tables[index].Rows.Count > 0))
					{
						nPKID = System.Convert.ToInt32(dataSet.Tables[index].Rows[0][0]);
						// The same key is passed for both ID arguments of the parser.
						this.ParseRetrievedSubModProperties(dataSet.Tables[index], pnlDetails, nPKID, nPKID);
					}
				}
			}

			return pnlDetails;
		}
		
		/// <summary>
		/// Create device instance from its definition
		/// </summary>
		/// <param name="sModTypeID"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		public PanelDefinition.IDeviceInstance CreateDeviceDetails(string sModTypeID)
		{
			// The definition is looked up by its type ID, and CreateObject builds a fresh instance
			// that is cast to the device interface.
			return (PanelDefinition.IDeviceInstance)this.DeviceDefinitions[sModTypeID].CreateObject();
		}

		#region Operator authentication	

		public int AddOperator(EDUIWorkflowInterfaces.IOperator oOperator)
		{
			try
			{
				int iId = 0;
				// A null password is hashed as an empty string, so an operator can be stored
				// without one.
				string sActualPassword = CommonTools.EncryptFile.HashString(oOperator.Password ?? string.Empty);

				// The hash is cut to at most 26 characters; ChangeOperator applies the same cut,
				// so stored values from both paths stay comparable.
				if (sActualPassword.Length > 26)
					sActualPassword = sActualPassword.Substring(0, 26);

				// Link rows are built only after the operator row has an ID, because each link
				// needs that ID as a parameter.
				BridaFen.Enterprise.Downloader.Server.SetupOperation[] SetupOperationGroup = new BridaFen.Enterprise.Downloader.Server.SetupOperation[oOperator.UserGroups.Count];
				
				iId = this.ServerTransServer.SetupAdd(this.DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_Operator, new object[] {oOperator.OperatorName,
				oOperator.UserName, 
				sActualPassword, 
				oOperator.Active, 
				oOperator.ChangePassword, 
				oOperator.Description});

				// A non-positive result from the server means the operator row was not stored, and
				// that value is returned without creating any group links.
				if (iId > 0)
				{
					oOperator.ID = iId;					
				}
				else
				{
					return iId;
				}				

				for (int i = 0; i<= oOperator.UserGroups.Count - 1;i++)
				{
                    // Each link carries the group ID and then the operator ID, in the order the
                    // operator-to-user-group setup type takes them.
                    SetupOperationGroup[i] = new BridaFen.Enterprise.Downloader.Server.SetupOperation(BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup);
                    SetupOperationGroup[i].AddParameter(oOperator.UserGroups[i].ID);
                    SetupOperationGroup[i].AddParameter(oOperator.ID);
				}

                // All group links go to the server in one batch call, and iId now holds that batch
                // result rather than the operator ID.
                iId = this.ServerTransServer.SetupAdd(DBConnect, SetupOperationGroup);
				
				if (iId > 0)
				{
					LoadOperators();
					// The operator keeps its ID; the operator list is reloaded only when the group
					// links were stored.
					return oOperator.ID;
				}
				// Reached when the link batch fails; the operator row already exists and keeps its
				// ID on oOperator, but the caller gets the batch result.
				return iId;
			}
			catch (Exception ex)
			{
				// Exceptions are logged through the shared error object and the method falls
				// through to return 0.
				m_ErrorClassObject.AddErrorToEventLog("NO RESOURCE", ex.TargetSite.Name, ex, EDUIWorkflowInterfaces.ErrorStatus.NOTE, EDUIWorkflowInterfaces.ErrorSkip.NONE, EDUIWorkflowInterfaces.DisplayButtons.OK, EDUIWorkflowInterfaces.MessageBoxType.INFORMATION, EDUIWorkflowInterfaces.DefaultButton.BUTTON2, EDUIWorkflowInterfaces.MessageAlignment.MBCENTER);
			}
			return 0;
		}
		
		
		public bool ChangeOperator(EDUIWorkflowInterfaces.IOperator oOperator)
		{
			bool bIsFound = false;
            string sRemovedGroups = string.Empty;
            string sChangedGroups = string.Empty;

			try
			{

				System.Data.DataSet dsSetupOperator = null;

				// Reads the operator's current group links so that links no longer in
				// oOperator.UserGroups can be deleted before the update batch is built.
				dsSetupOperator = this.ServerTransServer.SetupGet(this.DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup, new object[] {oOperator.ID, 0});

				if ((dsSetupOperator != null) && (dsSetupOperator.Tables[0].Rows.Count > 0))
				{
					for (int i = 0; i <= dsSetupOperator.Tables[0].Rows.Count - 1; i++)
					{
						bIsFound = false;
						foreach (EDUIWorkflowInterfaces.IUserGroup oUserGroupItem in oOperator.UserGroups)
						{
							if (oUserGroupItem.ID == System.Convert.ToInt32(dsSetupOperator.Tables[0].Rows[i]["UserGroupID"]))
							{
								bIsFound = true;
								break;
							}
						}					
						// Example: stored links to groups 3 and 7 with UserGroups {3, 5} delete
						// the link to 7 here, and "7" is recorded in sRemovedGroups.
						if (!bIsFound)
						{
                            sRemovedGroups += string.IsNullOrEmpty(sRemovedGroups) ? string.Empty : ",";
                            sRemovedGroups += dsSetupOperator.Tables[0].Rows[i]["UserGroupID"].ToString();
							this.ServerTransServer.SetupDelete(this.DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup, new object[] {System.Convert.ToInt32(dsSetupOperator.Tables[0].Rows[i]["PKID"]), 0, 0});
						}
					}
				}
				// The links are re-read after the deletions, so the loop below only sees links
				// that still exist.
				dsSetupOperator = this.ServerTransServer.SetupGet(this.DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup, new object[] {oOperator.ID, 0});

				// Slot 0 holds the operator row, and slot i+1 holds the link for UserGroups[i], so
				// the array is one longer than the group count.
				BridaFen.Enterprise.Downloader.Server.SetupOperation[] SetupOperationGroup = new BridaFen.Enterprise.Downloader.Server.SetupOperation[oOperator.UserGroups.Count + 1];

				string sActualPassword = CommonTools.EncryptFile.HashString(oOperator.Password ?? string.Empty);

				if (sActualPassword.Length > 26)
					sActualPassword = sActualPassword.Substring(0, 26);

				SetupOperationGroup[0] = new BridaFen.Enterprise.Downloader.Server.SetupOperation(BridaFen.Enterprise.Downloader.Server.SetupType.st_Operator);
				SetupOperationGroup[0].AddParameter(oOperator.ID);
				SetupOperationGroup[0].AddParameter(oOperator.OperatorName);
				SetupOperationGroup[0].AddParameter(oOperator.UserName);
                SetupOperationGroup[0].AddParameter(sActualPassword);
				SetupOperationGroup[0].AddParameter(oOperator.Active);
				SetupOperationGroup[0].AddParameter(oOperator.ChangePassword);
				SetupOperationGroup[0].AddParameter(oOperator.Description);
				SetupOperationGroup[0].AddParameter(oOperator.PasswordChanged);
				SetupOperationGroup[0].AddParameter(oOperator.PasswordChangeDate);

				// The password-change log entry depends only on the PasswordChanged flag, not on
				// whether the hash differs.
				if (oOperator.PasswordChanged) CommonTools.Log.GetLogger().Information(Log.EntryPlace.OperatorManager, string.Format("User {0} has changed password.", oOperator.UserName));

				for(int i = 0; i<=oOperator.UserGroups.Count - 1;i++)
				{
					bIsFound =false;
					// A group that already has a link reuses that link's PKID, so the change call
					// updates it rather than adding a duplicate.
					if (IsValidDataSet(dsSetupOperator))
					{
						for(int j=0;j<=dsSetupOperator.Tables[0].Rows.Count - 1;j++)
						{
							if (oOperator.UserGroups[i].ID == Convert.ToInt32(dsSetupOperator.Tables[0].Rows[j]["UserGroupID"]))
							{
								SetupOperationGroup[i+1] = new BridaFen.Enterprise.Downloader.Server.SetupOperation(BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup);
								SetupOperationGroup[i+1].AddParameter(Convert.ToInt32(dsSetupOperator.Tables[0].Rows[j]["PKID"]));
								SetupOperationGroup[i+1].AddParameter(oOperator.ID);
								SetupOperationGroup[i+1].AddParameter(oOperator.UserGroups[i].ID);
								bIsFound = true;
								break;
							}
						}					
					}
					// Continuing the example, group 5 has no stored link, so it gets PKID 0 and is
					// recorded as a newly set group; group 3 keeps its existing PKID.
					if (!bIsFound)
					{
						SetupOperationGroup[i+1] = new BridaFen.Enterprise.Downloader.Server.SetupOperation(BridaFen.Enterprise.Downloader.Server.SetupType.st_OperatorToUserGroup);
						SetupOperationGroup[i+1].AddParameter(0);
						SetupOperationGroup[i+1].AddParameter(oOperator.ID);
						SetupOperationGroup[i+1].AddParameter(oOperator.UserGroups[i].ID);
                        sChangedGroups += string.IsNullOrEmpty(sChangedGroups) ? string.Empty : ",";
                        sChangedGroups += oOperator.UserGroups[i].ID.ToString();
					}
				}

                // The role-change log entry is written only when at least one group was removed or
                // newly linked.
                if (!string.IsNullOrEmpty(sChangedGroups) || !string.IsNullOrEmpty(sRemovedGroups))
                {
                    string msg = string.Format("The user roles have been changed (username {0}).", oOperator.UserName);
                    msg = msg + string.Format("Removed groups: {0}; set groups: {1}", sRemovedGroups, sChangedGroups);

                    CommonTools.Log.GetLogger().Information(Log.EntryPlace.OperatorManagerSetOperatorRoleStrt, msg);
                }



				// The operator row and all link rows are sent in one change call, and the cached
				// list is reloaded only if it reports success.
				if (this.ServerTransServer.SetupChange(DBConnect, SetupOperationGroup) > 0) 
				{
					LoadOperators();
					return true;
				}

				// The link deletions made earlier in this method have already gone to the server
				// even when this change call fails.
				return false;
			}
			catch (Exception ex)
			{
				m_ErrorClassObject.AddErrorToEventLog("NO RESOURCE", ex.TargetSite.Name, ex, EDUIWorkflowInterfaces.ErrorStatus.NOTE, EDUIWorkflowInterfaces.ErrorSkip.NONE, EDUIWorkflowInterfaces.DisplayButtons.OK, EDUIWorkflowInterfaces.MessageBoxType.INFORMATION, EDUIWorkflowInterfaces.DefaultButton.BUTTON2, EDUIWorkflowInterfaces.MessageAlignment.MBCENTER);
			}
			return false;
		}
		public bool DeleteOperator(int lOperatorPKID)
		{
			// The delete result is a count; only a positive count triggers a reload of the
			// operator list.
			if (ServerTransServer.SetupDelete(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_Operator, new object[] {lOperatorPKID}) > 0)
			{
				LoadOperators();
				return true;
			}
			return false;
		}

		#endregion

		#region Operator rights

		public int AddUserGroup(EDUIWorkflowInterfaces.IUserGroup oUserGroup)
		{
            string msg;
            string innerMsg;
			try
			{
				msg = string.Format("The user group has been added. User group name: {0}. Added rights: ", oUserGroup.Name);
				innerMsg = string.Empty;
				int iId = 0;
				// The group row is created first, because each right link needs the new group ID.
				iId = ServerTransServer.SetupAdd(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroup, new object[] {oUserGroup.Name, oUserGroup.Description});

				if (iId > 0)
				{
					oUserGroup.ID = iId;

					foreach (EDUIWorkflowInterfaces.IUserRight oUserRightItem in oUserGroup.Rights)
					{
						// Each right is linked with its own add call, and the per-link result is
						// not checked before the next one.
						iId = ServerTransServer.SetupAdd(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroupToUserRight, new object[] {oUserRightItem.ID, oUserGroup.ID});

                        // Builds a comma-separated list of right IDs, with no leading comma, for
                        // the audit log entry.
                        innerMsg = innerMsg + (string.IsNullOrEmpty(innerMsg) ? string.Empty : ",") + oUserRightItem.ID.ToString();
					}

					Log.GetLogger().Information(Log.EntryPlace.UserRoleRightSet, msg + innerMsg);
					LoadUserGroups();
					// The group ID is returned rather than iId, which at this point holds the last
					// link result.
					return oUserGroup.ID;
                }
				// Reached only when the group row was not stored; the server result is returned
				// unchanged.
				return iId;
			}

			catch (Exception ex)
			{
				m_ErrorClassObject.AddErrorToEventLog("NO RESOURCE", ex.TargetSite.Name, ex, EDUIWorkflowInterfaces.ErrorStatus.NOTE, EDUIWorkflowInterfaces.ErrorSkip.NONE, EDUIWorkflowInterfaces.DisplayButtons.OK, EDUIWorkflowInterfaces.MessageBoxType.INFORMATION, EDUIWorkflowInterfaces.DefaultButton.BUTTON2, EDUIWorkflowInterfaces.MessageAlignment.MBCENTER);
			}
			return 0;
		}
		
		public bool ChangeUserGroup(EDUIWorkflowInterfaces.IUserGroup oUserGroup)
		{
			bool bIsFound = false;
			try
			{
				// Right links are synchronised only after the group's name and description update
				// succeeds; otherwise nothing else is touched.
				if (ServerTransServer.SetupChange(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroup, new object[] {oUserGroup.ID, oUserGroup.Name, oUserGroup.Description}) > 0) 
				{
					string groupsMsg = string.Format("The user group has been changed. User group name: {0}.", oUserGroup.Name);
                    string setRights = string.Empty;
                    string removedRights = string.Empty;

                    DataSet ds = null;
					ds = ServerTransServer.SetupGet(this.DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroupToUserRight, new object[] {oUserGroup.ID, 0});

					EDUIWorkflowInterfaces.IUserRight oUserRightCompare = null;
					EDUIWorkflowInterfaces.IUserRights oUserRightsOld = null;
					// oUserRightsOld collects every stored right, including those deleted below,
					// so the add loop treats only rights absent from the stored set as new.
					oUserRightsOld = new CUserRights();

					if ((ds != null) && (ds.Tables.Count > 0) & (ds.Tables[0].Rows.Count > 0))
					{
						foreach (DataRow oDataRow in ds.Tables[0].Rows)
						{
							oUserRightCompare = new CUserRight();
							oUserRightCompare.ID = Convert.ToInt32(oDataRow["UserRightID"]);
							oUserRightsOld.Add(oUserRightCompare);

							bIsFound = false;
							foreach (EDUIWorkflowInterfaces.IUserRight oUserRightItem in oUserGroup.Rights)
							{
								if (oUserRightItem.ID == oUserRightCompare.ID)
								{
									bIsFound = true;
									break;
								}
							}
							// A stored right that is missing from oUserGroup.Rights has its link
							// row deleted by PKID and is recorded in removedRights.
							if (!bIsFound)
							{
                                removedRights += (string.IsNullOrEmpty(removedRights) ? string.Empty : ",") + oDataRow["UserRightID"].ToString();
								this.ServerTransServer.SetupDelete(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroupToUserRight, new object[] {Convert.ToInt32(oDataRow["PKID"]), 0, 0});
							}
						}
					}

					// Example: stored rights {1, 2} with requested rights {2, 4} delete the link
					// for 1 above and add a link for 4 here, leaving 2 untouched.
					foreach (EDUIWorkflowInterfaces.IUserRight oUserRightItem in oUserGroup.Rights)
					{
						bIsFound = false;
						// This inner loop has no break, so it scans the whole old list even after
						// a match; the result is the same.
						foreach (EDUIWorkflowInterfaces.IUserRight oUserRightOld in oUserRightsOld)
						{
							if (oUserRightItem.ID == oUserRightOld.ID)
							{
								bIsFound = true;
							}
						}
						if (!bIsFound)
						{
                            setRights += (string.IsNullOrEmpty(setRights) ? string.Empty : ",") + oUserRightItem.ID.ToString();
							this.ServerTransServer.SetupAdd(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroupToUserRight, new object[] {oUserRightItem.ID, oUserGroup.ID});
						}
					}
					// One log entry covers the whole change, even when both lists are empty.
					Log.GetLogger().Information(Log.EntryPlace.UserRightsSetForRole, string.Format("{0} Set rights: {1}; removed rights: {2}", groupsMsg, setRights, removedRights));
					this.LoadUserGroups();
					return true;
				}
				return false;
			}
			catch (Exception ex)
			{
				this.m_ErrorClassObject.AddErrorToEventLog("NO RESOURCE", ex.TargetSite.Name, ex, EDUIWorkflowInterfaces.ErrorStatus.NOTE, EDUIWorkflowInterfaces.ErrorSkip.NONE, EDUIWorkflowInterfaces.DisplayButtons.OK, EDUIWorkflowInterfaces.MessageBoxType.INFORMATION, EDUIWorkflowInterfaces.DefaultButton.BUTTON2, EDUIWorkflowInterfaces.MessageAlignment.MBCENTER);
			}
			return false;
		}
		public bool DeleteUserGroup(int lUserGroupPKID)
		{
			// The group list is reloaded only when the server reports at least one row deleted.
			if (ServerTransServer.SetupDelete(DBConnect, BridaFen.Enterprise.Downloader.Server.SetupType.st_UserGroup, new object[] {lUserGroupPKID}) > 0)
			{
				LoadUserGroups();
				return true;
			}
			return false;
		}

		#endregion

		public int SetLoginTime(DateTime loginTime, string userName, string computerName,string description)
		{
			// The returned PKID identifies the login record and is the key that SetLogoutTime
			// expects.
			int pkid = ServerTransServer.SetLoginTime(DBConnect, new object[] { loginTime, userName, computerName, description });
			return pkid;
		}
		public bool SetLogoutTime(int pkid, DateTime logoutTime)
		{
			// True only when the server reports a positive count for updating the record with that
			// PKID.
			return  ServerTransServer.SetLogoutTime(DBConnect, new object[] { pkid,logoutTime })>0  ;
			
		}

		#region Panel Types

        public EDUIWorkflowInterfaces.IPanelTypes PanelTypes
        {
            get
            {
				// Panel types are built once on first access and then served from m_PanelTypes.
				if (m_PanelTypes == null)
				{
					LoadPanelTypes();
				}
                return m_PanelTypes;
            }
        }

        private void LoadPanelTypes()
        {
			EDUIWorkflowInterfaces.IPanelType oPanelType = null; 
			// The list is rebuilt from scratch, so calling this again discards earlier entries
			// instead of adding to them.
			m_PanelTypes = null;
			m_PanelTypes = new CPanelTypes();

			// Types come from two definition sources, first PanelDefinitions and then
			// PanelDefinitions2, and both feed the same list.
			foreach (PanelDefinition.IPanelDefinition itm in PanelDefinitions)
			{
				oPanelType = new CPanelType();
				oPanelType.ID = itm.BaseObjectID;
				oPanelType.Name = itm.Name;

				EDUIWorkflowInterfaces.IPropertyAlias oPropertyAlias;
				// The device-version alias is resolved per panel type; a missing alias leaves the
				// revision unset.
				oPropertyAlias = PropertyAliases[EDUIWorkflowInterfaces.PROPERTY_ALIAS.PALIAS_DEVICE_VERSION, oPanelType];

				PanelDefinition.IObjectDefinition ver = oPropertyAlias != null ? ((PanelDefinition.IDeviceDefinition)itm)[oPropertyAlias.PropID] : null;

				// The revision is taken from the default value of the version property's
				// restriction, and only when that property and its restrictions exist.
				if (ver != null && ver.Restrictions != null)
					oPanelType.Revision = ver.Restrictions.Restriction.DefaultValue.ToString();

				m_PanelTypes.Add(oPanelType);
			}

			foreach (PanelDefinition2.CDeviceDefinition oPDI in PanelDefinitions2)
			{
				oPanelType = new CPanelType();
				oPanelType.ID = oPDI.BaseObjectID;
				oPanelType.Name = oPDI.Name;

				EDUIWorkflowInterfaces.IPropertyAlias oPropertyAlias;
				oPropertyAlias = PropertyAliases[EDUIWorkflowInterfaces.PROPERTY_ALIAS.PALIAS_DEVICE_VERSION, oPanelType];

				PanelDefinition2.CObjectDefinition ver = oPropertyAlias != null ? oPDI[oPropertyAlias.PropID] : null;

				// For the second source the revision is set only when both the alias and the
				// version property are found.
				if ((oPropertyAlias != null) && (ver != null)) 
					oPanelType.Revision = ver.Restriction.DefaultValue.ToString();

				m_PanelTypes.Add(oPanelType);
			}
        }

		#endregion

		#region Lookups

        public EDUIWorkflowInterfaces.ILookupStrings PanelStatuses
        {
            get
            {
				if (m_PanelStatuses == null)
				{
					LoadPanelStatuses();
				}
				return m_PanelStatuses;
            }
        }

		private void LoadPanelStatuses()
		{
			EDUIWorkflowInterfaces.ILookupString oLookupString = null;
			m_PanelStatuses = null;
			m_PanelStatuses = new CLookupStrings();
			// Builds exactly two statuses, with IDs 0 and 1, whose names come from resource keys
			// "5000" and "5001".
			for (int index = 0; index <= 1; index++)
			{
				oLookupString = new CLookupString();
				oLookupString.ID = index;
				oLookupString.Name = EDUIRes.ResourceStrings.LoadString((5000 + index).ToString());

                m_PanelStatuses.Add(oLookupString);
			}
		}

        public EDUIWorkflowInterfaces.ILookupStrings JobToDoTypes
        {
            get
            {
				if (m_JobToDoTypes == null)
				{
					LoadJobToDoTypes();
				}
				return m_JobToDoTypes;
            }
        } 

		private void LoadJobToDoTypes()
		{
			EDUIWorkflowInterfaces.ILookupString oLookupString = null;
			m_JobToDoTypes = null;
			m_JobToDoTypes = new CLookupStrings();
			// Builds ten to-do types with IDs 1 to 10, named from database strings "JOBTODO_1"
			// through "JOBTODO_10".
			for (int index = 1; index <= 10; index++)
			{
				oLookupString = new CLookupString();
				oLookupString.ID = index;
				oLookupString.Name = LoadEDUIDBString("JOBTODO_" + index);

				m_JobToDoTypes.Add(oLookupString);
			}
		}

		#endregion

		#region Account Folders handling

		public bool RefreshFolders()
		{
			// Only clears the cached folder list and reports true.
			m_Folders = null;
			return true;
		}

		#endregion

		#region Sub devices

		public int AddSubModule(PanelDefinition.IDeviceInstance oDevice, int ModPanelID)
		{
			string[] values = null;
			// Holds eight positional values for the server call; slot 7 is left null and slot 3 is
			// an empty string.
			values = new string[8];
			string sIndex = null;
			int iId = 0;
			try
			{
				values[0] = ModPanelID.ToString();
				values[1] = ((IObjectInfo)oDevice).BaseObjectID.ToString();
				values[2] = ((IObjectInfo)oDevice).FullObjectID;
				values[3] = "";
				values[4] = ((IObjectInfo)oDevice).CultureCode;

				// The index is derived from the full object ID, and an empty result is stored as
				// "0".
				sIndex = CommonTools.StringHelper.ReturnModPropertyIndex(((IObjectInfo)oDevice).FullObjectID);
				if (sIndex.Length == 0)
				{
					sIndex = "0";
				}
				values[5] = sIndex;
				values[6] = "false";

				iId = this.ServerE3TransServer.SetSubModule(this.DBConnect, values);
				// The server ID is returned when positive, -1 means the server refused the row,
				// and 0 comes from the exception path.
				if (iId > 0)
				{
					return iId;
				}
				return -1;
			}
			catch (Exception ex)
			{
				m_ErrorClassObject.AddErrorToEventLog("NO RESOURCE", ex.TargetSite.Name, ex, EDUIWorkflowInterfaces.ErrorStatus.NOTE, EDUIWorkflowInterfaces.ErrorSkip.NONE, EDUIWorkflowInterfaces.DisplayButtons.OK, EDUIWorkflowInterfaces.MessageBoxType.INFORMATION, EDUIWorkflowInterfaces.DefaultButton.BUTTON2, EDUIWorkflowInterfaces.MessageAlignment.MBCENTER);
			}
			return 0;
		}

		#endregion

        #endregion
	}
}
