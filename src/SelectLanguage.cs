using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectLanguage : MonoBehaviour
{
    public void SetLanguage(string language)
    {
        LanguageManager.Instance.SetLanguage(language);
        GameManager.Instance.Reset();
        // Set after Reset and before Save, so the saved data requests the tutorial.
        GameManager.Instance._playerData.showTutorial = true;
        MainManager.Instance.Save();
        GameManager.Instance.SetLevel("Tutorial1");
        MainManager.Instance.SwitchScene("Level1");
    }
}
