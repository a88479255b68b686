/*
 * Skin shop for one customizable ability of the player. It builds the skin cards from a template,
 * restores owned and selected skins from PlayerPrefs, and handles selecting or buying a skin.
 * Initialize runs once, guarded by skinsItems, and works in order: it binds the customize ability
 * by its saved type name, loads prefs, clones the cards, then applies the saved selection.
 * AbilitiesShop reads selectedSkin and skins through Instance.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SkinsShop : MonoBehaviour
{
    private static SkinsShop instance;
    public static SkinsShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<SkinsShop>();
            }
            return instance;
        }
    }

    public bool mainShop;

     [HideInInspector]
    public string customizeName;
    public CustomizeAbillity customize;

    public SkinShopItem templateSkin;
    public Image[] pushSelectedSkinImages;
    public Skin[] skins;
    [HideInInspector]
    public int selectedSkin;
    private SkinShopItem[] skinsItems;

    private void OnValidate()
    {
        if (customize != null)
        {
            customizeName = customize.GetType().FullName;
        }
    }

    [Serializable]
    public class Skin
    {
        public string name;
        public int price;
        public bool bought;
        public Sprite sprite;
        public string description;
        public int minValue;
        public int maxValue;
    }

    private void Awake()
    {
        Initialize();
    }

    public void Initialize()
    {
        if (skinsItems == null)
        {
            // A main shop claims the static instance even if another was found first.
            if (mainShop && instance != this)
            {
                instance = this;
            }

            FindCustomize();

            LoadPlayerPrefs();

            Transform parent = templateSkin.transform.parent;

            templateSkin.skin = skins[0];
            templateSkin.price = skins[0].price;
            skinsItems = new SkinShopItem[skins.Length];
            // The template itself becomes card 0; clones get the same parent and are reset to the
            // template's local scale, since reparenting keeps world scale.
            skinsItems[0] = templateSkin;

            for (int i = 1; i < skins.Length; i++)
            {
                skinsItems[i] = Instantiate(templateSkin);
                skinsItems[i].transform.parent = parent;
                skinsItems[i].transform.localScale = templateSkin.transform.localScale;
                skinsItems[i].skin = skins[i];
                skinsItems[i].index = i;
            }

            SelectSkin(customize.selected);
        }
    }

    public void SelectSkin(int index)
    {
        // An owned skin is applied directly. Otherwise a successful purchase marks the card,
        // applies the skin and calls this method again, which then takes the owned branch; a
        // failed purchase leaves the selection unchanged.
        if (skins[index].bought)
        {
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
        }
        else if (BuyCustom(index))
        {
            skinsItems[index].Bought = true;
            skinsItems[index].priceText.gameObject.SetActive(false);
            selectedSkin = index;
            customize.SetCustom(selectedSkin);
            SelectSkin(index);
        }

        // Every call saves and relabels the cards, so only the current skin reads "Selected".
        SavePlayerPrefs();

        foreach (Image img in pushSelectedSkinImages)
            if (img != null) img.sprite = skins[selectedSkin].sprite;

        foreach (SkinShopItem item in skinsItems)
            item.stateText.text = "Select";

        skinsItems[selectedSkin].stateText.text = "Selected";
    }

    public virtual bool BuyCustom(int index)
    {
        Skin skin = skins[index];
        if (!skin.bought && LANRIDOR.GameManager.Instance.Buy(skin.price))
        {
            skin.bought = true;
            customize.selected = index;
            return true;
        }
        else
        {
            // A failed purchase calls the parameterless SetCustom on the ability.
            customize.SetCustom();
            return false;
        }
    }

    private void SavePlayerPrefs()
    {
        // Keys use the ability type's name; skin 0 is never saved because loading always marks it
        // owned.
        PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_selected", selectedSkin);
        for (int i = 1; i < skins.Length; i++)
        {
            PlayerPrefs.SetInt("Customizable_" + customize.GetType() + "_" + i + "_bought", skins[i].bought ? 1 : 0);
        }
    }

    private void LoadPlayerPrefs()
    {
        // A missing key reads as 0, so with no saved data skin 0 is selected.
        customize.selected = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_selected");
        skins[0].bought = true;
        for (int i = 1; i < skins.Length; i++)
        {
            skins[i].bought = PlayerPrefs.GetInt("Customizable_" + customize.GetType() + "_" + i + "_bought") == 0 ? false : true;
        }
    }

    private void FindCustomize()
    {
        foreach (Ability item in Player.Instance.abilities)
        {
            string currName = item.GetType().FullName;
            if (string.Equals(currName, customizeName))
            {
                customize = item as CustomizeAbillity;
                break;
            }
        }
    }
}
