/*
 * Shop screen that sells level upgrades and one-time unlocks for the player's abilities, with
 * progress stored separately for each skin. Initialize binds the child UpgradableAbility and
 * BuyableAbility rows and fills the arrays that every other method iterates. Each time the shop is
 * enabled it reads the skin selected in SkinsShop, restores levels and purchases from PlayerPrefs,
 * and redraws. Upgrade and Buy charge through GameManager, save straight away and redraw, and
 * Update also redraws every frame.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class AbilitiesShop : MonoBehaviour
{
    private static AbilitiesShop instance;
    public static AbilitiesShop Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<AbilitiesShop>();
            }
            return instance;
        }
    }

    /// <summary>
    /// When set, stored levels are offsets above the skin's minValue and the cap is the skin's
    /// maxValue; otherwise levels start at 0 and the buy button hides once the level reaches the
    /// length of the price list.
    /// </summary>
    public bool baseUpgrade;

    private BuyableAbility[] buyableAbilities;
    private UpgradableAbility[] upgradableAbilities;

    private SkinsShop.Skin skin;
    private int selectedSkin;

    private bool initialized;

    private void OnEnable()
    {
        var shop = SkinsShop.Instance;
        selectedSkin = shop.selectedSkin;
        skin = shop.skins[selectedSkin];
        LoadPlayerPrefs();
        UpdateScreen();
    }

    public void Initialize()
    {
        if (!initialized)
        {
            initialized = true;

            // Inactive children are included; each row learns the shop and its own index, which it
            // passes back to Upgrade, and Awake binds its ability before OnEnable reads the
            // levels.
            upgradableAbilities = GetComponentsInChildren<UpgradableAbility>(true);
            for (int i = 0; i < upgradableAbilities.Length; i++)
            {
                upgradableAbilities[i].shop = this;
                upgradableAbilities[i].index = i;
                upgradableAbilities[i].Awake();
            }

            buyableAbilities = GetComponentsInChildren<BuyableAbility>(true);

            OnEnable();
        }
    }

    /// <summary>
    /// The key is "Ability_", the ability's full type name, "_skin" and the selectedSkin field, so
    /// each skin keeps its own progress.
    /// </summary>
    private string AbilityName(Ability ability, int skin)
    {
        return "Ability_" + ability.GetType().FullName + "_skin" + selectedSkin;
    }

    private void LoadPlayerPrefs()
    {
        // PlayerPrefs.GetInt yields 0 for a missing key, so a skin with no saved data starts at
        // baseValue; with minValue 3, a stored 2 gives level 5.
        int baseValue = baseUpgrade ? skin.minValue : 0;
        foreach (UpgradableAbility item in upgradableAbilities)
        {            
            if (item.ability == null) item.Awake();
            int level = PlayerPrefs.GetInt(AbilityName(item.ability, selectedSkin) + "_level");
            item.ability.level = level + baseValue;
            item.ability.UpdateLevel();
        }
        foreach (BuyableAbility item in buyableAbilities)
        {
            item.bought = PlayerPrefs.GetInt(AbilityName(item.ability, selectedSkin) + "_bought") == 0 ? false : true;
            // An unbought ability has the shop registered as one of its deactivators, and buying
            // removes it.
            if(!item.bought) item.ability.AddDeactivator(this);
            else item.ability.RemoveDeactivator(this);
        }
    }

    private void SavePlayerPrefs()
    {
        int baseValue = baseUpgrade ? skin.minValue : 0;
        foreach (UpgradableAbility item in upgradableAbilities)
        {
            // Saves the offset, which reverses loading: level 5 with minValue 3 writes 2.
            PlayerPrefs.SetInt(AbilityName(item.ability, selectedSkin) + "_level", item.ability.level - baseValue);
        }
        foreach (BuyableAbility item in buyableAbilities)
        {
            PlayerPrefs.SetInt(AbilityName(item.ability, selectedSkin) + "_bought", item.bought ? 1 : 0);
        }
    }

    public void Upgrade(int index, bool maxAfter)
    {
        UpgradableAbility upgradable = upgradableAbilities[index];
        Ability ability = upgradable.ability;
        // The price is indexed by the current level, so level 2 costs levelsPrices[2] and becomes
        // level 3; a failed purchase changes nothing but still redraws.
        if (ability.level < skin.maxValue)
        {
            int currLevel = ability.level;
            if (GameManager.Instance.Buy(upgradable.levelsPrices[currLevel]))
            {
                ability.level++;
                ability.UpdateLevel();

                StatAbility s = ability as StatAbility;
                if (s != null && maxAfter)
                {
                    s.UpdateToMaxValue();
                }

                SavePlayerPrefs();
            }
        }
        UpdateScreen();
        // The event is reported on every call, including calls where nothing was bought.
        LANRIDORFlurry.Instance.pSetEventNameKeyVal("Upgrade", "" + index, "" + maxAfter);
    }

    /// <summary>
    /// The target of a buyable row's buy button: pays for the ability and unlocks it for the selected skin.
    /// </summary>
    public void Buy(BuyableAbility item)
    {
        if (!item.bought && GameManager.Instance.Buy(item.price))
        {
            item.bought = true;
            item.ability.RemoveDeactivator(this);
            SavePlayerPrefs();
        }
        UpdateScreen();
    }

    private void Update()
    {
        UpdateScreen();
    }

    private void UpdateScreen()
    {
        foreach (UpgradableAbility upgradable in upgradableAbilities)
        {
            Ability ability = upgradable.ability;
            upgradable.bar.Fill = ability.level;
            // With baseUpgrade off and four prices, level 4 hides the button and the price, while
            // level 2 shows levelsPrices[2].
            if (ability.level >= (baseUpgrade ? skin.maxValue : upgradable.levelsPrices.Length))
            {
                upgradable.buyButton.SetActive(false);
                upgradable.priceText.gameObject.SetActive(false);
            }
            else
            {
                upgradable.buyButton.SetActive(true);
                upgradable.priceText.gameObject.SetActive(true);
                upgradable.priceText.text = upgradable.levelsPrices[ability.level].ToString();
            }
        }
        foreach (BuyableAbility buyable in buyableAbilities)
        {
            buyable.buyButton.SetActive(!buyable.bought);
            buyable.priceText.gameObject.SetActive(!buyable.bought);
            buyable.priceText.text = buyable.price.ToString();
        }
    }
}
