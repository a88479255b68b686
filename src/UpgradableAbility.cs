/*
 * Shop row for an ability with levels. The editor stores the linked ability's full type name,
 * Awake rebinds the row to the player's ability of that type, and Upgrade asks AbilitiesShop to
 * buy the next level using the row's index. levelsPrices is indexed by the current level.
 */
using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

public class UpgradableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;
    public GameObject buyButton;
    public int[] levelsPrices;
    public Bar bar;
    public Text priceText;
    [HideInInspector]
    public int index;
    [HideInInspector]
    public AbilitiesShop shop;
    /// <summary>
    /// When set, AbilitiesShop calls UpdateToMaxValue after a successful upgrade of a StatAbility.
    /// </summary>
    public bool maxAfterUpgrade = true;
    
    private void OnValidate()
    {
        if (ability != null)
        {
            abilityTypeName = ability.GetType().FullName;
        }
    }

    public void Awake()
    {
        foreach (Ability item in Player.Instance.abilities)
        {
            string currName = item.GetType().FullName;
            if (string.Equals(currName, abilityTypeName))
            {
                ability = item;
                break;
            }
        }
    }

    public void Upgrade()
    {
        shop.Upgrade(index, maxAfterUpgrade);
    }
}
