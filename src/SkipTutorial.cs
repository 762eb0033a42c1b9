using UnityEngine;
using UnityEngine.SceneManagement;

public class SkipTutorial : MonoBehaviour
{
    public GameObject pausePanel;
    public void SkipToWorld()
    {
        // timeScale is global, so restore it before leaving or it carries into the next scene.
        Time.timeScale = 1;
        pausePanel.SetActive(false);
        GameManager.Instance._playerData.showTutorial = false;
        MainManager.Instance.Save();
        GameManager.Instance.Reset();
        MainManager.Instance.SwitchScene("WorldMap");
    }
}
