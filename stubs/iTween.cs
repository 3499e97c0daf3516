// Small working replacement for the iTween plug-in, with the members that src/menu.cs calls. There is no
// clock here, so a tween is over at once: the object is left where the tween would leave it.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
    // The table of a tween's arguments, from its name and value pairs.
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Leaves the object at the x, y or z that the table names; the other coordinates stay.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.position;
        if (args.ContainsKey("x")) position.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) position.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) position.z = Convert.ToSingle(args["z"]);
        target.transform.position = position;
    }

    // A punch shakes the scale and ends where it began, so the scale stays as it is.
    public static void PunchScale(GameObject target, Hashtable args)
    {
    }
}
