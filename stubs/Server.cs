// Stand-in for the Downloader server (BridaFen.Enterprise.Downloader.Server), which is outside code.
// It keeps the setup, login and sub-module tables in memory, one DataSet per DBConnect string, and
// takes and answers values in the order that the workflow passes them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BridaFen.Enterprise.Downloader.Server
{
    public enum SetupType { st_Operator, st_OperatorToUserGroup, st_UserGroup, st_UserGroupToUserRight }

    public class SetupOperation
    {
        public SetupOperation(SetupType eType)
        {
            m_Type = eType;
        }
        protected SetupType m_Type;
        public SetupType Type { get { return m_Type; } }
        protected List<object> m_Parameters = new List<object>();
        public object[] Parameters { get { return m_Parameters.ToArray(); } }
        public void AddParameter(object oValue)
        {
            m_Parameters.Add(oValue);
        }
    }

    public class CMemoryDatabase
    {
        protected Dictionary<string, DataSet> m_Databases = new Dictionary<string, DataSet>();

        // Every table starts with an increasing PKID; the columns of each list are added once.
        protected DataTable Table(string sDBConnect, string sTable, params string[] asColumnLists)
        {
            DataSet oDataSet;
            if (!m_Databases.TryGetValue(sDBConnect, out oDataSet))
                m_Databases[sDBConnect] = oDataSet = new DataSet();
            if (!oDataSet.Tables.Contains(sTable))
            {
                DataColumn oPKID = oDataSet.Tables.Add(sTable).Columns.Add("PKID", typeof(int));
                oPKID.AutoIncrement = true;
                oPKID.AutoIncrementSeed = 1;
            }
            DataTable oTable = oDataSet.Tables[sTable];
            foreach (string sColumn in string.Join(",", asColumnLists).Split(','))
                if (sColumn.Length > 0 && !oTable.Columns.Contains(sColumn))
                    oTable.Columns.Add(sColumn, typeof(object));
            return oTable;
        }

        // A PKID among the values is left to the table, which hands out the next one.
        protected int Add(DataTable oTable, string sColumns, object[] aoValues)
        {
            string[] asColumns = sColumns.Split(',');
            DataRow oRow = oTable.NewRow();
            for (int i = 0; i < asColumns.Length; i++)
                if (asColumns[i] != "PKID")
                    oRow[asColumns[i]] = aoValues[i];
            oTable.Rows.Add(oRow);
            return (int)oRow["PKID"];
        }

        // The first value is the PKID of the row to change; a PKID of 0 adds the row.
        protected int Change(DataTable oTable, string sColumns, object[] aoValues)
        {
            if (Convert.ToString(aoValues[0]) == "0")
                return Add(oTable, sColumns, aoValues) > 0 ? 1 : 0;
            string[] asColumns = sColumns.Split(',');
            List<DataRow> aoRows = Find(oTable, "PKID", aoValues, 1);
            foreach (DataRow oRow in aoRows)
                for (int i = 1; i < asColumns.Length; i++)
                    oRow[asColumns[i]] = aoValues[i];
            return aoRows.Count;
        }

        // Keys before iExact must equal the row's value; a later key of 0 matches any row.
        protected List<DataRow> Find(DataTable oTable, string sKeys, object[] aoKeys, int iExact)
        {
            string[] asKeys = sKeys.Split(',');
            return oTable.Rows.Cast<DataRow>().Where(oRow => Enumerable.Range(0, asKeys.Length).All(i =>
                (i >= iExact && Convert.ToString(aoKeys[i]) == "0") || Convert.ToString(oRow[asKeys[i]]) == Convert.ToString(aoKeys[i]))).ToList();
        }

        protected DataSet Result(DataTable oTable, List<DataRow> aoRows)
        {
            DataSet oResult = new DataSet();
            DataTable oCopy = oTable.Clone();
            foreach (DataRow oRow in aoRows)
                oCopy.ImportRow(oRow);
            oResult.Tables.Add(oCopy);
            return oResult;
        }
    }

    public class TransServer : CMemoryDatabase
    {
        // For each SetupType: the added values, the changed values, the get keys and the delete keys.
        static readonly string[][] m_Layouts = {
            new[] { "OperatorName,UserName,Password,Active,ChangePassword,Description", "PKID,OperatorName,UserName,Password,Active,ChangePassword,Description,PasswordChanged,PasswordChangeDate", "PKID", "PKID" },
            new[] { "UserGroupID,OperatorID", "PKID,OperatorID,UserGroupID", "OperatorID,UserGroupID", "PKID,OperatorID,UserGroupID" },
            new[] { "Name,Description", "PKID,Name,Description", "PKID", "PKID" },
            new[] { "UserRightID,UserGroupID", "", "UserGroupID,UserRightID", "PKID,UserGroupID,UserRightID" } };
        const string LOGIN_COLUMNS = "LoginTime,UserName,ComputerName,Description";

        protected DataTable Table(string sDBConnect, SetupType eType)
        {
            return Table(sDBConnect, eType.ToString(), m_Layouts[(int)eType][0], m_Layouts[(int)eType][1]);
        }

        public int SetupAdd(string sDBConnect, SetupType eType, object[] aoValues)
        {
            return Add(Table(sDBConnect, eType), m_Layouts[(int)eType][0], aoValues);
        }

        // Answers 1 when every operation was applied, an empty batch too, else 0.
        public int SetupAdd(string sDBConnect, SetupOperation[] aoOperations)
        {
            return aoOperations.Count(oOperation => SetupAdd(sDBConnect, oOperation.Type, oOperation.Parameters) <= 0) == 0 ? 1 : 0;
        }

        public int SetupChange(string sDBConnect, SetupType eType, object[] aoValues)
        {
            return Change(Table(sDBConnect, eType), m_Layouts[(int)eType][1], aoValues);
        }

        public int SetupChange(string sDBConnect, SetupOperation[] aoOperations)
        {
            return aoOperations.Count(oOperation => SetupChange(sDBConnect, oOperation.Type, oOperation.Parameters) <= 0) == 0 ? 1 : 0;
        }

        public DataSet SetupGet(string sDBConnect, SetupType eType, object[] aoKeys)
        {
            DataTable oTable = Table(sDBConnect, eType);
            return Result(oTable, Find(oTable, m_Layouts[(int)eType][2], aoKeys, 0));
        }

        public int SetupDelete(string sDBConnect, SetupType eType, object[] aoKeys)
        {
            DataTable oTable = Table(sDBConnect, eType);
            List<DataRow> aoRows = Find(oTable, m_Layouts[(int)eType][3], aoKeys, 1);
            aoRows.ForEach(oTable.Rows.Remove);
            return aoRows.Count;
        }

        public int SetLoginTime(string sDBConnect, object[] aoValues)
        {
            return Add(Table(sDBConnect, "Logins", LOGIN_COLUMNS, "LogoutTime"), LOGIN_COLUMNS, aoValues);
        }

        public int SetLogoutTime(string sDBConnect, object[] aoValues)
        {
            return Change(Table(sDBConnect, "Logins", LOGIN_COLUMNS, "LogoutTime"), "PKID,LogoutTime", aoValues);
        }
    }

    public class E3TransServer : CMemoryDatabase
    {
        const string SUBMODULE_COLUMNS = "ModPanelID,BaseObjectID,FullObjectID,Properties,CultureCode,PropIndex,Deleted";

        public int SetSubModule(string sDBConnect, string[] asValues)
        {
            return Add(Table(sDBConnect, "SubModules", SUBMODULE_COLUMNS), SUBMODULE_COLUMNS, asValues);
        }

        // The sub-modules of one type on one panel; panel 0 holds the type's defaults.
        public DataSet GetDefaultSubMod(string sDBConnect, string sModTypeID, int nModPanelID)
        {
            DataTable oTable = Table(sDBConnect, "SubModules", SUBMODULE_COLUMNS);
            return Result(oTable, Find(oTable, "BaseObjectID,ModPanelID", new object[] { sModTypeID, nModPanelID }, 2));
        }
    }
}
