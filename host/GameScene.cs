using UnityEngine;

public static partial class Host
{
    /// <summary>
    /// The game scene as far as the present code goes (the puzzle itself is not here): AssemblePageUIManager under
    /// the UI root (the game's start, pauses and end for Statistics; the congratulations view) and SharingListener,
    /// which the native side tells to go back to the menu.
    /// </summary>
    private static void BuildGameScene()
    {
        GameObject root = BuildUiRoot();
        new GameObject("AssemblePageUIManager", typeof(AssemblePageUIManager)).transform.SetParent(root.transform, false);
        new GameObject("SharingListener", typeof(Utils.SharingListener));
    }
}
