/*
 * Fills one upgrade row with a name, a cost and a bar of segments. The first lvl segment images
 * get the active sprite and the rest get the inactive one.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeSlot : MonoBehaviour
{
    public Text upgradeName;
    public GameObject upgradeButton;
    public Text costText;
    public GameObject moneySymbol;

    public Image[] segments;
    public Sprite activeSegment;
    public Sprite notActiveSegment;
    public void SetSlot(int lvl, int newCost, string newUpgradeName)
    {
        upgradeName.text = newUpgradeName;
        costText.text = newCost.ToString();
        // A cost of zero or less hides the cost text and money symbol, though the text is still
        // set.
        costText.gameObject.SetActive(newCost > 0);
        moneySymbol.gameObject.SetActive(newCost > 0);

        SetSegmentsActive(lvl);
    }
    
    void SetSegmentsActive(int counts)
    {
        for (int i = 0; i < segments.Length; i++)
        {
            // With lvl 2 and 5 segments, segments 0 and 1 become active; a lvl at or above the
            // segment count makes every segment active.
            if (i < counts)
            {
                segments[i].sprite = activeSegment;
            }
            else
            {
                segments[i].sprite = notActiveSegment;
            }
        }
    }
}
