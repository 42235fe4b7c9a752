// Stand-in for the authentication server of the second-level security pin: issues a new random pin
// for a user and "sends" it by printing it on standard output; checks a pin; every user needs one.
using System;
using System.Collections.Concurrent;

public static class AuthServer
{
    static readonly ConcurrentDictionary<string, string> Pins = new ConcurrentDictionary<string, string>();

    // answers 0|date|time
    public static string GeneratePin(string strUserId, string strGroupId, string strTransMode)
    {
        string strPin = Pins[strUserId] = new Random().Next(100000, 1000000).ToString();
        Console.WriteLine("Security pin for " + strUserId + ": " + strPin);
        return "0|" + DateTime.Now.ToString("dd/MM/yyyy") + "|" + DateTime.Now.ToString("HH:mm:ss");
    }

    // answers 0| or 1|message
    public static string CheckPin(string strUserId, string strGroupId, string strPin)
    {
        string strIssuedPin;
        Pins.TryGetValue(strUserId, out strIssuedPin);
        return strPin == strIssuedPin ? "0|" : "1|Invalid security pin.";
    }

    public static bool IsPinRequired(string strUserId, string strGroupId)
    {
        return true;
    }
}
