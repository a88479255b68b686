using UnityEngine;

/// <summary>
/// The level cells of an upgrade row: the first Fill cells show.
/// </summary>
public class Bar : MonoBehaviour
{
    public GameObject[] cells;

    public int Fill
    {
        set
        {
            for (int i = 0; i < cells.Length; i++)
                cells[i].SetActive(i < value);
        }
    }
}
