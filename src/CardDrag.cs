using UnityEngine;

/// <summary>
/// Helpers for dragging cards.
/// </summary>
public class CardDrag : MonoBehaviour
{
    /// <summary>
    /// Finds a child of parent by name at any depth, inactive ones too.
    /// </summary>
    public static GameObject FindObject(GameObject parent, string name)
    {
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            Transform child = parent.transform.GetChild(i);
            if (child.name == name) return child.gameObject;
            GameObject found = FindObject(child.gameObject, name);
            if (found != null) return found;
        }
        return null;
    }
}
