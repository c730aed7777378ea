/*
 * Logging helpers that append a CPAPI command line to a Debug.Log message, to filter or watch
 * under the given name; Clear does nothing.
 */
using UnityEngine;

public static class ConsoleProDebug
{
    public static void Clear()
    {
    }

    public static void LogToFilter(string inLog, string inFilterName)
    {
        Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\"" + inFilterName + "\"}");
    }

    public static void Watch(string inName, string inValue)
    {
        Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
    }
}
