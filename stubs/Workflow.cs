// Stand-in for Windows Workflow Foundation 3, which can't be had here: only the members that this
// project calls, under WF3's names. It runs a workflow synchronously on the caller's thread, until the
// instance waits again or ends; no persistence, threads, tracking, validation, designers or markup.
namespace System.Workflow.ComponentModel
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using System.Workflow.Runtime;

    public sealed class DependencyProperty
    {
        private static readonly List<DependencyProperty> registered = new List<DependencyProperty>();

        private string name;

        private Type ownerType;

        // An unset property reads as its type's default value.
        internal object DefaultValue { get; private set; }

        public static DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            object defaultValue = propertyType.IsValueType ? Activator.CreateInstance(propertyType) : null;
            DependencyProperty property = new DependencyProperty { name = name, ownerType = ownerType, DefaultValue = defaultValue };
            registered.Add(property);
            return property;
        }

        public static DependencyProperty FromName(string name, Type ownerType)
        {
            RuntimeHelpers.RunClassConstructor(ownerType.TypeHandle);
            return registered.Find(p => p.name == name && p.ownerType.IsAssignableFrom(ownerType));
        }
    }

    public abstract class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> values = new Dictionary<DependencyProperty, object>();

        public object GetValue(DependencyProperty dependencyProperty)
        {
            object value;
            return this.values.TryGetValue(dependencyProperty, out value) ? value : dependencyProperty.DefaultValue;
        }

        public void SetValue(DependencyProperty dependencyProperty, object value)
        {
            this.values[dependencyProperty] = value;
        }
    }

    public enum ActivityExecutionStatus
    {
        Executing,
        Closed
    }

    public class Activity : DependencyObject
    {
        public string Name { get; set; }

        public CompositeActivity Parent { get; internal set; }

        protected internal virtual ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            return ActivityExecutionStatus.Closed;
        }

        /// <summary>
        /// Starts this activity; it closes at once unless Execute leaves it executing.
        /// </summary>
        internal virtual void Run(WorkflowInstance instance)
        {
            if (this.Execute(new ActivityExecutionContext(instance)) == ActivityExecutionStatus.Closed)
            {
                this.Close(instance);
            }
        }

        /// <summary>
        /// Hands on to the parent; when the root closes, the workflow has completed.
        /// </summary>
        internal void Close(WorkflowInstance instance)
        {
            if (this.Parent == null)
            {
                instance.Runtime.Complete(instance);
            }
            else
            {
                this.Parent.ChildClosed(this, instance);
            }
        }

        internal bool IsInside(Activity ancestor)
        {
            return this == ancestor || (this.Parent != null && this.Parent.IsInside(ancestor));
        }
    }

    public sealed class ActivityCollection : Collection<Activity>
    {
        private readonly CompositeActivity owner;

        internal ActivityCollection(CompositeActivity owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, Activity item)
        {
            item.Parent = this.owner;
            base.InsertItem(index, item);
        }
    }

    /// <summary>
    /// Runs its children in order, as a sequence: a child that waits holds up the rest until it closes.
    /// </summary>
    public class CompositeActivity : Activity
    {
        public CompositeActivity()
        {
            this.Activities = new ActivityCollection(this);
        }

        public ActivityCollection Activities { get; private set; }

        protected bool CanModifyActivities { get; set; }

        internal override void Run(WorkflowInstance instance)
        {
            this.RunFrom(0, instance);
        }

        internal virtual void ChildClosed(Activity child, WorkflowInstance instance)
        {
            this.RunFrom(this.Activities.IndexOf(child) + 1, instance);
        }

        private void RunFrom(int index, WorkflowInstance instance)
        {
            if (index < this.Activities.Count)
            {
                this.Activities[index].Run(instance);
            }
            else
            {
                this.Close(instance);
            }
        }
    }

    public sealed class ActivityExecutionContext
    {
        internal ActivityExecutionContext(WorkflowInstance instance)
        {
            this.Instance = instance;
        }

        internal WorkflowInstance Instance { get; private set; }

        public T GetService<T>()
        {
            return (T)this.GetService(typeof(T));
        }

        public object GetService(Type serviceType)
        {
            return this.Instance.Runtime.GetService(serviceType);
        }
    }

    /// <summary>
    /// Ends the instance at once: nothing after it runs and nothing is awaited any more.
    /// </summary>
    public sealed class TerminateActivity : Activity
    {
        internal override void Run(WorkflowInstance instance)
        {
            instance.Runtime.Terminate(instance);
        }
    }
}

namespace System.Workflow.ComponentModel.Compiler
{
    using System;

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class WorkflowMarkupSourceAttribute : Attribute
    {
        // Links a workflow to its markup for the designer; nothing reads it at run time.
        public WorkflowMarkupSourceAttribute(string fileName, string md5Digest)
        {
        }
    }
}

namespace System.Workflow.ComponentModel.Serialization
{
    // MyWorkflow.cs imports this namespace unused; it exists only through a type.
    internal sealed class NamespacePlaceholder
    {
    }
}

namespace System.Workflow.ComponentModel.Design
{
    // MyWorkflow.cs imports this namespace unused; it exists only through a type.
    internal sealed class NamespacePlaceholder
    {
    }
}

namespace System.Workflow.Activities.Rules
{
    // MyWorkflow.cs imports this namespace unused; it exists only through a type.
    internal sealed class NamespacePlaceholder
    {
    }
}

namespace System.Workflow.Activities
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Workflow.ComponentModel;
    using System.Workflow.Runtime;

    public class SequentialWorkflowActivity : CompositeActivity
    {
    }

    public sealed class EventDrivenActivity : CompositeActivity
    {
        /// <summary>
        /// The branch of a listen whose first activity, its event, closes wins: the others are cancelled.
        /// </summary>
        internal override void ChildClosed(Activity child, WorkflowInstance instance)
        {
            if (this.Parent is ListenActivity && this.Activities.IndexOf(child) == 0)
            {
                instance.Waiting.RemoveAll(a => a.IsInside(this.Parent) && !a.IsInside(this));
            }
            base.ChildClosed(child, instance);
        }
    }

    /// <summary>
    /// Starts every branch; the first branch whose event arrives wins, the others are cancelled at
    /// that moment, and the listen closes when the winning branch closes.
    /// </summary>
    public sealed class ListenActivity : CompositeActivity
    {
        internal override void Run(WorkflowInstance instance)
        {
            foreach (Activity branch in this.Activities)
            {
                branch.Run(instance);
            }
        }

        internal override void ChildClosed(Activity child, WorkflowInstance instance)
        {
            this.Close(instance);
        }
    }

    /// <summary>
    /// Waits for the event that InterfaceType and EventName name; when it arrives, OnInvoked gets its
    /// args and the activity closes.
    /// </summary>
    public class HandleExternalEventActivity : Activity
    {
        public Type InterfaceType { get; set; }

        public string EventName { get; set; }

        protected internal override ActivityExecutionStatus Execute(ActivityExecutionContext executionContext)
        {
            executionContext.Instance.Waiting.Add(this);
            return ActivityExecutionStatus.Executing;
        }

        protected virtual void OnInvoked(EventArgs e)
        {
        }

        internal void Invoke(ExternalDataEventArgs e, WorkflowInstance instance)
        {
            this.OnInvoked(e);
            this.Close(instance);
        }
    }

    [AttributeUsage(AttributeTargets.Interface)]
    public sealed class ExternalDataExchangeAttribute : Attribute
    {
    }

    /// <summary>
    /// This class carries only the instance id. WF3's ExternalDataEventArgs also carries Identity
    /// and WaitForIdle, which this stub neither has nor honours.
    /// </summary>
    [Serializable]
    public class ExternalDataEventArgs : EventArgs
    {
        public ExternalDataEventArgs(Guid instanceId)
        {
            this.InstanceId = instanceId;
        }

        public Guid InstanceId { get; private set; }
    }

    public class EventDeliveryFailedException : SystemException
    {
        public EventDeliveryFailedException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Holds the host's services and delivers every event of their [ExternalDataExchange] interfaces
    /// to the activity of the event's instance that awaits it.
    /// </summary>
    public class ExternalDataExchangeService
    {
        private readonly List<object> services = new List<object>();

        internal WorkflowRuntime Runtime { get; set; }

        public void AddService(object service)
        {
            this.services.Add(service);
            foreach (Type contract in service.GetType().GetInterfaces())
            {
                if (contract.IsDefined(typeof(ExternalDataExchangeAttribute), false))
                {
                    foreach (EventInfo info in contract.GetEvents())
                    {
                        this.Subscribe(service, contract, info);
                    }
                }
            }
        }

        internal object GetService(Type serviceType)
        {
            return this.services.Find(serviceType.IsInstanceOfType);
        }

        private void Subscribe(object service, Type contract, EventInfo info)
        {
            EventHandler<ExternalDataEventArgs> deliver = (sender, e) => this.Deliver(contract, info.Name, e);
            info.AddEventHandler(service, Delegate.CreateDelegate(info.EventHandlerType, deliver.Target, deliver.Method));
        }

        private void Deliver(Type contract, string eventName, ExternalDataEventArgs e)
        {
            WorkflowInstance instance;
            this.Runtime.Instances.TryGetValue(e.InstanceId, out instance);
            HandleExternalEventActivity waiting = instance == null ? null : instance.Waiting.Find(a => a.InterfaceType == contract && a.EventName == eventName);
            if (waiting == null)
            {
                throw new EventDeliveryFailedException(string.Format("Event {0} of {1} for instance {2} cannot be delivered: nothing awaits it.", eventName, contract, e.InstanceId));
            }
            instance.Waiting.Remove(waiting);
            waiting.Invoke(e, instance);
        }
    }
}

namespace System.Workflow.Runtime
{
    using System;
    using System.Collections.Generic;
    using System.Workflow.Activities;
    using System.Workflow.ComponentModel;

    public class WorkflowRuntime
    {
        private readonly List<object> services = new List<object>();

        internal readonly Dictionary<Guid, WorkflowInstance> Instances = new Dictionary<Guid, WorkflowInstance>();

        public event EventHandler<WorkflowCompletedEventArgs> WorkflowCompleted;

        public event EventHandler<WorkflowTerminatedEventArgs> WorkflowTerminated;

        public void AddService(object service)
        {
            ExternalDataExchangeService exchange = service as ExternalDataExchangeService;
            if (exchange != null)
            {
                exchange.Runtime = this;
            }
            this.services.Add(service);
        }

        public WorkflowInstance CreateWorkflow(Type workflowType, Dictionary<string, object> namedArgumentValues, Guid instanceId)
        {
            Activity workflow = (Activity)Activator.CreateInstance(workflowType);
            foreach (KeyValuePair<string, object> argument in namedArgumentValues)
            {
                workflowType.GetProperty(argument.Key).SetValue(workflow, argument.Value, null);
            }
            WorkflowInstance instance = new WorkflowInstance(this, instanceId, workflow);
            this.Instances.Add(instanceId, instance);
            return instance;
        }

        internal object GetService(Type serviceType)
        {
            foreach (object service in this.services)
            {
                ExternalDataExchangeService exchange = service as ExternalDataExchangeService;
                object found = serviceType.IsInstanceOfType(service) ? service : exchange == null ? null : exchange.GetService(serviceType);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal void Complete(WorkflowInstance instance)
        {
            this.Raise(this.WorkflowCompleted, new WorkflowCompletedEventArgs(instance));
        }

        internal void Terminate(WorkflowInstance instance)
        {
            instance.Waiting.Clear();
            this.Raise(this.WorkflowTerminated, new WorkflowTerminatedEventArgs(instance));
        }

        private void Raise<T>(EventHandler<T> handler, T e) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, e);
            }
        }
    }

    public sealed class WorkflowInstance
    {
        private readonly Activity workflow;

        internal WorkflowInstance(WorkflowRuntime runtime, Guid instanceId, Activity workflow)
        {
            this.Runtime = runtime;
            this.InstanceId = instanceId;
            this.workflow = workflow;
            this.Waiting = new List<HandleExternalEventActivity>();
        }

        public Guid InstanceId { get; private set; }

        internal WorkflowRuntime Runtime { get; private set; }

        internal List<HandleExternalEventActivity> Waiting { get; private set; }

        public void Start()
        {
            this.workflow.Run(this);
        }
    }

    public class WorkflowEventArgs : EventArgs
    {
        internal WorkflowEventArgs(WorkflowInstance instance)
        {
            this.WorkflowInstance = instance;
        }

        public WorkflowInstance WorkflowInstance { get; private set; }
    }

    public class WorkflowCompletedEventArgs : WorkflowEventArgs
    {
        internal WorkflowCompletedEventArgs(WorkflowInstance instance) : base(instance)
        {
        }
    }

    public class WorkflowTerminatedEventArgs : WorkflowEventArgs
    {
        internal WorkflowTerminatedEventArgs(WorkflowInstance instance) : base(instance)
        {
        }
    }
}
