using UnityEngine;

/// <summary>
/// The back key (Escape on Android) closes the top dialog, or goes back when none closes.
/// </summary>
public class SceneBaseController : MonoBehaviour
{
    protected virtual void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!DialogManager.Instance.TryToCloseDialog())
            {
                GoBack();
            }
        }
    }

    public void GoBack()
    {
        SceneNavigator.GoBack();
    }
}
