namespace DRAVEVIO.TELRINIA.RenviLia.Wizard.Common
{
    using System;

    /// <summary>
    /// Extends eventargs for wizard workflow selection
    /// </summary>
    public class WorkflowSelectionChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the value of the workflow type
        /// </summary>
        public WizardWorkflowTypes WorkFlowType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowSelectionChangedEventArgs"/> class
        /// </summary>
        /// <param name="workFlowType">workflow type</param>
        public WorkflowSelectionChangedEventArgs(WizardWorkflowTypes workFlowType)
        {
            // The workflow type is fixed when the event args are built and cannot be changed
            // afterwards.
            WorkFlowType = workFlowType;
        }
    }
}
