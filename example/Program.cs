/*
 * Drives one document through MyWorkflow from the command line. CreateRuntime joins a single
 * DocumentService to a runtime through an ExternalDataExchangeService. StartWorkflow hands the
 * form values and a fresh Document to a new instance, and Main turns each remaining argument into
 * an approve or reject event for that instance. The same DocumentService raises those events and
 * also records, per instance id, whom the workflow sent the document to. Main prints that list at
 * the end, together with the document's fields. A decision the runtime refuses is reported, and
 * the loop goes on with the next one.
 */
namespace MIBERA.Example
{
    using System;
    using System.Collections.Generic;
    using System.Workflow.Activities;
    using System.Workflow.Runtime;
    using MIBERA.Workflow.DocumentBase;

    /// <summary>
    /// Does the host's part that the DirectReceipt page's Submit button plays in the platform: starts
    /// MyWorkflow for the submitted form, then raises each reviewer's decision in turn.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // The four form values are required and the decisions are optional, for example "JDOE
            // on Text Value approve reject".
            if (args.Length < 4)
            {
                Console.WriteLine("usage: INITIATOR CHKDELETE TEXT VALUE [approve|reject]...");
                return;
            }
            DocumentService documentService = new DocumentService();
            WorkflowRuntime runtime = CreateRuntime(documentService);
            // The handlers are attached before StartWorkflow, so an end reached during Start or
            // during a decision is still reported.
            runtime.WorkflowCompleted += delegate { Console.WriteLine("Workflow completed."); };
            runtime.WorkflowTerminated += delegate { Console.WriteLine("Workflow terminated."); };
            Document document = new Document();
            // The Document passed here is the same object later passed with each decision and read
            // for the final field listing.
            Guid instanceId = StartWorkflow(runtime, args[0], document, args[1], args[2], args[3]);
            // Decisions begin at index 4, after the four form values, and are raised in
            // command-line order.
            for (int i = 4; i < args.Length; i++)
            {
                // A decision that no activity of the instance awaits, such as one given after the
                // workflow has ended, fails with EventDeliveryFailedException; the loop then goes
                // on to the next argument.
                try
                {
                    if (args[i] == "approve")
                    {
                        documentService.ApproveDocument(instanceId, document);
                    }
                    else if (args[i] == "reject")
                    {
                        documentService.RejectDocument(instanceId, document);
                    }
                    else
                    {
                        Console.WriteLine("{0}: not a decision (approve or reject)", args[i]);
                        // An unknown word raises nothing and skips the status line.
                        continue;
                    }
                    Console.WriteLine("{0}: status {1}", args[i], document.Status);
                }
                catch (EventDeliveryFailedException exception)
                {
                    Console.WriteLine("{0}: refused: {1}", args[i], exception.Message);
                }
            }
            foreach (KeyValuePair<string, object> field in document.Fields)
            {
                Console.WriteLine("field {0} = {1}", field.Key, field.Value);
            }
            // SentTo adds an empty list for an instance it has never seen, so this prints an empty
            // list instead of failing.
            Console.WriteLine("sent to: {0}", string.Join(", ", documentService.SentTo(instanceId)));
        }

        /// <summary>
        /// The DocumentService is reachable both as the IDocumentService that activities fetch
        /// through their execution context and as the source of the decision events that the
        /// exchange service subscribes to.
        /// </summary>
        public static WorkflowRuntime CreateRuntime(DocumentService documentService)
        {
            WorkflowRuntime runtime = new WorkflowRuntime();
            ExternalDataExchangeService exchange = new ExternalDataExchangeService();
            runtime.AddService(exchange);
            exchange.AddService(documentService);
            return runtime;
        }

        /// <summary>
        /// Each key is set on the new workflow as the public property of that name, so the keys
        /// must match MyWorkflow's property names exactly.
        /// </summary>
        public static Guid StartWorkflow(WorkflowRuntime runtime, string initiator, IDocument document, string chkDelete, string autoCompleteText, string autoCompleteValue)
        {
            // The id is created here so that the same value is both the WFInstanceID parameter,
            // which keys SendDocument's records, and the id used with CreateWorkflow, which the
            // host later uses for SentTo and for decisions.
            Guid instanceId = Guid.NewGuid();
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("WFInstanceID", instanceId);
            parameters.Add("Initiator", initiator);
            parameters.Add("Document", document);
            parameters.Add("chkDelete", chkDelete);
            parameters.Add("wfAutoCompleteControl13108Text", autoCompleteText);
            parameters.Add("wfAutoCompleteControl13108Value", autoCompleteValue);
            // With the runtime used here, Start returns once the workflow first waits, so the
            // first reviewers have already been recorded when this returns.
            runtime.CreateWorkflow(typeof(MyWorkflow), parameters, instanceId).Start();
            return instanceId;
        }
    }
}
