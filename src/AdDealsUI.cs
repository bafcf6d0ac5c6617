/*
 * Hides its own object on Start; the click handler does nothing.
 */
using UnityEngine;

public class AdDealsUI : MonoBehaviour
{
    void Start()
    {
		gameObject.SetActive(false);
    }

    public void OnAdDealsClick()
    {
    }
}
