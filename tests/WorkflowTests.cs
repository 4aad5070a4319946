/*
 * xUnit tests that drive the __UIWorkFlow class against fresh TransServer and E3TransServer
 * instances. The constructor seeds panel definition P1 and module definition M1, then captures
 * Trace output. Each test calls workflow methods and checks the result in one of three ways: by
 * reading rows back through SetupGet or GetDefaultSubMod, by reading the captured trace text, or
 * by using the return values directly. xUnit builds a new instance for every test, so the servers,
 * the workflow and the trace writer are never shared between tests.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using BridaFen.Enterprise.Downloader.Server;
using EDUIWorkflowInterfaces;
using PanelDefinition;
using Xunit;
using __UIWorkFlow;


namespace Tests
{
    // One class, so that no two tests share the trace at once.
    public class WorkflowTests : IDisposable
    {
        TransServer m_Server = new TransServer();
        E3TransServer m_E3Server = new E3TransServer();
        /// <summary>
        /// Built over both servers with database name "db", the same name Rows and the E3 calls
        /// pass when reading back.
        /// </summary>
        __UIWorkFlow.__UIWorkFlow m_Workflow;
        /// <summary>
        /// Collects all Trace output written while m_Listener is registered, so Traced returns
        /// every message since this instance was constructed.
        /// </summary>
        StringWriter m_Trace = new StringWriter();
        TextWriterTraceListener m_Listener;

        public WorkflowTests()
        {
            m_Workflow = new __UIWorkFlow.__UIWorkFlow(m_Server, m_E3Server, "db");
            // The third argument of each object definition is compared with the operator's right
            // IDs in the template test: CODE (7) becomes read-only for an operator holding only
            // right 3, while VER (0) does not.
            CDeviceDefinition oPanel = new CDeviceDefinition("P1", "Panel");
            oPanel.Add(new CObjectDefinition("VER", "3.2", 0));
            oPanel.Add(new CObjectDefinition("CODE", "1234", 7));
            m_Workflow.PanelDefinitions.Add(oPanel);
            CDeviceDefinition oModule = new CDeviceDefinition("M1", "Module");
            oModule.Add(new CObjectDefinition("ZONES", "8", 0));
            oModule.Add(new CObjectDefinition("NAME", "none", 0));
            m_Workflow.DeviceDefinitions.Add(oModule);
            m_Listener = new TextWriterTraceListener(m_Trace);
            // Trace.Listeners is static, so the listener must be added here and removed in
            // Dispose; otherwise later tests would keep writing into this writer.
            Trace.Listeners.Add(m_Listener);
        }

        public void Dispose()
        {
            Trace.Listeners.Remove(m_Listener);
        }

        string Traced()
        {
            // Flushing first moves any buffered listener output into m_Trace before it is read.
            m_Listener.Flush();
            return m_Trace.ToString();
        }

        /// <summary>
        /// Builds a group named "G" plus its ID, with one CUserRight per given ID; Group(4) has no
        /// rights.
        /// </summary>
        static CUserGroup Group(int iID, params int[] aiRights)
        {
            CUserGroup oGroup = new CUserGroup { ID = iID, Name = "G" + iID };
            foreach (int iRight in aiRights)
                oGroup.Rights.Add(new CUserRight { ID = iRight });
            return oGroup;
        }

        /// <summary>
        /// Returns the first table for the given setup type and keys. The tests pass 0 as the
        /// second key when they expect every row for the first key.
        /// </summary>
        DataRowCollection Rows(SetupType eType, params object[] aoKeys)
        {
            return m_Server.SetupGet("db", eType, aoKeys).Tables[0].Rows;
        }

        [Fact]
        public void PanelTemplateIsResetLimitedByRightsAndHandedOutOnce()
        {
            m_Workflow.CultureCode = "de-DE";
            m_Workflow.PanelInstance("P1").Details["VER"] = "old";
            m_Workflow.PanelInstance("P1").Details.ReadOnlyProperties.Add("VER");
            COperator oOperator = new COperator();
            oOperator.UserGroups.Add(Group(1, 3));
            m_Workflow.CurrentOperator = oOperator;

            IPanelInstance oTemplate = m_Workflow.CreatePanelTemplateDetails("P1");

            Assert.Equal("3.2", oTemplate["VER"]);
            Assert.Equal("de-DE", ((IObjectInfo)oTemplate).CultureCode);
            Assert.Equal(new[] { "CODE" }, oTemplate.ReadOnlyProperties);
            // The first template was never released, so a second request for P1 is expected to
            // fail with this exact message.
            Exception ex = Assert.Throws<ApplicationException>(() => m_Workflow.CreatePanelTemplateDetails("P1"));
            Assert.Equal("PanelDetails Panel (P1) have not been released!", ex.Message);

            // With right 7 now held, CODE (7) on P2 is editable. With no operator at all, even
            // CODE (9) on P3 is editable.
            oOperator.UserGroups[0].Rights[0].ID = 7;
            m_Workflow.PanelDefinitions.Add(new CDeviceDefinition("P2", "Other") { new CObjectDefinition("CODE", "1", 7) });
            Assert.Empty(m_Workflow.CreatePanelTemplateDetails("P2").ReadOnlyProperties);
            m_Workflow.CurrentOperator = null;
            m_Workflow.PanelDefinitions.Add(new CDeviceDefinition("P3", "Third") { new CObjectDefinition("CODE", "1", 9) });
            Assert.Empty(m_Workflow.CreatePanelTemplateDetails("P3").ReadOnlyProperties);
        }

        [Fact]
        public void GetDeviceReadsDefaultSubModuleOfPanelZero()
        {
            // Two stored sub-modules for M1: one under panel 5 and one under panel 0. GetDevice
            // must pick panel 0, yielding NAME "Keypad" without the trailing semicolon and ZONES 8
            // from the definition.
            m_E3Server.SetSubModule("db", new[] { "5", "M1", "M1", "NAME=other", "", "0", "false" });
            m_E3Server.SetSubModule("db", new[] { "0", "M1", "M1", "NAME=Keypad;", "", "0", "false" });

            IDeviceInstance oDevice = m_Workflow.GetDevice("M1");

            Assert.Equal("Keypad", oDevice["NAME"]);
            Assert.Equal("8", oDevice["ZONES"]);
            // M9 has no definition, so creating its details is expected to throw.
            Assert.ThrowsAny<Exception>(() => m_Workflow.CreateDeviceDetails("M9"));
        }

        [Fact]
        public void AddSubModuleStoresPanelTypeCultureAndIndex()
        {
            m_Workflow.CultureCode = "fr-FR";
            IDeviceInstance oDevice = m_Workflow.CreateDeviceDetails("M1");
            ((IObjectInfo)oDevice).CultureCode = "fr-FR";
            ((IObjectInfo)oDevice).FullObjectID = "M1[3]";

            // The returned ID must equal the stored row's PKID. The index 3 in FullObjectID
            // "M1[3]" is stored as PropIndex "3", while the second device, with no FullObjectID
            // set, gets "0".
            int iId = m_Workflow.AddSubModule(oDevice, 7);
            m_Workflow.AddSubModule(m_Workflow.CreateDeviceDetails("M1"), 7);

            DataRowCollection aoRows = m_E3Server.GetDefaultSubMod("db", "M1", 7).Tables[0].Rows;
            Assert.Equal(iId, aoRows[0]["PKID"]);
            Assert.Equal(new object[] { "M1[3]", "fr-FR", "3" }, new[] { aoRows[0]["FullObjectID"], aoRows[0]["CultureCode"], aoRows[0]["PropIndex"] });
            Assert.Equal("0", aoRows[1]["PropIndex"]);
        }

        [Fact]
        public void AddOperatorReturnsItsIdStoresCutHashAndGroupLinks()
        {
            // IDs are expected to count up from 1 on the fresh server, so the second operator gets
            // 2, and that ID is also written back into the object.
            Assert.Equal(1, m_Workflow.AddOperator(new COperator { UserName = "first" }));
            COperator oOperator = new COperator { UserName = "anna", Password = "secret" };
            oOperator.UserGroups.Add(Group(4));
            oOperator.UserGroups.Add(Group(5));

            Assert.Equal(2, m_Workflow.AddOperator(oOperator));

            Assert.Equal(2, oOperator.ID);
            // Only the first 26 characters of the password hash are expected in the stored row.
            Assert.Equal(CommonTools.EncryptFile.HashString("secret").Substring(0, 26), Rows(SetupType.st_Operator, 2)[0]["Password"]);
            Assert.Equal(new[] { "4", "5" }, Rows(SetupType.st_OperatorToUserGroup, 2, 0).Cast<DataRow>().Select(oRow => oRow["UserGroupID"].ToString()));
        }

        [Fact]
        public void ChangeOperatorMatchesGroupLinksAndLogs()
        {
            COperator oOperator = new COperator { UserName = "anna" };
            oOperator.UserGroups.Add(Group(11));
            oOperator.UserGroups.Add(Group(12));
            m_Workflow.AddOperator(oOperator);
            // Keeps the PKID of the link to group 12, which survives the change, to show that this
            // link is kept rather than re-created.
            int iLinkOfB = (int)Rows(SetupType.st_OperatorToUserGroup, oOperator.ID, 12)[0]["PKID"];
            oOperator.UserGroups.RemoveAt(0);
            oOperator.UserGroups.Add(Group(13));
            oOperator.PasswordChanged = true;

            Assert.True(m_Workflow.ChangeOperator(oOperator));

            DataRowCollection aoLinks = Rows(SetupType.st_OperatorToUserGroup, oOperator.ID, 0);
            Assert.Equal(new[] { "12", "13" }, aoLinks.Cast<DataRow>().Select(oRow => oRow["UserGroupID"].ToString()));
            Assert.Equal(iLinkOfB, aoLinks[0]["PKID"]);
            // The change is logged as one line naming removed and set groups, plus a separate line
            // for the password change.
            Assert.Contains("Removed groups: 11; set groups: 13", Traced());
            Assert.Contains("User anna has changed password.", Traced());
        }

        [Fact]
        public void DeleteOperatorAndUserGroupAnswerWhetherARowWent()
        {
            int iOperator = m_Workflow.AddOperator(new COperator());
            int iGroup = m_Workflow.AddUserGroup(Group(0));

            // Each delete returns true only when a row was actually removed, so deleting the same
            // operator twice gives true, then false.
            Assert.True(m_Workflow.DeleteOperator(iOperator));
            Assert.False(m_Workflow.DeleteOperator(iOperator));
            Assert.True(m_Workflow.DeleteUserGroup(iGroup));
            Assert.False(m_Workflow.DeleteUserGroup(99));
            Assert.Empty(Rows(SetupType.st_Operator, 0));
        }

        [Fact]
        public void AddAndChangeUserGroupMatchStoredRights()
        {
            CUserGroup oGroup = Group(0, 21, 22);
            int iId = m_Workflow.AddUserGroup(oGroup);
            Assert.Equal(iId, Rows(SetupType.st_UserGroup, iId)[0]["PKID"]);
            oGroup.Rights.RemoveAt(0);
            oGroup.Rights.Add(new CUserRight { ID = 23 });

            // Rights 21, 22 become 22, 23. The stored links and the trace line must show that
            // difference, and a group with unknown ID 99 reports false.
            Assert.True(m_Workflow.ChangeUserGroup(oGroup));

            Assert.Equal(new[] { "22", "23" }, Rows(SetupType.st_UserGroupToUserRight, iId, 0).Cast<DataRow>().Select(oRow => oRow["UserRightID"].ToString()));
            Assert.Contains("Set rights: 23; removed rights: 21", Traced());
            Assert.False(m_Workflow.ChangeUserGroup(Group(99)));
        }

        [Fact]
        public void ErrorsAreWrittenThroughTheErrorObject()
        {
            // Each of the five null calls must fail softly, returning 0 or false, and write
            // exactly one trace line containing "NO RESOURCE in ".
            Assert.Equal(0, m_Workflow.AddOperator(null));
            Assert.False(m_Workflow.ChangeOperator(null));
            Assert.Equal(0, m_Workflow.AddUserGroup(null));
            Assert.False(m_Workflow.ChangeUserGroup(null));
            Assert.Equal(0, m_Workflow.AddSubModule(null, 1));
            Assert.Equal(5, Traced().Split('\n').Count(sLine => sLine.Contains("NO RESOURCE in ")));
        }

        [Fact]
        public void LoginIsRecordedAndClosedByLogout()
        {
            int iId = m_Workflow.SetLoginTime(DateTime.Now, "anna", "PC1", "");

            Assert.True(iId > 0);
            // Logout succeeds only for the ID returned by the login; iId + 1 matches no record.
            Assert.True(m_Workflow.SetLogoutTime(iId, DateTime.Now));
            Assert.False(m_Workflow.SetLogoutTime(iId + 1, DateTime.Now));
        }

        [Fact]
        public void PanelTypesComeFromBothSourcesWithRevision()
        {
            // Revisions come from the DEVICE_VERSION alias: P1 maps to VER (3.2 from the
            // definition) and Q1 to REV (5). Q2 has no alias, so its revision is empty. Types from
            // PanelDefinitions are listed before those from PanelDefinitions2.
            m_Workflow.PropertyAliases.Add(new CPropertyAlias { Alias = PROPERTY_ALIAS.PALIAS_DEVICE_VERSION, PanelTypeID = "P1", PropID = "VER" });
            m_Workflow.PropertyAliases.Add(new CPropertyAlias { Alias = PROPERTY_ALIAS.PALIAS_DEVICE_VERSION, PanelTypeID = "Q1", PropID = "REV" });
            m_Workflow.PanelDefinitions2.Add(new PanelDefinition2.CDeviceDefinition("Q1", "Second") { new PanelDefinition2.CObjectDefinition("REV", 5) });
            m_Workflow.PanelDefinitions2.Add(new PanelDefinition2.CDeviceDefinition("Q2", "No alias"));

            Assert.Equal(new[] { "P1 3.2", "Q1 5", "Q2 " }, m_Workflow.PanelTypes.Select(oType => oType.ID + " " + oType.Revision));
        }

        [Fact]
        public void LookupsComeFromResourcesAndAreCached()
        {
            Assert.Equal(new[] { "0 Inactive", "1 Active" }, m_Workflow.PanelStatuses.Select(oStatus => oStatus.ID + " " + oStatus.Name));
            // Assert.Same requires repeated reads to return the same cached list instance, not a
            // rebuilt copy.
            Assert.Same(m_Workflow.PanelStatuses, m_Workflow.PanelStatuses);
            Assert.Equal(Enumerable.Range(1, 10), m_Workflow.JobToDoTypes.Select(oType => oType.ID));
            Assert.Equal("Upload", m_Workflow.JobToDoTypes[0].Name);
            Assert.Equal("Update firmware", m_Workflow.JobToDoTypes[9].Name);
            Assert.Same(m_Workflow.JobToDoTypes, m_Workflow.JobToDoTypes);
            Assert.True(m_Workflow.RefreshFolders());
        }

        [Fact]
        public void SearchCriteriaStartFromDefaultsOrCopy()
        {
            // The defaults are SearchIDs "1", empty LookFor and Filter, and MaxRecords 500. The
            // copy constructor keeps every field, including a null Filter, and a null source falls
            // back to the defaults.
            CSearchCriteria oDefaults = new CSearchCriteria();
            Assert.Equal(new object[] { "1", "", 500, "" }, new object[] { oDefaults.SearchIDs, oDefaults.LookFor, oDefaults.MaxRecords, oDefaults.Filter });
            CSearchCriteria oCopy = new CSearchCriteria(new CSearchCriteria { SearchIDs = "4", LookFor = "x", MaxRecords = 9, Filter = null });
            Assert.Equal(new object[] { "4", "x", 9, null }, new object[] { oCopy.SearchIDs, oCopy.LookFor, oCopy.MaxRecords, oCopy.Filter });
            Assert.Equal(500, new CSearchCriteria(null).MaxRecords);
        }
    }
}
