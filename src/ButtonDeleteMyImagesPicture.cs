/*
 * Shows a delete button and wires its click callback only for user image sets; Dispose later
 * clears every click handler on that button.
 */
using UnityEngine;


public class ButtonDeleteMyImagesPicture : MonoBehaviour
{
    [SerializeField] GameObject btnAndroid;
    [SerializeField] GameObject btnIos;

    GameObject activeBtnGO;


    public void Init( bool isMyImages, UIEventListener.VoidDelegate callback )
    {
        if (!isMyImages) return;

        // The Android button is used on every platform.
        activeBtnGO = btnAndroid;

        gameObject.SetActive( true );
        activeBtnGO.SetActive( true );
        UIEventListener.Get( activeBtnGO ).onClick += callback;
    }


    public void Dispose()
    {
        if (activeBtnGO == null) return;

        UIEventListener.Get( activeBtnGO ).onClick = null;
    }
}
