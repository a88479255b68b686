using UnityEngine;
using UnityEngine.UI;

public class StatBar : MonoBehaviour
{
    public Image image;
    public Text amountText;

    /// <summary>
    /// Write-only; image must be set before the first write.
    /// </summary>
    public float FillAmount
    {
        set
        {
            image.fillAmount = value;
        }
    }
}
