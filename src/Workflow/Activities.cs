namespace MIBERA.Workflow.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;
    using MIBERA.Workflow.DocumentBase;

    /// <summary>
    /// A Static parameter carries its own Value; a Dynamic one's value is the workflow property of its name.
    /// </summary>
    public enum ParameterType
    {
        Static,
        Dynamic
    }

    public class Parameter
    {
        public string Name { get; set; }

        public ParameterType Type { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The workflow's first step, importing the submitted page: each parameter's value is stored in
    /// the workflow's Document fields under the parameter's name. FilePath and ActionButton name the
    /// page and the button that start the workflow; nothing reads them at run time.
    /// </summary>
    public class ImportPageActivity : Activity
    {
        public string FilePath { get; set; }

        public string ActionButton { get; set; }

        public List<Parameter> DynamicProperties { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            IDocument document = (IDocument)WorkflowRoot.GetValue(this, "Document");
            foreach (Parameter parameter in this.DynamicProperties)
            {
                document.Fields[parameter.Name] = parameter.Type == ParameterType.Dynamic ? WorkflowRoot.GetValue(this, parameter.Name) : parameter.Value;
            }
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>
    /// Sends the document to the employee that the host knows by UserName; EmployeeName and
    /// UserEmail are the designer's record of the employee.
    /// </summary>
    public class EmployeeActivity : Activity
    {
        public string EmployeeName { get; set; }

        public string UserName { get; set; }

        public string UserEmail { get; set; }

        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            WorkflowRoot.SendDocument(this, executionContext, this.UserName);
            return ActivityExecutionStatus.Closed;
        }
    }

    public class InitiatorActivity : Activity
    {
        protected override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            WorkflowRoot.SendDocument(this, executionContext, (string)WorkflowRoot.GetValue(this, "Initiator"));
            return ActivityExecutionStatus.Closed;
        }
    }

    /// <summary>
    /// Awaits the IDocumentService event that EventName names; when it arrives, Document becomes the
    /// event's document, and that document's status becomes ActionTitle.
    /// </summary>
    public abstract class DocumentDecisionActivity : HandleExternalEventActivity
    {
        public string ActionTitle { get; set; }

        public IDocument Document { get; set; }

        protected override void OnInvoked(EventArgs e)
        {
            this.Document = ((DocumentEventArgs)e).Document;
            this.Document.Status = this.ActionTitle;
        }
    }

    public class ApproveDocumentActivity : DocumentDecisionActivity
    {
    }

    public class RejectDocumentActivity : DocumentDecisionActivity
    {
    }

    /// <summary>
    /// The workflow's own properties are declared in each workflow, not in SquentialWF: activities
    /// read them from the root activity by name.
    /// </summary>
    internal static class WorkflowRoot
    {
        internal static object GetValue(Activity activity, string propertyName)
        {
            Activity root = activity;
            while (root.Parent != null)
            {
                root = root.Parent;
            }
            return root.GetValue(DependencyProperty.FromName(propertyName, root.GetType()));
        }

        /// <summary>
        /// Tells the host that the workflow's document now waits on that user.
        /// </summary>
        internal static void SendDocument(Activity activity, ActivityExecutionContext executionContext, string userName)
        {
            executionContext.GetService<IDocumentService>().SendDocument((Guid)GetValue(activity, "WFInstanceID"), userName);
        }
    }
}
