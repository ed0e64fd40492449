// Stand-in for M3, the host program that mxcmdline sends its commands to; M3 itself is not
// rebuilt here. It serves NorriNex's ZalrorelRemoteObject on the IPC port that Communicator
// connects to, prints each entry it receives on a line of its own and answers with that entry.
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using NorriNex;

namespace M3
{
    class Program
    {
        static void Main()
        {
            ChannelServices.RegisterChannel(new IpcServerChannel("localhost:9090"), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(ZalrorelRemoteObject), "ZalrorelRemoteObject.rem", WellKnownObjectMode.Singleton);
            ZalrorelRemoteObject.ProcessNow = entry =>
            {
                Console.WriteLine(entry);
                return entry;
            };
            Console.WriteLine("M3 stand-in listening on ipc://localhost:9090/ZalrorelRemoteObject.rem");
            // Runs until stopped.
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
