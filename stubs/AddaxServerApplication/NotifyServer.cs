// Stand-in for the notification server (AddaxServerApplication), which is another program and not
// part of this code. It keeps the subscriptions the clients send and forwards each notification to
// the other subscribed clients of the same group, so the clients' code can run against it.
// Usage: AddaxServerApplication.exe [port]   (listens on this machine only; default port 10567)
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace CalteNix.AddaxServerApplication
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class NotifyServer : IUpdateNotifyService
    {
        private readonly List<Subscriber> subscribers = new List<Subscriber>();

        private class Subscriber
        {
            public string Host;
            public string Port;
            public int Group;

            public Uri Address
            {
                get { return new Uri("http://" + (Host.Contains(":") ? "[" + Host + "]" : Host) + ":" + Port + "/UpdateNotifyService"); }
            }
        }

        public static ServiceHost Start(int port)
        {
            var host = new ServiceHost(new NotifyServer(), new Uri("http://localhost:" + port + "/UpdateNotifyService"));
            // Exact host name matching keeps the listener on the loopback address only.
            host.AddServiceEndpoint(typeof(IUpdateNotifyService), new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, "");
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            var host = Start(args.Length > 0 ? int.Parse(args[0]) : 10567);
            Console.WriteLine("Listening on " + host.BaseAddresses[0] + "; press Enter to stop.");
            Console.ReadLine();
            host.Close();
        }

        public bool SubscribeForUpdates(Uri clientAddress, string port, int group)
        {
            var subscriber = new Subscriber { Host = CallerHost(clientAddress), Port = port, Group = group };
            lock (subscribers)
            {
                subscribers.RemoveAll(s => Same(s, subscriber));
                subscribers.Add(subscriber);
            }
            return true;
        }

        public void UnsubscribeForUpdates(Uri clientAddress, string port, int group)
        {
            var subscriber = new Subscriber { Host = CallerHost(clientAddress), Port = port, Group = group };
            lock (subscribers)
                subscribers.RemoveAll(s => Same(s, subscriber));
        }

        public void UpdatePerformed(EntityTypes entityChanged, int group, string port, ulong idOfEntity, bool newOneCreated, bool deleted, bool wholeList)
        {
            var sender = new Subscriber { Host = CallerHost(null), Port = port, Group = group };
            List<Subscriber> receivers;
            lock (subscribers)
                receivers = subscribers.Where(s => s.Group == group && !Same(s, sender)).ToList();
            foreach (var receiver in receivers)
            {
                var factory = new ChannelFactory<IUpdateNotifyService>(new BasicHttpBinding(), new EndpointAddress(receiver.Address));
                var client = factory.CreateChannel();
                try
                {
                    client.UpdatePerformed(entityChanged, group, port, idOfEntity, newOneCreated, deleted, wholeList);
                    ((ICommunicationObject)client).Close();
                }
                catch (Exception ex)
                {
                    // A client that can't be reached is dropped; it subscribes again when it starts.
                    ((ICommunicationObject)client).Abort();
                    Console.Error.WriteLine("Notification to " + receiver.Address + " failed: " + ex.Message);
                    lock (subscribers)
                        subscribers.Remove(receiver);
                }
            }
        }

        /// <summary>
        /// Clients announce themselves as "http://localhost/", so the caller's own address is taken
        /// from the incoming message where there is one.
        /// </summary>
        private static string CallerHost(Uri clientAddress)
        {
            var context = OperationContext.Current;
            object property;
            if (context != null && context.IncomingMessageProperties.TryGetValue(RemoteEndpointMessageProperty.Name, out property))
                return ((RemoteEndpointMessageProperty)property).Address;
            return clientAddress != null ? clientAddress.Host : "localhost";
        }

        private static bool Same(Subscriber a, Subscriber b)
        {
            return a.Group == b.Group && a.Port == b.Port && string.Equals(a.Host, b.Host, StringComparison.OrdinalIgnoreCase);
        }
    }
}
