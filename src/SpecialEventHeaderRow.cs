/*
 * Fills one leaderboard header row's labels with a reward tier's name, coin count and magnet
 * count, with a plus sign in front of the magnet count.
 */
using UnityEngine;

public class SpecialEventHeaderRow : MonoBehaviour
{
    public UILabel labelNameGroup;
    public UILabel labelCountMoney;
    public UILabel labelCountMagnet;

    public void Init(string nameGroup, int countMoney, int countMagnet)
    {
        labelNameGroup.text = nameGroup;
        labelCountMoney.text = countMoney.ToString();
        labelCountMagnet.text = "+"+countMagnet.ToString();
    }

}
