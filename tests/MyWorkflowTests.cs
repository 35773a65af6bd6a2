/*
 * Checks MyWorkflow's review flow against the runtime and DocumentService that Program builds. The
 * constructor starts one instance per test with a fixed form and counts the runtime's completion
 * and termination events. Each test then raises decisions and compares the recorded recipients,
 * the document's fields and status, and the two counts. The tests expect approvals to move the
 * document from the first pair of reviewers to the second and end in completion. They expect a
 * rejection at either stage to send the document back to the initiator and end in termination.
 */
namespace MIBERA.Tests
{
    using System;
    using System.Workflow.Activities;
    using System.Workflow.Runtime;
    using MIBERA.Example;
    using MIBERA.Workflow.DocumentBase;
    using Xunit;

    /// <summary>
    /// Each test submits the form to MyWorkflow in the stand-in runtime, joined with a DocumentService
    /// as the example joins them.
    /// </summary>
    public class MyWorkflowTests
    {
        private readonly DocumentService documentService = new DocumentService();

        private readonly Document document = new Document();

        private readonly Guid instanceId;

        /// <summary>
        /// These count the runtime's WorkflowCompleted and WorkflowTerminated events; exactly one
        /// of them should reach 1 once the workflow ends.
        /// </summary>
        private int completed;

        private int terminated;

        /// <summary>
        /// xUnit builds a new instance of this class for each test, so every test starts with its
        /// own runtime, recipients and counters, with the first stage already waiting.
        /// </summary>
        public MyWorkflowTests()
        {
            WorkflowRuntime runtime = Program.CreateRuntime(this.documentService);
            runtime.WorkflowCompleted += delegate { this.completed++; };
            runtime.WorkflowTerminated += delegate { this.terminated++; };
            this.instanceId = Program.StartWorkflow(runtime, "JDOE", this.document, "on", "Acme Ltd", "C-042");
        }

        [Fact]
        public void SubmitImportsTheFormAndSendsItToTheFirstReviewers()
        {
            Assert.Equal("on", this.document.Fields["chkDelete"]);
            Assert.Equal("Acme Ltd", this.document.Fields["wfAutoCompleteControl13108Text"]);
            Assert.Equal("C-042", this.document.Fields["wfAutoCompleteControl13108Value"]);
            // SentTo keeps the order in which activities sent the document, so both the reviewers
            // and their order are checked.
            Assert.Equal(new[] { "RALPHA", "RBETA" }, this.documentService.SentTo(this.instanceId));
            // Neither end has been reached, because the workflow is still waiting for the first
            // decision.
            Assert.Equal(0, this.completed + this.terminated);
        }

        [Fact]
        public void TwoApprovalsSendItToTheSecondReviewersAndComplete()
        {
            this.documentService.ApproveDocument(this.instanceId, this.document);
            this.documentService.ApproveDocument(this.instanceId, this.document);
            Assert.Equal(new[] { "RALPHA", "RBETA", "RGAMMA", "RDELTA" }, this.documentService.SentTo(this.instanceId));
            // The status is the ActionTitle of the last decision taken, here the second approval.
            Assert.Equal("Approve", this.document.Status);
            Assert.Equal(1, this.completed);
            Assert.Equal(0, this.terminated);
        }

        [Fact]
        public void RejectAtOnceSendsItBackToTheInitiatorAndTerminates()
        {
            this.documentService.RejectDocument(this.instanceId, this.document);
            // One rejection at the first stage sends the document back to the initiator, with no
            // second stage.
            Assert.Equal(new[] { "RALPHA", "RBETA", "JDOE" }, this.documentService.SentTo(this.instanceId));
            Assert.Equal("Reject", this.document.Status);
            Assert.Equal(1, this.terminated);
            Assert.Equal(0, this.completed);
        }

        [Fact]
        public void RejectAfterTheFirstApprovalSendsItBackOnceAndTerminates()
        {
            this.documentService.ApproveDocument(this.instanceId, this.document);
            this.documentService.RejectDocument(this.instanceId, this.document);
            // The first approval reaches the second stage, whose first reviewer is recorded before
            // the rejection sends the document back to the initiator.
            Assert.Equal(new[] { "RALPHA", "RBETA", "RGAMMA", "JDOE" }, this.documentService.SentTo(this.instanceId));
            Assert.Equal(1, this.terminated);
            Assert.Equal(0, this.completed);
        }

        [Fact]
        public void DecisionsThatNoActivityAwaitsAreRefused()
        {
            this.documentService.ApproveDocument(this.instanceId, this.document);
            this.documentService.ApproveDocument(this.instanceId, this.document);

            // Both reject branches were cancelled when their stage's approval came.
            Assert.Throws<EventDeliveryFailedException>(() => this.documentService.RejectDocument(this.instanceId, this.document));
            // An id that no running instance has fails in the same way, because the instance
            // lookup finds nothing.
            Assert.Throws<EventDeliveryFailedException>(() => this.documentService.ApproveDocument(Guid.NewGuid(), this.document));
        }
    }
}
