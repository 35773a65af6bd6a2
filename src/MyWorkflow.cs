/*
 * Defines a sequential approval workflow for a submitted form page. The constructor builds a fixed
 * activity tree: it imports the page with three dynamic fields, runs two employee steps, and then
 * waits for an approve or reject event. Approval leads to a third employee step and a second
 * approve-or-reject wait. Approval there ends with a fourth employee step, while rejection at
 * either level runs a reject step, an initiator step and a termination. The instance ID,
 * initiator, document and the page's field values are kept as dependency properties on the
 * workflow.
 */
namespace MIBERA
{
    using System;
    using System.Collections.Generic;
    using System.Workflow.ComponentModel.Compiler;
    using System.Workflow.ComponentModel.Serialization;
    using System.Workflow.ComponentModel;
    using System.Workflow.ComponentModel.Design;
    using System.Workflow.Activities;
    using System.Workflow.Activities.Rules;
    using MIBERA.Workflow.DocumentBase;
    using MIBERA.Workflow.Activities;
    
    
    /// <summary>
    /// Records the workflow markup source that this class corresponds to, together with a
    /// hexadecimal checksum string for it.
    /// </summary>
    [System.Workflow.ComponentModel.Compiler.WorkflowMarkupSourceAttribute("C:\\inetpub\\wwwroot\\Workflow\\Runtime\\CurrentWorkflows\\CInetpubwwwrootWorkflowWebUserFormsDi" +
        "rectReceipt.aspx.btnSubmit.xoml", "676082F62CE4C53D23D1F77042563121")]
    public class MyWorkflow : SquentialWF
    {
        /// <summary>
        /// These activity fields stay null until InitializeComponent assigns them. Most activity
        /// types appear twice because the approve-or-reject stage is nested at two levels of the
        /// tree.
        /// </summary>
        private System.Workflow.ComponentModel.TerminateActivity terminateActivity2;
        private MIBERA.Workflow.Activities.InitiatorActivity initiatorActivity1;
        private MIBERA.Workflow.Activities.RejectDocumentActivity rejectDocumentActivity2;
        private MIBERA.Workflow.Activities.EmployeeActivity employeeActivity4;
        private MIBERA.Workflow.Activities.ApproveDocumentActivity approveDocumentActivity2;
        private System.Workflow.Activities.EventDrivenActivity eventDrivenActivity6;
        private System.Workflow.Activities.EventDrivenActivity eventDrivenActivity5;
        private System.Workflow.ComponentModel.TerminateActivity terminateActivity1;
        private MIBERA.Workflow.Activities.InitiatorActivity initiatorActivity2;
        private MIBERA.Workflow.Activities.RejectDocumentActivity rejectDocumentActivity1;
        private System.Workflow.Activities.ListenActivity listenActivity3;
        private MIBERA.Workflow.Activities.EmployeeActivity employeeActivity3;
        private MIBERA.Workflow.Activities.ApproveDocumentActivity approveDocumentActivity1;
        private System.Workflow.Activities.EventDrivenActivity eventDrivenActivity2;
        private System.Workflow.Activities.EventDrivenActivity eventDrivenActivity1;
        private System.Workflow.Activities.ListenActivity listenActivity1;
        private MIBERA.Workflow.Activities.EmployeeActivity employeeActivity2;
        private MIBERA.Workflow.Activities.EmployeeActivity employeeActivity1;
        private MIBERA.Workflow.Activities.ImportPageActivity importPageActivity1;
        
        /// <summary>
        /// Registered as a workflow dependency property, so the value is held in the activity's
        /// property store through GetValue and SetValue rather than in a backing field.
        /// </summary>
        public static DependencyProperty WFInstanceIDProperty = DependencyProperty.Register("WFInstanceID", typeof(System.Guid), typeof(MIBERA.MyWorkflow));
        
        public System.Guid WFInstanceID
        {
            get
            {
                // The cast requires the stored value to be a Guid.
                return ((System.Guid)(base.GetValue(MIBERA.MyWorkflow.WFInstanceIDProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.WFInstanceIDProperty, value);
            }
        }
        
        public static DependencyProperty InitiatorProperty = DependencyProperty.Register("Initiator", typeof(string), typeof(MIBERA.MyWorkflow));
        
        public string Initiator
        {
            get
            {
                return ((string)(base.GetValue(MIBERA.MyWorkflow.InitiatorProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.InitiatorProperty, value);
            }
        }
        
        /// <summary>
        /// Holds the document as the interface type, so any IDocument implementation can be stored
        /// here.
        /// </summary>
        public static DependencyProperty DocumentProperty = DependencyProperty.Register("Document", typeof(MIBERA.Workflow.DocumentBase.IDocument), typeof(MIBERA.MyWorkflow));
        
        public MIBERA.Workflow.DocumentBase.IDocument Document
        {
            get
            {
                return ((MIBERA.Workflow.DocumentBase.IDocument)(base.GetValue(MIBERA.MyWorkflow.DocumentProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.DocumentProperty, value);
            }
        }
        
        /// <summary>
        /// The registered name matches one of the dynamic parameters passed to the page import step
        /// in InitializeComponent.
        /// </summary>
        public static DependencyProperty wfAutoCompleteControl13108ValueProperty = DependencyProperty.Register("wfAutoCompleteControl13108Value", typeof(string), typeof(MIBERA.MyWorkflow));
        
        public string wfAutoCompleteControl13108Value
        {
            get
            {
                return ((string)(base.GetValue(MIBERA.MyWorkflow.wfAutoCompleteControl13108ValueProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.wfAutoCompleteControl13108ValueProperty, value);
            }
        }
        
        /// <summary>
        /// Also matches a dynamic parameter name given to the page import step.
        /// </summary>
        public static DependencyProperty wfAutoCompleteControl13108TextProperty = DependencyProperty.Register("wfAutoCompleteControl13108Text", typeof(string), typeof(MIBERA.MyWorkflow));
        
        public string wfAutoCompleteControl13108Text
        {
            get
            {
                return ((string)(base.GetValue(MIBERA.MyWorkflow.wfAutoCompleteControl13108TextProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.wfAutoCompleteControl13108TextProperty, value);
            }
        }
        
        /// <summary>
        /// Stored as a string even though the name suggests a checkbox; the matching import
        /// parameter starts with an empty value.
        /// </summary>
        public static DependencyProperty chkDeleteProperty = DependencyProperty.Register("chkDelete", typeof(string), typeof(MIBERA.MyWorkflow));
        
        public string chkDelete
        {
            get
            {
                return ((string)(base.GetValue(MIBERA.MyWorkflow.chkDeleteProperty)));
            }
            set
            {
                base.SetValue(MIBERA.MyWorkflow.chkDeleteProperty, value);
            }
        }
        
        public MyWorkflow()
        {
            // Each instance builds its own activity tree, so no activity objects are shared
            // between workflow instances.
            this.InitializeComponent();
        }

        /// <summary>
        /// Sets CanModifyActivities to true before adding children and false afterwards, because
        /// the activity collections can only be changed while that flag is set. Children are added
        /// to each composite in execution order. Each Listen activity runs only the branch whose
        /// first activity receives its event first, here the approve or reject activity bound to
        /// IDocumentService. Reject branches end in a TerminateActivity, so a rejection stops the
        /// whole workflow instead of returning to the parent sequence.
        /// </summary>
        private void InitializeComponent()
        {
            this.CanModifyActivities = true;
            MIBERA.Workflow.Activities.Parameter parameter1 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter2 = new MIBERA.Workflow.Activities.Parameter();
            MIBERA.Workflow.Activities.Parameter parameter3 = new MIBERA.Workflow.Activities.Parameter();
            System.Collections.Generic.List<MIBERA.Workflow.Activities.Parameter> parameterlist1 = new System.Collections.Generic.List<MIBERA.Workflow.Activities.Parameter>();
            this.terminateActivity2 = new System.Workflow.ComponentModel.TerminateActivity();
            this.initiatorActivity1 = new MIBERA.Workflow.Activities.InitiatorActivity();
            this.rejectDocumentActivity2 = new MIBERA.Workflow.Activities.RejectDocumentActivity();
            this.employeeActivity4 = new MIBERA.Workflow.Activities.EmployeeActivity();
            this.approveDocumentActivity2 = new MIBERA.Workflow.Activities.ApproveDocumentActivity();
            this.eventDrivenActivity6 = new System.Workflow.Activities.EventDrivenActivity();
            this.eventDrivenActivity5 = new System.Workflow.Activities.EventDrivenActivity();
            this.terminateActivity1 = new System.Workflow.ComponentModel.TerminateActivity();
            this.initiatorActivity2 = new MIBERA.Workflow.Activities.InitiatorActivity();
            this.rejectDocumentActivity1 = new MIBERA.Workflow.Activities.RejectDocumentActivity();
            this.listenActivity3 = new System.Workflow.Activities.ListenActivity();
            this.employeeActivity3 = new MIBERA.Workflow.Activities.EmployeeActivity();
            this.approveDocumentActivity1 = new MIBERA.Workflow.Activities.ApproveDocumentActivity();
            this.eventDrivenActivity2 = new System.Workflow.Activities.EventDrivenActivity();
            this.eventDrivenActivity1 = new System.Workflow.Activities.EventDrivenActivity();
            this.listenActivity1 = new System.Workflow.Activities.ListenActivity();
            this.employeeActivity2 = new MIBERA.Workflow.Activities.EmployeeActivity();
            this.employeeActivity1 = new MIBERA.Workflow.Activities.EmployeeActivity();
            this.importPageActivity1 = new MIBERA.Workflow.Activities.ImportPageActivity();
            // 
            // terminateActivity2
            // 
            this.terminateActivity2.Name = "terminateActivity2";
            // 
            // initiatorActivity1
            // 
            this.initiatorActivity1.Name = "initiatorActivity1";
            // 
            // rejectDocumentActivity2
            // 
            this.rejectDocumentActivity2.ActionTitle = "Reject";
            this.rejectDocumentActivity2.Document = null;
            this.rejectDocumentActivity2.EventName = "RaiseRejectDocumentWorkflowEvent";
            this.rejectDocumentActivity2.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.rejectDocumentActivity2.Name = "rejectDocumentActivity2";
            // 
            // employeeActivity4
            // 
            this.employeeActivity4.EmployeeName = "Reviewer Delta";
            this.employeeActivity4.Name = "employeeActivity4";
            this.employeeActivity4.UserEmail = "reviewer.delta@company.example";
            this.employeeActivity4.UserName = "RDELTA";
            // 
            // approveDocumentActivity2
            // 
            this.approveDocumentActivity2.ActionTitle = "Approve";
            this.approveDocumentActivity2.Document = null;
            this.approveDocumentActivity2.EventName = "RaiseApproveDocumentWorkflowEvent";
            this.approveDocumentActivity2.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.approveDocumentActivity2.Name = "approveDocumentActivity2";
            // 
            // eventDrivenActivity6
            // 
            this.eventDrivenActivity6.Activities.Add(this.rejectDocumentActivity2);
            this.eventDrivenActivity6.Activities.Add(this.initiatorActivity1);
            this.eventDrivenActivity6.Activities.Add(this.terminateActivity2);
            this.eventDrivenActivity6.Name = "eventDrivenActivity6";
            // 
            // eventDrivenActivity5
            // 
            this.eventDrivenActivity5.Activities.Add(this.approveDocumentActivity2);
            this.eventDrivenActivity5.Activities.Add(this.employeeActivity4);
            this.eventDrivenActivity5.Name = "eventDrivenActivity5";
            // 
            // terminateActivity1
            // 
            this.terminateActivity1.Name = "terminateActivity1";
            // 
            // initiatorActivity2
            // 
            this.initiatorActivity2.Name = "initiatorActivity2";
            // 
            // rejectDocumentActivity1
            // 
            this.rejectDocumentActivity1.ActionTitle = "Reject";
            this.rejectDocumentActivity1.Document = null;
            this.rejectDocumentActivity1.EventName = "RaiseRejectDocumentWorkflowEvent";
            this.rejectDocumentActivity1.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.rejectDocumentActivity1.Name = "rejectDocumentActivity1";
            // 
            // listenActivity3
            // 
            this.listenActivity3.Activities.Add(this.eventDrivenActivity5);
            this.listenActivity3.Activities.Add(this.eventDrivenActivity6);
            this.listenActivity3.Name = "listenActivity3";
            // 
            // employeeActivity3
            // 
            this.employeeActivity3.EmployeeName = "Reviewer Gamma";
            this.employeeActivity3.Name = "employeeActivity3";
            this.employeeActivity3.UserEmail = "reviewer.gamma@company.example";
            this.employeeActivity3.UserName = "RGAMMA";
            // 
            // approveDocumentActivity1
            // 
            this.approveDocumentActivity1.ActionTitle = "Approve";
            this.approveDocumentActivity1.Document = null;
            this.approveDocumentActivity1.EventName = "RaiseApproveDocumentWorkflowEvent";
            this.approveDocumentActivity1.InterfaceType = typeof(MIBERA.Workflow.DocumentBase.IDocumentService);
            this.approveDocumentActivity1.Name = "approveDocumentActivity1";
            // 
            // eventDrivenActivity2
            // 
            this.eventDrivenActivity2.Activities.Add(this.rejectDocumentActivity1);
            this.eventDrivenActivity2.Activities.Add(this.initiatorActivity2);
            this.eventDrivenActivity2.Activities.Add(this.terminateActivity1);
            this.eventDrivenActivity2.Name = "eventDrivenActivity2";
            // 
            // eventDrivenActivity1
            // 
            this.eventDrivenActivity1.Activities.Add(this.approveDocumentActivity1);
            this.eventDrivenActivity1.Activities.Add(this.employeeActivity3);
            this.eventDrivenActivity1.Activities.Add(this.listenActivity3);
            this.eventDrivenActivity1.Name = "eventDrivenActivity1";
            // 
            // listenActivity1
            // 
            this.listenActivity1.Activities.Add(this.eventDrivenActivity1);
            this.listenActivity1.Activities.Add(this.eventDrivenActivity2);
            this.listenActivity1.Name = "listenActivity1";
            // 
            // employeeActivity2
            // 
            this.employeeActivity2.EmployeeName = "Reviewer Beta";
            this.employeeActivity2.Name = "employeeActivity2";
            this.employeeActivity2.UserEmail = "reviewer.beta@company.example";
            this.employeeActivity2.UserName = "RBETA";
            // 
            // employeeActivity1
            // 
            this.employeeActivity1.EmployeeName = "Reviewer Alpha";
            this.employeeActivity1.Name = "employeeActivity1";
            this.employeeActivity1.UserEmail = "reviewer.alpha@company.example";
            this.employeeActivity1.UserName = "RALPHA";
            // 
            // importPageActivity1
            // 
            this.importPageActivity1.ActionButton = "btnSubmit";
            parameter1.Name = "chkDelete";
            parameter1.Type = MIBERA.Workflow.Activities.ParameterType.Dynamic;
            parameter1.Value = "";
            parameter2.Name = "wfAutoCompleteControl13108Text";
            parameter2.Type = MIBERA.Workflow.Activities.ParameterType.Dynamic;
            parameter2.Value = "";
            parameter3.Name = "wfAutoCompleteControl13108Value";
            parameter3.Type = MIBERA.Workflow.Activities.ParameterType.Dynamic;
            parameter3.Value = "";
            parameterlist1.Add(parameter1);
            parameterlist1.Add(parameter2);
            parameterlist1.Add(parameter3);
            this.importPageActivity1.DynamicProperties = parameterlist1;
            this.importPageActivity1.FilePath = "C:\\inetpub\\wwwroot\\Workflow\\web\\userforms\\DirectReceipt.aspx";
            this.importPageActivity1.Name = "importPageActivity1";
            // 
            // MyWorkflow
            // 
            this.Activities.Add(this.importPageActivity1);
            this.Activities.Add(this.employeeActivity1);
            this.Activities.Add(this.employeeActivity2);
            this.Activities.Add(this.listenActivity1);
            this.Category = MIBERA.Workflow.DocumentBase.Category.None;
            this.Name = "MyWorkflow";
            this.CanModifyActivities = false;
        }
    }
}
