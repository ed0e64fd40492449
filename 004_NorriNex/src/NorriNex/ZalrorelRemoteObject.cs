/*
 * Server-side remote object that hands each received entry to a static callback and returns that
 * callback's reply.
 */
using System;

namespace NorriNex
{
    
    public class ZalrorelRemoteObject : MarshalByRefObject
    {
        public delegate string ProcessFunc(string entry);
        public static ProcessFunc ProcessNow { get; set; }
        public string Process(string entry)
        {
            // With no callback assigned, the reply is null.
            return ProcessNow?.Invoke(entry);
        }
    }
}
