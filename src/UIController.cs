using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour
{
    private static UIController instance;
    public static UIController Instance
    {
        get
        {
            if (instance == null)
            {
                // Found once, and looked up again if the cached controller has been destroyed.
                instance = FindObjectOfType<UIController>();
            }
            return instance;
        }
    }

    public Image damageFader;
    public Image progressIcon;
    public Image progressFill;

    public void ShowProgress(Sprite icon, float value, float maxValue, bool flag)
    {
        progressIcon.sprite = icon;
        // E.g. 30 of 120 gives 0.25; a maxValue of 0 gives infinity or NaN rather than an
        // exception.
        progressFill.fillAmount = value / maxValue;
    }
}
