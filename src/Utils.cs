/*
 * Destroys every child object of a transform, leaving the transform itself.
 */
using UnityEngine;

public static class Utils
{
    public static void DestroyAllChildren(Transform transform)
    {
        foreach (Transform child in transform)
            Object.Destroy(child.gameObject);
    }
}
