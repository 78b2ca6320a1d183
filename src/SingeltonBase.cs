/*
 * Each Awake overwrites Instance, so the last awoken T wins.
 */
using UnityEngine;

public class SingeltonBase<T> : MonoBehaviour where T : SingeltonBase<T>
{
    public static T Instance;

    protected virtual void Awake()
    {
        Instance = (T)this;
    }
}
