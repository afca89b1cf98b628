/*
 * Runs the shop: items viewed one at a time in a gallery, upgrade bars bought level by level, and
 * consumables bought by count. Purchases are checked and charged through GameManager, saved to
 * PlayerPrefs under per-index keys, and followed by RefreshGallery, which redraws the viewed item,
 * its buy button, every upgrade slot and every consumable slot. The selected item index is saved
 * under "selectedItem", the key GunSkinChanger reads.
 */
using System;
using PoliceSniper;
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour
{
    [Serializable]
    public struct UpgradeBars
    {
        public string name;
        
        public int curLvl;

        public int minLvl;
        
        public UpgradeSlot slot;

        public int[] upgradePrices;

        /// <summary>
        /// A bar past its last price slot reports 0; with 3 prices, levels 0 to 2 cost prices[0] to
        /// prices[2], and level 3 shows 0.
        /// </summary>
        public int GetPrice()
        {
            if (curLvl < upgradePrices.Length)
            {
                return upgradePrices[curLvl];
            }
            else
            {
                return 0;
            }
        }
    }
    [Serializable]
    public struct Consumable
    {
        public string name;
        public int price;
        public int count;
        public ConsumableSlot slot;
    }

    [Serializable]
    public struct Item
    {
        public Texture Texture;
        public string name;
        public int price;
        public bool isBought;
    }



    [SerializeField] private Consumable[] consumables;
    [SerializeField] public UpgradeBars[] upgradeBars;
    [SerializeField] public Item[] items;

    [SerializeField] private int currentViewedItem;
    /// <summary>
    /// Saved as "selectedItem"; the viewed item becomes it through SelectItem.
    /// </summary>
    [SerializeField] private int currentSelectedItem;

    [SerializeField] private ItemCameraController itemCameraController;

    [SerializeField] private Text itemName;

    [SerializeField] private Text itemPrice;

    [SerializeField]
    private GameObject buyButton;

    [SerializeField]
    private int maximumUpgradeLvl = 10;

    /// <summary>
    /// Browsing wraps within this count rather than items.Length.
    /// </summary>
    [SerializeField]
    private int maxItems = 6;

    void Start()
    {
        LoadPrefs();

        RefreshGallery();
    }

    private void LoadPrefs()
    {
        for (int i = 0; i < items.Length; i++)
        {
            // Item 0 defaults to owned when nothing is saved; every other item defaults to not
            // owned.
            if (i != 0)
                items[i].isBought = PlayerPrefs.GetInt("ItemBuyed" + i, 0) > 0 ? true : false;
            else
                items[0].isBought =  PlayerPrefs.GetInt("ItemBuyed" + 0, 1) > 0 ? true : false;
            for (int j = 0; j < upgradeBars.Length; j++)
            {
                upgradeBars[j].curLvl = PlayerPrefs.GetInt("Upgrade" + j, 0);
            }
        }
        for (int i = 0; i < consumables.Length; i++)
        {
            consumables[i].count = PlayerPrefs.GetInt("consumables" + i, 0);
        }
        currentSelectedItem = PlayerPrefs.GetInt("selectedItem", 0);
        RefreshGallery();
    }

    #region UpgradeLevels

    public void UpgradeLevelUp(int id)
    {
        int lvl = upgradeBars[id].curLvl;
        // A bar at maximumUpgradeLvl refuses further upgrades; below it, the price is the entry
        // for the current level, e.g. level 2 costs upgradePrices[2].
        if (lvl >= maximumUpgradeLvl) return;
        int price =  upgradeBars[id].upgradePrices[lvl];
        if (GameManager.instance.CheckMoney(price))
        {
            GameManager.instance.SpentMoney(price);
            // The new level is saved after the charge, so a reload keeps the purchase.
            upgradeBars[id].curLvl += 1;
            PlayerPrefs.SetInt("Upgrade" + id, upgradeBars[id].curLvl);
            RefreshGallery();
            LANRIDORFlurry.Instance.pSetEventStr("Upgrade" + upgradeBars[id].name);
            GBNHZshow.Instance.Show("upgrade");
        }
        

    }

    #endregion

    #region ItemCategory

    public void BuyItem()
    {
        // Buys whichever item is being viewed and then selects it, so a new purchase becomes the
        // saved selection at once.
        if (GameManager.instance.CheckMoney(items[currentViewedItem].price))
        {
            GameManager.instance.SpentMoney(items[currentViewedItem].price);
            PlayerPrefs.SetInt("ItemBuyed" + currentViewedItem, 1);
            items[currentViewedItem].isBought = true;
            SelectItem();
            RefreshGallery();
            if (currentViewedItem != 1)
            {
                LANRIDORFlurry.Instance.pSetEventStr("Buy Item" + items[currentViewedItem].name);
            }
            GBNHZshow.Instance.Show("buyitem");
        }
    }

    #endregion

    public void BuyConsumable(int id)
    {
        if (GameManager.instance.CheckMoney(consumables[id].price))
        {
            GameManager.instance.SpentMoney(consumables[id].price);
            // The count persists under "consumables" plus the index, which LoadPrefs reads back.
            consumables[id].count += 1;
            PlayerPrefs.SetInt("consumables" + id, consumables[id].count);
            LANRIDORFlurry.Instance.pSetEventKeyVal("Buy Item", "SmartBullet");
            RefreshGallery();
        }
    }

    public void SelectItem()
    {
        currentSelectedItem = currentViewedItem;
        PlayerPrefs.SetInt("selectedItem", currentSelectedItem);
        RefreshGallery();
    }

    public void NextItem()
    {
        currentViewedItem++;

        // With maxItems 6, stepping past index 5 returns to 0; PreviousItem wraps 0 back to 5.
        if (currentViewedItem > maxItems - 1)
        {
            currentViewedItem = 0;
        }

        // Browsing onto an owned item selects it automatically; unowned items are only viewed.
        if (items[currentViewedItem].isBought)
        {
            SelectItem();
        }

        RefreshGallery();
    }

    public void PreviousItem()
    {
        currentViewedItem--;

        if (currentViewedItem < 0)
        {
            currentViewedItem = maxItems - 1;
        }

        if (items[currentViewedItem].isBought)
        {
            SelectItem();
        }

        RefreshGallery();
    }

    public void RefreshGallery()
    {
        itemName.text = items[currentViewedItem].name;
        itemPrice.text = items[currentViewedItem].price.ToString();
        itemCameraController.LookAtItem(currentViewedItem);
        ActivateCorrectButton();

        for (int i = 0; i < upgradeBars.Length; i++)
        {
            // A copy of the struct, only read here.
            var upgradeBar = upgradeBars[i];
            upgradeBar.slot.SetSlot(upgradeBar.curLvl, upgradeBar.GetPrice(), upgradeBar.name);
            // The upgrade button hides once the bar reaches maximumUpgradeLvl.
            if (upgradeBar.curLvl >= maximumUpgradeLvl)
            {
                upgradeBar.slot.upgradeButton.SetActive(false);
            }
            else
            {
                upgradeBar.slot.upgradeButton.SetActive(true);
            }
        }

        for (int i = 0; i < consumables.Length; i++)
        {
            consumables[i].slot.SetInfo(consumables[i].count, consumables[i].price, consumables[i].name);
        }
    }

    void ActivateCorrectButton()
    {
        if (items[currentViewedItem].isBought)
        {
            buyButton.SetActive(false);
        }
        else
        {
            // An unowned item shows the buy button only when the item before it is owned, so items
            // unlock in order: item 3 is buyable once item 2 is owned. For unowned item 0 the
            // button is left as it was.
            if ((currentViewedItem - 1) >= 0)
            {
                buyButton.SetActive(items[currentViewedItem - 1].isBought);
            }
        }
    }
}
