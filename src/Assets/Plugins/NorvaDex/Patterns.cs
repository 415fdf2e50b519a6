/*
 * Delivers named notifications to registered mediators through one shared Facade instance. Each
 * mediator lists the names it cares about. SendNotification wraps the name and body in a
 * Notification and hands it to each registered mediator whose list contains that name.
 */
using System.Collections.Generic;
using System.Linq;
using NorvaDex.Interfaces;

namespace NorvaDex.Interfaces
{
    public interface INotification
    {
        string Name { get; }
        object Body { get; }
    }
}

namespace NorvaDex.Patterns
{
    public interface IFacade
    {
        void SendNotification(string notificationName, object body = null);
    }

    public class Notification : INotification
    {
        public Notification(string name, object body = null)
        {
            Name = name;
            Body = body;
        }

        public string Name { get; private set; }
        public object Body { get; private set; }
    }

    public class Mediator
    {
        public const string NAME = "Mediator";

        public Mediator(string mediatorName)
        {
            MediatorName = mediatorName;
        }

        public string MediatorName { get; private set; }

        public virtual void OnRegister() { }

        /// <summary>
        /// The default list is empty, so a mediator that does not override it receives nothing.
        /// </summary>
        public virtual IList<string> ListNotificationInterests()
        {
            return new List<string>();
        }

        public virtual void HandleNotification(INotification notification) { }
    }

    // 注册的Mediator按名称保存, 通知发给关注该通知的每个Mediator
    public class Facade : IFacade
    {
        private static readonly Facade instance = new Facade();
        private readonly List<Mediator> mediators = new List<Mediator>();

        public static Facade Instance
        {
            get { return instance; }
        }

        public void RegisterMediator(Mediator mediator)
        {
            // Registering first removes any mediator with the same name, so names stay unique.
            // OnRegister runs once the new mediator is already in the list.
            RemoveMediator(mediator.MediatorName);
            mediators.Add(mediator);
            mediator.OnRegister();
        }

        public void RemoveMediator(string mediatorName)
        {
            mediators.RemoveAll(m => m.MediatorName == mediatorName);
        }

        public void SendNotification(string notificationName, object body = null)
        {
            INotification notification = new Notification(notificationName, body);
            // Walks a copy of the list and checks membership again, so a handler may register or
            // remove mediators: removed ones are skipped, and newly added ones miss this
            // notification.
            foreach (Mediator mediator in mediators.ToList())
            {
                if (mediators.Contains(mediator) && mediator.ListNotificationInterests().Contains(notificationName))
                {
                    mediator.HandleNotification(notification);
                }
            }
        }
    }
}
