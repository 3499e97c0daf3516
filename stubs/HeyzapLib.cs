// Stand-in for the Heyzap plug-in: its social check-in service is not rebuilt, so checkin prints its message.
public class HeyzapLib
{
    public static void checkin(string message)
    {
        System.Console.WriteLine("HeyzapLib.checkin(" + message + ")");
    }
}
