/*
 * Base component for a creature's abilities. Whether the ability is active depends on a list of
 * deactivator objects, and each add or remove re-checks that through UpdateState. UpdateState
 * calls ChangeState only when the active flag actually flips. ChangeState either toggles the whole
 * GameObject, so that OnEnable/OnDisable run the activate or deactivate hooks, or calls those
 * hooks directly. Scene index 0 counts as the menu, where the hooks are skipped.
 */
using UnityEngine;
using System.Collections.Generic;
public class Ability : MonoBehaviour
{
    public bool debug;
    protected virtual void Awake() 
    {
        if (Application.loadedLevel == 0)
            inMenu = true;
        // This replaces any serialized contents, so every ability starts with no deactivators.
        deactivators = new List<Object>();
    }
    protected virtual void Start()
    {
        if (animal == Player.Instance)
            playerAbility = true;
        CheckState();
        ChangeState();
    }
    [HideInInspector]
    public Animal animal;
    public bool playerAbility;
    [HideInInspector]
    public bool inMenu;
    public bool active;
    public List<Object> deactivators;
    [HideInInspector]
    public int level;
    [Header("Ability")]
    public bool disableAbilityItself = true;
    protected virtual void OnActivate() { }
    protected virtual void OnDeactivate() { }
    protected virtual void OnEnable()
    {
        if (Application.loadedLevel == 0)
            inMenu = true;
        if (inMenu) return;
        // When ChangeState toggles the GameObject, active already holds the new value, so enabling
        // runs OnActivate and disabling runs OnDeactivate.
        if (active) OnActivate();
    }
    protected virtual void OnDisable()
    {
        if (inMenu) return;
        if (!active) OnDeactivate();
    }
    protected virtual void CheckState()
    {
        // The ability is active only when nothing holds it off. For example, two deactivators
        // added and one removed leaves it inactive.
        active = deactivators.Count == 0;
    }
    protected virtual void UpdateState()
    {
        bool oldValue = active;
        CheckState();
        if (oldValue != active)
        {
            ChangeState();
        }
    }
    protected virtual void ChangeState()
    {
        if (disableAbilityItself)
            gameObject.SetActive(active);
        else
        {
            if (active)
                OnActivate();
            else
                OnDeactivate();
        }
    }

    public void AddDeactivator(Object deactivator)
    {
        // Duplicates are ignored, so one object added twice still needs only one removal.
        if (!deactivators.Contains(deactivator))
        {
            deactivators.Add(deactivator);
            UpdateState();
        }
    }

    public bool RemoveDeactivator(Object deactivator)
    {
        // This removes one occurrence and re-checks state even if nothing was removed. It returns
        // whether the object was in the list.
        bool result = deactivators.Remove(deactivator);
        UpdateState();
        return result;
    }
    public virtual void Act() { }

    public T GetAbility<T>() where T : Ability
    {
        // The lookup is delegated to the owning Animal, so animal must be assigned before Start.
        return animal.GetAbility<T>();
    }

    public virtual bool CheckItem(GameObject item)
    {
        return true;
    }
    public virtual void UncheckItem(GameObject item)
    {

    }
    public virtual void UpdateLevel()
    {

    }
    protected virtual void OnDestroy()
    {

    }
}
