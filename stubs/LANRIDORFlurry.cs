// Stand-in for the analytics service (not the real service): it writes each event to standard output.
using System;

namespace LANRIDOR
{
    public class LANRIDORFlurry
    {
        public static LANRIDORFlurry Instance { get; } = new LANRIDORFlurry();

        public void pSetEventNameKeyVal(string eventName, string key, string value)
        {
            Console.WriteLine("Analytics: " + eventName + " " + key + "=" + value);
        }
    }
}
