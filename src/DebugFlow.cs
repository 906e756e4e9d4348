/*
 * Inspector-toggled logger that writes a message only in development builds, and only while its
 * flag is set.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

[Serializable]
public class DebugFlow
{
    [SerializeField, HideLabel] private bool showDebug;

    public void print(string text)
    {
        if (Debug.isDebugBuild && showDebug)
        {
            Debug.Log(text);
        }
    }
}
