/*
 * Holds the workflow's state: the two server objects and connection text from the constructor, the
 * culture and current operator, caller-filled definitions and aliases, and cached data sets and
 * lookup lists. PanelInstance builds at most one CPanelDetails per panel type from
 * PanelDefinitions and keeps it. The protected helpers load operator and user group data sets
 * through TransServer.SetupGet with the single key 0, copy sub-module property text into a device,
 * test a data set for rows and read resource strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BridaFen.Enterprise.Downloader.Server;
using CommonTools;
using PanelDefinition;
using PDOManager;

namespace __UIWorkFlow
{
	public partial class __UIWorkFlow
	{
		public __UIWorkFlow(TransServer oServer, E3TransServer oE3Server, string sDBConnect)
		{
			m_ServerTransServer = oServer;
			m_ServerE3TransServer = oE3Server;
			m_DBConnect = sDBConnect;
		}

		protected TransServer m_ServerTransServer;
		public TransServer ServerTransServer { get { return m_ServerTransServer; } }
		protected E3TransServer m_ServerE3TransServer;
		public E3TransServer ServerE3TransServer { get { return m_ServerE3TransServer; } }
		protected string m_DBConnect;
		public string DBConnect { get { return m_DBConnect; } }
		protected string m_CultureCode;
		public string CultureCode { get { return m_CultureCode; } set { m_CultureCode = value; } }
		protected EDUIWorkflowInterfaces.IOperator m_CurrentOperator;
		public EDUIWorkflowInterfaces.IOperator CurrentOperator { get { return m_CurrentOperator; } set { m_CurrentOperator = value; } }

		// The definitions and aliases are filled by the caller.
		protected CDefinitions m_PanelDefinitions = new CDefinitions();
		public CDefinitions PanelDefinitions { get { return m_PanelDefinitions; } }
		protected CDefinitions m_DeviceDefinitions = new CDefinitions();
		public CDefinitions DeviceDefinitions { get { return m_DeviceDefinitions; } }
		protected List<PanelDefinition2.CDeviceDefinition> m_PanelDefinitions2 = new List<PanelDefinition2.CDeviceDefinition>();
		public List<PanelDefinition2.CDeviceDefinition> PanelDefinitions2 { get { return m_PanelDefinitions2; } }
		protected CPropertyAliases m_PropertyAliases = new CPropertyAliases();
		public CPropertyAliases PropertyAliases { get { return m_PropertyAliases; } }

		protected CErrorClass m_ErrorClassObject = new CErrorClass();
		protected EDUIWorkflowInterfaces.IPanelTypes m_PanelTypes;
		protected EDUIWorkflowInterfaces.ILookupStrings m_PanelStatuses;
		protected EDUIWorkflowInterfaces.ILookupStrings m_JobToDoTypes;
		protected DataSet m_Folders;
		protected DataSet m_Operators;
		protected DataSet m_UserGroups;
		protected Dictionary<string, CPanelDetails> m_PanelDetails = new Dictionary<string, CPanelDetails>();

		/// <summary>
		/// One panel details object per panel type, created on first use and kept, so that its
		/// lock lasts.
		/// </summary>
		public CPanelDetails PanelInstance(string sPanelTypeID)
		{
			CPanelDetails oPanelDetails;
			// The first call for an id creates and caches the details; later calls return the same
			// object, so its lock, values and read-only list carry over. An id missing from
			// PanelDefinitions throws KeyNotFoundException before anything is cached.
			if (!m_PanelDetails.TryGetValue(sPanelTypeID, out oPanelDetails))
			{
				oPanelDetails = new CPanelDetails((IPanelInstance)PanelDefinitions[sPanelTypeID].CreateObject());
				m_PanelDetails.Add(sPanelTypeID, oPanelDetails);
			}
			return oPanelDetails;
		}

		/// <summary>
		/// Reads the Properties text ("PROPID=value;PROPID=value") of each row whose PKID lies
		/// between nFromPKID and nToPKID into the device.
		/// </summary>
		protected void ParseRetrievedSubModProperties(DataTable oTable, IDeviceInstance oDevice, int nFromPKID, int nToPKID)
		{
			foreach (DataRow oRow in oTable.Rows)
			{
				// Column 0 must hold the PKID; the range includes both ends, so 5 to 7 reads the
				// rows with PKID 5, 6 and 7.
				int nPKID = Convert.ToInt32(oRow[0]);
				if (nPKID < nFromPKID || nPKID > nToPKID)
					continue;
				// A DBNull Properties value converts to "", adding nothing, and empty entries are
				// dropped, so "A=1;;B=2;" gives two pairs.
				foreach (string sProperty in Convert.ToString(oRow["Properties"]).Split(new char[] {';'}, StringSplitOptions.RemoveEmptyEntries))
				{
					// Splitting at the first '=' keeps later ones in the value: "NOTE=a=b" sets
					// NOTE to "a=b". An entry without '=' gives -1, and Substring throws
					// ArgumentOutOfRangeException; values are stored as strings, and a later row
					// overwrites an earlier row's value.
					int iPos = sProperty.IndexOf('=');
					oDevice[sProperty.Substring(0, iPos)] = sProperty.Substring(iPos + 1);
				}
			}
		}

		protected void LoadOperators()
		{
			m_Operators = ServerTransServer.SetupGet(DBConnect, SetupType.st_Operator, new object[] {0});
		}

		protected void LoadUserGroups()
		{
			m_UserGroups = ServerTransServer.SetupGet(DBConnect, SetupType.st_UserGroup, new object[] {0});
		}

		protected bool IsValidDataSet(DataSet ds)
		{
			// Only the first table is checked: null, no tables, or a first table with no rows all
			// give false.
			return ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0;
		}

		protected string LoadEDUIDBString(string sID)
		{
			return EDUIRes.ResourceStrings.LoadString(sID);
		}
	}
}
