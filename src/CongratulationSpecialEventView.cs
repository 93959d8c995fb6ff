/*
 * Holds the buttons and message label that the special event congratulation controller wires up
 * and fills.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

public class CongratulationSpecialEventView : ViewBase
{    
    public GameObject btnOverlay;
    public GameObject btnQuit;
    public GameObject btnClose;
    public GameObject btnDone;
    public UILabel    labelMsgCongratulation;
}
