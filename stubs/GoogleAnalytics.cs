// Stand-in for the analytics service's client. It is no rebuild of that service: a hit is
// written as one line to standard output and sent nowhere.
using System;

namespace SA.Analytics.Google
{
    public static class Manager
    {
        public static Client Client { get; } = new Client();
    }

    public class Client
    {
        public void SendEventHit(string category, string action, string label, int value, bool interaction)
        {
            Console.WriteLine("analytics: " + category + " / " + action + " / " + label + " / " + value);
        }
    }
}
