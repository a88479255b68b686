/*
 * One card in the skin shop: at Start it fills its texts and image from its Skin, and clicks are
 * forwarded to SkinsShop.SelectSkin with its index.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinShopItem : MonoBehaviour
{
    public Text priceText;
    public Text stateText;
    public Text skinName;
    public Text descriptionText;
    public Image skinImage;
    public Outline selectedOutline;
    public int price;
    public int index;
    public SkinsShop.Skin skin;
    public SkinsShop shop;

    public bool Bought
    {
        set
        {
            // When bought, the card shows the state text in place of the price.
            priceText.gameObject.SetActive(!value);
            stateText.gameObject.SetActive(value);
        }
    }

    private void Start()
    {
        Initialize();
    }

    private void Initialize()
    {
        priceText.text = skin.price.ToString();
        // Skin 0 always shows as bought, matching SkinsShop, which treats it as owned.
        Bought = index == 0 ? true : skin.bought;
        skinImage.sprite = skin.sprite;
        skinName.text = skin.name;
        descriptionText.text = skin.description;
    }

    public void Select()
    {
        shop.SelectSkin(index);
    }
}
