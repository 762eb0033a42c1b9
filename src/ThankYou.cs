/*
 * Closes the thank-you panel through the assigned WorldMapManager when ClosePanel runs.
 */
using UnityEngine;

public class ThankYou : MonoBehaviour {
    public WorldMapManager worldMapManager;

    private void ClosePanel()
    {
        worldMapManager.CloseThankYouPanel();
    }
}
