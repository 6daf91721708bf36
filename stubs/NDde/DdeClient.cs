// Stand-in for NDde's DdeClient. DDE (Windows Dynamic Data Exchange) is not available to this
// build, so this client never connects: TryConnect and TryExecute return an error code and
// Disconnect throws a DdeException, as a client without a conversation does.
using System;

namespace NDde.Client
{
    public class DdeClient : IDisposable
    {
        // Error code of a conversation that could not be established (DMLERR_NO_CONV_ESTABLISHED).
        private const int NoConversationEstablished = 0x400a;

        private readonly string service;
        private readonly string topic;

        public DdeClient(string service, string topic)
        {
            this.service = service;
            this.topic = topic;
            Context = new DdeContext();
        }

        public DdeContext Context { get; private set; }

        public bool IsConnected
        {
            get { return false; }
        }

        public int TryConnect()
        {
            return NoConversationEstablished;
        }

        public int TryExecute(string command, int timeout)
        {
            return NoConversationEstablished;
        }

        public void Disconnect()
        {
            throw new DdeException("The client is not connected to " + service + "|" + topic + ".");
        }

        public void Dispose()
        {
        }
    }
}
