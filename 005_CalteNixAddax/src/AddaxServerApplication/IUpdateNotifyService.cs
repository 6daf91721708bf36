using System;
using System.ServiceModel;

namespace CalteNix.AddaxServerApplication
{
    /// <summary>
    /// Change notices between the clients and the notify server. A client subscribes with the port
    /// and group it listens on and reports its own saves through UpdatePerformed; the server hands
    /// each notice on through the same contract to the other subscribed clients.
    /// </summary>
    [ServiceContract]
    public interface IUpdateNotifyService
    {
        [OperationContract]
        bool SubscribeForUpdates(Uri clientAddress, string port, int group);

        [OperationContract]
        void UnsubscribeForUpdates(Uri clientAddress, string port, int group);

        [OperationContract]
        void UpdatePerformed(EntityTypes entityChanged, int group, string port, ulong idOfEntity, bool newOneCreated, bool deleted, bool wholeList);
    }
}
