using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The animal's reach. Each object that enters or leaves it is offered to every checker.
/// </summary>
public class PlayerTriggerCollider : MonoBehaviour
{
    public List<Ability> itemCheckers = new List<Ability>();
    public List<GameObject> collidedObjects = new List<GameObject>();

    void OnTriggerEnter(Collider other)
    {
        collidedObjects.Add(other.gameObject);
        foreach (Ability checker in itemCheckers)
            checker.CheckItem(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        collidedObjects.Remove(other.gameObject);
        foreach (Ability checker in itemCheckers)
            checker.UncheckItem(other.gameObject);
    }
}
