using UnityEngine;

/// <summary>
/// Something to eat or to carry. progress goes from 0, untouched, to 1, eaten.
/// </summary>
public class Food : MonoBehaviour
{
    public bool isSpecial;
    public float size;
    public float progress;

    /// <summary>
    /// Any item can become food: one without a Food gets one, as a dead animal does.
    /// </summary>
    public static Food Check(GameObject item)
    {
        Food food = item.GetComponent<Food>();
        if (food == null)
        {
            food = item.AddComponent<Food>();
        }
        return food;
    }

    /// <summary>
    /// Returns how much was eaten. The last bite tells the eater, then the food is gone.
    /// </summary>
    public float Eat(EatAbility eater, float amount)
    {
        float oldProgress = progress;
        progress += amount;
        if (progress >= 1)
        {
            progress = 1;
            eater.Ate(size);
            eater.food = null;
            Destroy(gameObject);
        }
        return progress - oldProgress;
    }

    /// <summary>
    /// Food in a mouth is a kinematic trigger, so it rides along.
    /// </summary>
    public void SetTrigger(bool on)
    {
        Collider foodCollider = GetComponent<Collider>();
        if (foodCollider != null) foodCollider.isTrigger = on;
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null) rb.isKinematic = on;
    }
}
