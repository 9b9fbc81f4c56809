/*
 * Holds at most one LevelElement as a child. Setting a new one detaches the old element to the
 * scene root and parents the new one under this transform; assigning the current element again
 * does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelElementWrapper : MonoBehaviour
{
    private LevelElement element;

    public LevelElement Element
    {
        get
        {
            return element;
        }

        set
        {
            if (element == value)
                return;

            if (element != null)
            {
                element.gameObject.transform.SetParent(null);
            }

            element = value;

            if (element != null)
            {
                element.gameObject.transform.SetParent(this.transform);
            }
        }
    }
}
