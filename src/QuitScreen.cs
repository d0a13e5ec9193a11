/*
 * Deactivates the object at Start unless Show was called first, which activates it.
 */
using UnityEngine;

public class QuitScreen : MonoBehaviour
{
    private bool _isShowing;

    public void Show()
    {
        _isShowing = true;
        gameObject.SetActive(_isShowing);
    }

    private void Start()
    {
        gameObject.SetActive(_isShowing);
    }
}
