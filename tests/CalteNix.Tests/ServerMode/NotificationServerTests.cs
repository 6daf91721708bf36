/*
 * Starts the notification server in-process on a free port for each test and hosts RecordingClient
 * services on their own loopback ports, each one recording the UpdatePerformed calls it receives.
 * Tests subscribe clients to a group through Call and report a save with the sender's port. They
 * then check the clients: the other subscriber of the group must get an equal Notification. The
 * sender, an unsubscribed client and a client of another group must get nothing. TearDown closes
 * every listener and then the server, so no host outlives its test.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using CalteNix.AddaxServerApplication;
using NUnit.Framework;

namespace CalteNix.Tests.ServerMode
{
    /// <summary>
    /// A save reported by one client reaches, through the notification server, the other clients
    /// subscribed in the same group, and no one else. The clients talk to the server the way
    /// ServiceCallHelper does.
    /// </summary>
    [TestFixture]
    public class NotificationServerTests
    {
        /// <summary>
        /// Group number the tests subscribe to; Group + 1 serves as the different group.
        /// </summary>
        private const int Group = 2;

        private ServiceHost server;
        private int serverPort;
        private readonly List<ServiceHost> listeners = new List<ServiceHost>();

        [OneTimeSetUp]
        public void EnoughThreads()
        {
            // Server and clients share one process here, and Mono's thread pool adds threads
            // slowly, so their blocking calls to each other would wait on it for seconds.
            ThreadPool.SetMinThreads(32, 32);
        }

        [SetUp]
        public void StartServer()
        {
            // Each test starts its own server on a newly probed port, and Call builds its endpoint
            // address from serverPort.
            serverPort = FreePort();
            server = NotifyServer.Start(serverPort);
        }

        [TearDown]
        public void StopAll()
        {
            foreach (var host in listeners)
                host.Close();
            listeners.Clear();
            server.Close();
        }

        [Test]
        public void SaveReachesTheOtherClientOfTheGroupButNotTheSender()
        {
            var a = Listen();
            var b = Listen();
            Assert.That(Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), a.Port, Group)), Is.True);
            Assert.That(Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), b.Port, Group)), Is.True);

            // The sender's port is a.Port, which is how the server tells A apart from the other
            // subscriber; the lambda returns true only because Call needs a result type.
            Call(s => { s.UpdatePerformed(EntityTypes.Product, Group, a.Port, 42, true, false, false); return true; });

            // B is polled for up to ten seconds, and null means nothing arrived in that time.
            var received = b.WaitForCall();
            Assert.That(received, Is.Not.Null, "client B got no notification");
            // Notification is a struct, so EqualTo compares it field by field: entity, group,
            // sender port, id 42 and the three flags must all come through unchanged.
            Assert.That(received, Is.EqualTo(new Notification(EntityTypes.Product, Group, a.Port, 42, true, false, false)));
            Assert.That(a.Calls, Is.Empty, "the sender was notified of its own save");
        }

        [Test]
        public void UnsubscribedClientsAndOtherGroupsAreNotNotified()
        {
            var a = Listen();
            var b = Listen();
            var left = Listen();
            var otherGroup = Listen();
            Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), a.Port, Group));
            Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), b.Port, Group));
            Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), left.Port, Group));
            Call(s => s.SubscribeForUpdates(new Uri("http://localhost/"), otherGroup.Port, Group + 1));
            // The left client is subscribed and then unsubscribed, so the test checks that
            // unsubscribing removes an existing entry, not just that unknown clients are ignored.
            Call(s => { s.UnsubscribeForUpdates(new Uri("http://localhost/"), left.Port, Group); return true; });

            Call(s => { s.UpdatePerformed(EntityTypes.Contractor, Group, a.Port, 7, false, true, false); return true; });

            Assert.That(b.WaitForCall(), Is.EqualTo(new Notification(EntityTypes.Contractor, Group, a.Port, 7, false, true, false)));
            // The server forwards before it answers, so nothing more can arrive after the call.
            Assert.That(left.Calls, Is.Empty, "an unsubscribed client was notified");
            Assert.That(otherGroup.Calls, Is.Empty, "a client of another group was notified");
        }

        /// <summary>
        /// Calls the server through a channel built as ServiceCallHelper builds it.
        /// </summary>
        private T Call<T>(Func<IUpdateNotifyService, T> call)
        {
            // A new factory and channel per call, addressed at serverPort with the
            // /UpdateNotifyService path.
            var factory = new ChannelFactory<IUpdateNotifyService>(new BasicHttpBinding(),
                new EndpointAddress("http://localhost:" + serverPort + "/UpdateNotifyService"));
            var service = factory.CreateChannel();
            // On success the channel is closed normally; if the call throws, the channel is
            // aborted, because closing a faulted channel would throw again, and the original
            // exception is rethrown.
            try
            {
                var result = call(service);
                ((ICommunicationObject)service).Close();
                return result;
            }
            catch
            {
                ((ICommunicationObject)service).Abort();
                throw;
            }
        }

        private RecordingClient Listen()
        {
            // The port is kept as a string because it is passed as the port argument of the
            // service calls and compared with Notification.Port.
            var client = new RecordingClient { Port = FreePort().ToString() };
            // Exact host name matching keeps the listener on the loopback address, which is the
            // address the server calls back.
            var host = new ServiceHost(client, new Uri("http://127.0.0.1:" + client.Port + "/UpdateNotifyService"));
            host.AddServiceEndpoint(typeof(IUpdateNotifyService), new BasicHttpBinding { HostNameComparisonMode = HostNameComparisonMode.Exact }, "");
            host.Open();
            // Kept so that TearDown can close the host.
            listeners.Add(host);
            return client;
        }

        private static int FreePort()
        {
            // Port 0 makes the system pick an unused loopback port; the listener is stopped at
            // once so the caller can bind that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        /// <summary>
        /// A value type, so two notifications with the same seven fields compare equal in the
        /// assertions.
        /// </summary>
        private struct Notification
        {
            public EntityTypes Entity;
            public int Group;
            public string Port;
            public ulong Id;
            public bool NewOneCreated;
            public bool Deleted;
            public bool WholeList;

            public Notification(EntityTypes entity, int group, string port, ulong id, bool newOneCreated, bool deleted, bool wholeList)
            {
                Entity = entity;
                Group = group;
                Port = port;
                Id = id;
                NewOneCreated = newOneCreated;
                Deleted = deleted;
                WholeList = wholeList;
            }
        }

        /// <summary>
        /// Stands in for a client's UpdateClientService and only records what the server sends.
        /// </summary>
        [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
        private class RecordingClient : IUpdateNotifyService
        {
            public string Port;
            public readonly List<Notification> Calls = new List<Notification>();

            /// <summary>
            /// Polls every 50 ms under the Calls lock and returns the first recorded notification,
            /// or null after 10 seconds.
            /// </summary>
            public Notification? WaitForCall()
            {
                var watch = Stopwatch.StartNew();
                while (watch.Elapsed < TimeSpan.FromSeconds(10))
                {
                    // Calls is locked because the host runs with ConcurrencyMode.Multiple, so
                    // UpdatePerformed may add from a service thread while this reads.
                    lock (Calls)
                        if (Calls.Count > 0)
                            return Calls[0];
                    Thread.Sleep(50);
                }
                return null;
            }

            public bool SubscribeForUpdates(Uri clientAddress, string port, int group)
            {
                // Only UpdatePerformed is recorded; the subscription methods do nothing and report
                // failure.
                return false;
            }

            public void UnsubscribeForUpdates(Uri clientAddress, string port, int group)
            {
            }

            public void UpdatePerformed(EntityTypes entityChanged, int group, string port, ulong idOfEntity, bool newOneCreated, bool deleted, bool wholeList)
            {
                lock (Calls)
                    Calls.Add(new Notification(entityChanged, group, port, idOfEntity, newOneCreated, deleted, wholeList));
            }
        }
    }
}
