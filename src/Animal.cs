/*
 * Base for every creature. It gathers the Ability components under it, indexes them by type for
 * lookups, estimates a size from its renderers, and keeps an optional map marker following it.
 * Subclasses such as Player and Bot call these lookups in Start, after Awake has built the
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Animal : MonoBehaviour {
    public enum Side
    {
        Ally,
        Neutral,
        Enemie
    }

    public Side side;

    public List<Ability> abilities;
    public AudioSource audioSource;
    public float size;

    private Dictionary<System.Type, Ability> abilitiesDictionary;

    public Animator animator;
    public Rigidbody rb;
    public GameObject mapMark;

    private void OnValidate()
    {
        // Sets each ability's back-reference to this animal; Awake also runs this when the list
        // was never serialized.
        abilities = new List<Ability>(GetComponentsInChildren<Ability>());
        foreach (Ability ability in abilities)
            ability.animal = this;
    }

    protected void Awake()
    {
        if (abilities == null) OnValidate();

        abilitiesDictionary = new Dictionary<System.Type, Ability>();
        // Only the first ability of each exact runtime type is stored.
        foreach (Ability ability in abilities)
            if (!abilitiesDictionary.ContainsKey(ability.GetType()))
                abilitiesDictionary.Add(ability.GetType(), ability);

        animator = GetComponentInChildren<Animator>();
        audioSource = GetComponentInChildren<AudioSource>();
        rb = GetComponentInChildren<Rigidbody>();

        size = 0;
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        foreach(Renderer rend in renderers)
        {
            // Sums the diagonals of all renderer bounds, then scales by the animator's x scale:
            // diagonals 2 and 3 at scale 0.5 give 2.5.
            size += rend.bounds.size.magnitude;
        }
        size *= animator.transform.localScale.x;
    }

    /// <summary>
    /// Finds only types already in the dictionary, either exact types added in Awake or those
    /// cached by GetAbility&lt;T&gt;.
    /// </summary>
    public Ability GetAbility(Type type)
    {
        Ability ability;
        if (abilitiesDictionary.TryGetValue(type, out ability))
        {
            return ability;
        }
        else return null;
    }

    public T GetAbility<T>() where T : Ability
    {
        Ability ability;
        if (abilitiesDictionary.TryGetValue(typeof(T), out ability))
        {
            return ability as T;
        }
        else
        {
            // With no exact match, the first ability castable to T is cached under typeof(T), such
            // as a SwimAbility when MoveAbility is requested. Failed casts throw and are skipped,
            // and a miss caches nothing, so the scan repeats on the next call.
            foreach(Ability item in abilities)
            {
                try
                {
                    T t = (T) item;
                    if (t != null)
                    {
                        abilitiesDictionary.Add(typeof(T), t);
                        return t;
                    }
                }
                catch (Exception) { }
            }

            return null;
        }
    }

    protected virtual void Update()
    {
        if (mapMark != null)
        {
            // The mark follows the animal's rotation and, through the XZ helper, its position.
            mapMark.transform.position = transform.position.XZ(mapMark.transform.position);
            mapMark.transform.rotation = transform.rotation;
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy(mapMark);
    }
}
