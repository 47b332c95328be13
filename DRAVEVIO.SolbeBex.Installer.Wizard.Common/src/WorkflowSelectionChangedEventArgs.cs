/*
 * Event data carrying one workflow type, set once in the constructor and read-only afterwards.
 */
namespace DRAVEVIO.SolbeBex.Installer.Wizard.Common
{
    using System;

    public class WorkflowSelectionChangedEventArgs : EventArgs
    {
        public WizardWorkflowTypes WorkFlowType { get; private set; }

        public WorkflowSelectionChangedEventArgs(WizardWorkflowTypes workFlowType)
        {
            WorkFlowType = workFlowType;
        }
    }
}
