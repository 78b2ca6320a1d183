// Stand-in for iTween: nothing is drawn here, so MoveTo puts the target at its end point at once.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutCubic }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 position = target.transform.localPosition;
        target.transform.localPosition = new Vector3(position.x, (float)args["y"], position.z);
    }
}
