using UnityEngine;

namespace Facebook
{
    /// <summary>Delegate definition called on init complete.</summary>
    public delegate void InitDelegate ( );

    /// <summary>Delegate definition called on Facebook service responses.</summary>
    public delegate void FacebookDelegate ( FBResult result );

    public delegate void HideUnityDelegate ( bool isUnityShown );

    public enum IfNotExist
    {
        AddNew,
        ReturnNull,
    }
}
