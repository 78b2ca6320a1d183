/*
 * Passes a warning unchanged to Debug.LogWarning.
 */
using UnityEngine;

public static class DebugNew
{
    public static void LogWarning(object message)
    {
        Debug.LogWarning(message);
    }
}
