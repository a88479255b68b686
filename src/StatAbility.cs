/*
 * Passive ability holding a stat clamped to 0..maxValue. The setter fires OnLowValue or
 * OnNormalValue when the value crosses lowValue, and updates the player's bar and text. Outside
 * the menu only, assignments take effect. maxValue comes from perLevelStats at the current level.
 */
using UnityEngine;

public class StatAbility : PassiveAbility
{
    public int[] perLevelStats;
    public StatBar statBar;
    [SerializeField]
    private float value;
    public bool customStartValue;
    public float lowValue = 0.25f;
    public float maxValue=100;
    public float Value
    {
        get
        {
            return value;
        }
        set
        {
            if (!inMenu)
            {
                // With lowValue 0.25, going from 1 to 0.1 fires OnLowValue, and from 0.1 to 0.5
                // fires OnNormalValue. Events are based on the unclamped new value.
                if (value < lowValue && this.value >= lowValue)
                {
                    OnLowValue();
                }
                else
                    if (value > lowValue && this.value <= lowValue)
                    {
                        OnNormalValue();
                    }

                // With maxValue 100, setting 130 stores 100 and setting -5 stores 0.
                if (value <= maxValue)
                {
                    if (value > 0)
                    {
                        this.value = value;
                    }
                    else
                    {
                        this.value = 0;
                    }
                }
                else
                {
                    this.value = maxValue;
                }
                if (playerAbility)
                {
                    statBar.FillAmount = this.value / maxValue;
                    if (statBar.amountText)
                    {
                        statBar.amountText.text = (int)this.value + " / " + (int)maxValue;
                    }
                }
            }
        }
    }
    public override void UpdateLevel()
    {
        base.UpdateLevel();
        // level must index perLevelStats.
        maxValue = perLevelStats[level];
    }
    protected override void Awake()
    {
        if (!customStartValue)
        {
            // The raw field is set before base.Awake, so no events or UI run yet.
            this.value = maxValue;
        }
        base.Awake();
    }
    protected override void Start()
    {
        base.Start();
        if (!customStartValue)
        {
            // Assigning through the setter in Start applies clamping, events and the bar.
            Value = maxValue;
        }
        else
            Value = value;
    }
    protected virtual void OnNormalValue()
    {

    }
    protected virtual void OnLowValue()
    {

    }
    public void UpdateToMaxValue()
    {
        Value = maxValue;
    }
    
}
