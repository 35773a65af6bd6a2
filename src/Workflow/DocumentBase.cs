namespace MIBERA.Workflow.DocumentBase
{
    using System;
    using System.Collections.Generic;
    using System.Workflow.Activities;

    public enum Category
    {
        None
    }

    public class SquentialWF : SequentialWorkflowActivity
    {
        public Category Category { get; set; }
    }

    /// <summary>
    /// The document that a workflow carries: the submitted form's field values by name, and its
    /// status, the ActionTitle of the last decision taken on it.
    /// </summary>
    public interface IDocument
    {
        IDictionary<string, object> Fields { get; }

        string Status { get; set; }
    }

    [Serializable]
    public class Document : IDocument
    {
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public IDictionary<string, object> Fields
        {
            get
            {
                return this.fields;
            }
        }

        public string Status { get; set; }
    }

    [Serializable]
    public class DocumentEventArgs : ExternalDataEventArgs
    {
        public DocumentEventArgs(Guid instanceId, IDocument document) : base(instanceId)
        {
            this.Document = document;
        }

        public IDocument Document { get; private set; }
    }

    /// <summary>
    /// What passes between a workflow and its host: the reviewers' decisions as events, and the
    /// workflow's call that an instance's document now waits on a user.
    /// </summary>
    [ExternalDataExchange]
    public interface IDocumentService
    {
        event EventHandler<DocumentEventArgs> RaiseApproveDocumentWorkflowEvent;

        event EventHandler<DocumentEventArgs> RaiseRejectDocumentWorkflowEvent;

        void SendDocument(Guid instanceId, string userName);
    }

    /// <summary>
    /// The host's side: a reviewer's Approve and Reject buttons call ApproveDocument and
    /// RejectDocument, and SentTo shows whom each document was sent to.
    /// </summary>
    public class DocumentService : IDocumentService
    {
        private readonly Dictionary<Guid, IList<string>> recipients = new Dictionary<Guid, IList<string>>();

        public event EventHandler<DocumentEventArgs> RaiseApproveDocumentWorkflowEvent;

        public event EventHandler<DocumentEventArgs> RaiseRejectDocumentWorkflowEvent;

        public void ApproveDocument(Guid instanceId, IDocument document)
        {
            this.Raise(this.RaiseApproveDocumentWorkflowEvent, instanceId, document);
        }

        public void RejectDocument(Guid instanceId, IDocument document)
        {
            this.Raise(this.RaiseRejectDocumentWorkflowEvent, instanceId, document);
        }

        public void SendDocument(Guid instanceId, string userName)
        {
            this.SentTo(instanceId).Add(userName);
        }

        /// <summary>
        /// Each user that the instance's document was sent to, in order: it waits on the last.
        /// </summary>
        public IList<string> SentTo(Guid instanceId)
        {
            IList<string> users;
            if (!this.recipients.TryGetValue(instanceId, out users))
            {
                users = new List<string>();
                this.recipients.Add(instanceId, users);
            }
            return users;
        }

        private void Raise(EventHandler<DocumentEventArgs> handler, Guid instanceId, IDocument document)
        {
            if (handler != null)
            {
                // WF3 would serialize a sender along with the args: none is sent.
                handler(null, new DocumentEventArgs(instanceId, document));
            }
        }
    }
}
