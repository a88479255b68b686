/*
 * Extends Ability so that active also needs at least one activator. Subclasses add the objects
 * they detect as activators, and entries that compare equal to null are pruned every frame. For
 * the player's ability, activating and deactivating can change the UI button's interactable flag
 * and its visibility. The cooldown widget follows active on every UpdateState.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class ActiveAbility : Ability
{
    [Header("Active")]
    [SerializeField]
    protected List<Object> activators;
    public Button button;
    public Sprite buttonSprite;
    public float coolDown;
    public AudioClip actionSound;
    protected btnCd buttonCoolDown;
    public bool disableButtonOnDeactivate=true;
    public bool changeInteractableValue=true;
    protected override void Awake()
    {
        base.Awake();
        // Replacing the list makes the ability start inactive until something adds an activator.
        activators = new List<Object>();
    }
    protected override void Start()
    {
        base.Start();

        if (playerAbility && !inMenu) {
            // The search includes inactive children. The lookup only runs for the player outside
            // the menu, so elsewhere buttonCoolDown stays null, which UpdateState checks.
            buttonCoolDown=button.GetComponentInChildren<btnCd>(true);
        }
            
        CheckState();
        
        ChangeState();
    }
    protected virtual void Update()
    {
        for (int i = 0; i < activators.Count; i++)
        {
            // Destroyed Unity objects compare equal to null here. After RemoveAt, i-- re-checks
            // the element that shifted down; with [a, null, b], removing index 1 makes the next
            // pass check b at index 1.
            if (activators[i] == null)
            {
                activators.RemoveAt(i);
                UpdateState();
                i--;
            }
        }
    }
    public override void Act()
    {
        base.Act();
        if(animal.audioSource!=null && actionSound!=null)
            animal.audioSource.PlayOneShot(actionSound);
    }
    protected override void OnActivate()
    {
        base.OnActivate();
        // Only the player's ability outside the menu touches the button here. OnDeactivate instead
        // checks the button for null and logs.
        if (animal == Player.Instance && !inMenu)
        {
            if (changeInteractableValue)
            {
                button.interactable = true;
            }
            if (disableButtonOnDeactivate)
            {
                button.gameObject.SetActive(true);
            }

        }
    }

    protected override void OnDeactivate()
    {
        base.OnDeactivate();
        if (animal == Player.Instance)
        {
            if (button != null)
            {
                if (changeInteractableValue)
                {
                    button.interactable = false;
                }
                if (disableButtonOnDeactivate)
                {
                    button.gameObject.SetActive(false);
                }
            }
            else
                Debug.Log("Button missing!");
        }
    }

    protected override void CheckState()
    {
        // With one food in range and no deactivators, the ability is active. When that food
        // leaves, it becomes inactive.
        active = deactivators.Count == 0 && activators.Count > 0;
    }

    protected override void UpdateState()
    {
        bool oldValue = active;
        CheckState();
        if (oldValue != active)
        {
            ChangeState();
        }
        // The cooldown widget is synced on every call, even when active did not change.
        if (buttonCoolDown != null && changeInteractableValue)
        {
            buttonCoolDown.gameObject.SetActive(active);
        }
    }
    #region Active
    public void AddActivator(Object activator)
    {
        if (!activators.Contains(activator))
        {
            activators.Add(activator);
            UpdateState();
        }
    }

    public bool RemoveActivator(Object activator)
    {
        bool result = false;
        // The loop removes every copy of the activator. Result is true if at least one was
        // removed.
        while (activators.Remove(activator))
        {
            result = true;
        }
        UpdateState();
        return result;
    }
    #endregion
    public virtual void ClearActivators()
    {
        // The list is emptied first, then state is re-checked once.
        while (activators.Count > 0)
            activators.RemoveAt(0);
        UpdateState();
    }
}
