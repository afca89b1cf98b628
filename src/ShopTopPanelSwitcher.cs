/*
 * Switches the shop's tab panels: SelectPanel hides every panel and marks every button inactive,
 * then shows panel id and marks its button active.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopTopPanelSwitcher : MonoBehaviour
{
    public Image[] buttonsImages;
    public GameObject[] panels;
    public Sprite activatedImage;
    public Sprite notActivatedImage;

    private void Awake()
    {
        SelectPanel(0);
    }

    public void SelectPanel(int id)
    {
        // The loop runs over buttonsImages, so each button needs a panel at the same index.
        for (int i = 0; i < buttonsImages.Length; i++)
        {
            panels[i].SetActive(false);
            buttonsImages[i].sprite = notActivatedImage;
        }
        panels[id].SetActive(true);
        buttonsImages[id].sprite = activatedImage;
    }
}
