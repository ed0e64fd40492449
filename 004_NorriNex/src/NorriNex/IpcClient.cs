namespace NorriNex
{
    using System;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Ipc;

    public class IpcClient
    {
        /// <summary>
        /// Both the port name and the object URI have to match what the server registered, or calls
        /// fail at Send.
        /// </summary>
        public IpcClient(string portName, Type remoteObjectType, string remoteObjectUri)
        {
            // Register the channel.
            string pattern = "ipc://" + portName + "/" + remoteObjectUri;
            IpcChannel chan = new IpcChannel();
            ChannelServices.RegisterChannel(chan, false);
            // The sink is created only to check the URI early; the returned object URI is
            // discarded.
            chan.CreateMessageSink(pattern, null, out string _);
            // Register as client for remote object.
            RemotingConfiguration.RegisterWellKnownClientType(new WellKnownClientTypeEntry(remoteObjectType, pattern));
        }
    }
}
