/*
 * Shop row for a one-time ability unlock. The editor stores the linked ability's full type name,
 * and Awake rebinds the row to the player's ability of that type, keeping the current reference
 * when none matches.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyableAbility : MonoBehaviour
{
    public string abilityTypeName;
    public Ability ability;
    public GameObject buyButton;
    public Text priceText;
    public int price;
    public bool bought;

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
}
