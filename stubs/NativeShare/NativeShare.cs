// Stand-in for the NativeShare plugin (the system share sheet): records the files it was asked to share in SharedFiles, and logs them.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    /// <summary>
    /// Every file shared, in order.
    /// </summary>
    public static readonly List<string> SharedFiles = new List<string>();

    readonly List<string> files = new List<string>();

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public void Share()
    {
        foreach (string file in files)
        {
            SharedFiles.Add(file);
            Debug.Log("[NativeShare] Sharing " + file);
        }
    }
}
