using UnityEngine;

/// <summary>
/// The Unity player's activity, handed to the Java plugins.
/// </summary>
public static class AndroidActivity
{
    public static AndroidJavaObject getCurrentActivity()
    {
        using (AndroidJavaClass player = new AndroidJavaClass( "com.unity3d.player.UnityPlayer" ))
        {
            return player.GetStatic<AndroidJavaObject>( "currentActivity" );
        }
    }
}
