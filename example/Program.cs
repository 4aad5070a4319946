/*
 * Builds a workflow over two new server objects and the connection text "example", registers three
 * PNL100 property definitions, a version alias and a bare PNL200 definition, passes a user group
 * holding right 1 and an operator in that group to the workflow, then makes the operator current
 * and prints the PNL100 template's values and read-only properties, followed by the panel types.
 */
using System;
using BridaFen.Enterprise.Downloader.Server;
using EDUIWorkflowInterfaces;
using PanelDefinition;


namespace Example
{
    // Does the calling program's part: servers, definitions, a user group, an operator, then a
    // panel template and the panel types.
    class Program
    {
        static void Main()
        {
            __UIWorkFlow.__UIWorkFlow oWorkflow = new __UIWorkFlow.__UIWorkFlow(new TransServer(), new E3TransServer(), "example");
            oWorkflow.CultureCode = "en-GB";

            CDeviceDefinition oPanel = new CDeviceDefinition("PNL100", "Panel 100");
            oPanel.Add(new CObjectDefinition("VERSION", "2.1", 0));
            // PHONE needs right 2, which the group below does not hold, while CODE's right 1 is
            // held; under LimitPropertyAccess that makes only PHONE read-only for this operator.
            oPanel.Add(new CObjectDefinition("PHONE", "555-0100", 2));
            oPanel.Add(new CObjectDefinition("CODE", "1234", 1));
            // PanelDefinitions is keyed by BaseObjectID, so adding a second "PNL100" definition
            // throws ArgumentException.
            oWorkflow.PanelDefinitions.Add(oPanel);
            oWorkflow.PropertyAliases.Add(new __UIWorkFlow.CPropertyAlias { Alias = PROPERTY_ALIAS.PALIAS_DEVICE_VERSION, PanelTypeID = "PNL100", PropID = "VERSION" });
            oWorkflow.PanelDefinitions2.Add(new PanelDefinition2.CDeviceDefinition("PNL200", "Panel 200"));

            __UIWorkFlow.CUserGroup oGroup = new __UIWorkFlow.CUserGroup { Name = "Installers", Description = "May change codes" };
            oGroup.Rights.Add(new __UIWorkFlow.CUserRight { ID = 1 });
            Console.WriteLine("User group {0} added", oWorkflow.AddUserGroup(oGroup));

            __UIWorkFlow.COperator oOperator = new __UIWorkFlow.COperator { OperatorName = "Anna Berg", UserName = "anna", Password = "secret", Active = true };
            oOperator.UserGroups.Add(oGroup);
            Console.WriteLine("Operator {0} added", oWorkflow.AddOperator(oOperator));
            oWorkflow.CurrentOperator = oOperator;

            IPanelInstance oTemplate = oWorkflow.CreatePanelTemplateDetails("PNL100");
            // CultureCode is declared on IObjectInfo, not IPanelInstance, so the cast is needed;
            // it throws InvalidCastException for an instance that lacks it.
            Console.WriteLine("Template {0}, culture {1}:", oTemplate.FullName, ((IObjectInfo)oTemplate).CultureCode);
            foreach (IObjectDefinition oProperty in oTemplate.Definition)
                Console.WriteLine("  {0} = {1}", oProperty.PropID, oTemplate[oProperty.PropID]);
            Console.WriteLine("Read-only for {0}: {1}", oOperator.UserName, string.Join(", ", oTemplate.ReadOnlyProperties));

            Console.WriteLine("Panel types:");
            foreach (IPanelType oType in oWorkflow.PanelTypes)
                Console.WriteLine("  {0} {1}, revision {2}", oType.ID, oType.Name, oType.Revision ?? "none");
        }
    }
}
