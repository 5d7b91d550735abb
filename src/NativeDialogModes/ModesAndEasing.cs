using UnityEngine;
using System;

namespace NativeDialogModes
{
    public enum eModes
    {
        /// <summary>
        /// Not referenced by the scripts, but Root.cs imports this namespace through a using
        /// directive.
        /// </summary>
        WEBVIEW_DIALOG_MODE, FAST_APP_SWITCH_SHARE_DIALOG
    }
}

public enum EaseType
{
    /// <summary>
    /// The explicit values fix each ease to a stable integer if it is stored or compared as a
    /// number.
    /// </summary>
    Linear = 0,
    QuadIn = 1,
    QuadOut = 2,
    QuadInOut = 3,
    CubeIn = 4,
    CubeOut = 5,
    CubeInOut = 6,
    BackIn = 7,
    BackOut = 8,
    BackInOut = 9,
    ExpoIn = 10,
    ExpoOut = 11,
    ExpoInOut = 12,
    SineIn = 13,
    SineOut = 14,
    SineInOut = 15,
    ElasticIn = 16,
    ElasticOut = 17,
    ElasticInOut = 18
}

public delegate float Easer(float t);
public delegate bool Predicate();
