using UnityEngine;

public class PauseManager : MonoBehaviour
{
    // Reference to our Canvas that we will toggle visibility
    private Canvas canvas;

    // ----------toggles/interactions to toggle the buttons-----------

    void Start()
    {
        // get references that we need
        this.canvas = GetComponent<Canvas>();
        // hide the canvas at the start
        this.canvas.enabled = false;
    }

    void Update() // checks our inputs to toggle the pause menu
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            this.Pause();
        }
    }

    // ----------toggle that hides the menu and fixes the timescale-----------
    public void Pause()
    {
        this.canvas.enabled = !(this.canvas.enabled);
        Time.timeScale = (Time.timeScale == 0 ? 1 : 0); // pause or resume the game
    }

    public void Quit()
    {
        Application.Quit();
    }
}
