using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The cooldown overlay under an ability's button. While a cooldown runs the button is not
/// interactable and the overlay's fill falls from 1 to 0.
/// </summary>
public class btnCd : MonoBehaviour
{
    public Button button;
    public Image image;
    public float CD_multiplier = 1;
    private float duration;
    private float endTime;

    public void SetTimer(float seconds)
    {
        duration = seconds * CD_multiplier;
        endTime = Time.time + duration;
        button.interactable = false;
        image.fillAmount = 1;
    }

    void Update()
    {
        if (duration > 0)
        {
            if (Time.time < endTime)
            {
                button.interactable = false;
                image.fillAmount = (endTime - Time.time) / duration;
            }
            else
            {
                duration = 0;
                button.interactable = true;
                image.fillAmount = 0;
            }
        }
    }
}
