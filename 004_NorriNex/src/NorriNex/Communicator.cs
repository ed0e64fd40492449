/*
 * Wraps the client end of a .NET Remoting IPC link: Connect registers the channel and the proxy
 * type, and Send passes one text command to the remote object and returns its reply. Send relies
 * on the object that Connect creates, so Connect must run first.
 */
using System;
using System.Runtime.Remoting;

namespace NorriNex
{
    public class Communicator 
    {
        // Declare the channels.
        private IpcClient _client;

        // Declare the remote objects.
        private ZalrorelRemoteObject _remoteObject;

        
        /// <summary>
        /// The argument is ignored, and the address and object URI are fixed.
        /// </summary>
        public void Connect(string unused)
        {
            _client = new IpcClient("localhost:9090", typeof(ZalrorelRemoteObject), "ZalrorelRemoteObject.rem");
            // The type is registered as a well-known client type, so this gives a proxy to the
            // server object, not a local instance.
            _remoteObject = new ZalrorelRemoteObject();
        }

        public string Send(string logEntry)
        {
            try
            {
                return _remoteObject.Process(logEntry);
            }
            catch (RemotingException e)
            {
                // Failures are turned into reply text instead of exceptions, so callers never see
                // them thrown.
                Console.WriteLine("No M3 Instance Found!" + e.StackTrace);
                return "No M3 Instance Found!";
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return "Failed to Send " + logEntry + "!";
            }
        }
    }
}
