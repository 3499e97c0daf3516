// Small working replacement for the EasyTouch plug-in: a tap reaches the receiver's scripts as the message
// On_SimpleTap, with a Gesture that holds the picked object, as the real one sends it.
using UnityEngine;

public class Gesture
{
    public GameObject pickObject;
}

public class EasyTouch
{
    static GameObject receiver;

    public static void SetOtherReceiverObject(GameObject receiver)
    {
        EasyTouch.receiver = receiver;
    }

    // For the host: the player taps pickObject (null for no object).
    public static void SimpleTap(GameObject pickObject)
    {
        if (receiver)
            receiver.SendMessage("On_SimpleTap", new Gesture { pickObject = pickObject });
    }
}
