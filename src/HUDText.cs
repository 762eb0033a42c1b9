using UnityEngine;

public class HUDText : MonoBehaviour
{
    private void Start()
    {
        if ((float)Screen.width / Screen.height <= 1.34f) // less than or equal to 4/3 ratio(4:3)
        {
            Debug.Log("4:3");
            transform.localPosition = new Vector3(0.84f, 1.54f, 0f);
        }
        else if ((float)Screen.width / Screen.height <= 1.51f) // between 4/3 and 3/2 ratio(3:2)
        {
            Debug.Log("3:2");
            transform.localPosition = new Vector3(1.9f, 1.04f, 0f);
        }
        else if ((float)Screen.width / Screen.height <= 1.61f) // between 3/2 and 16/10 ratio(16:10)
        {
            Debug.Log("16:10");
            transform.localPosition = new Vector3(0.84f, -0.38f, 0f);
        }
        else if ((float)Screen.width / Screen.height <= 1.78f) // between 16/10 and 16/9 ratio(16:9)
        {
            Debug.Log("16:9");
            transform.localPosition = new Vector3(1.9f, -1.29f, 0f);
        }
        else // What remains are screens wider than 16/9 or any unknown ratios.
        {
            Debug.Log("Other");
            transform.localPosition = new Vector3(1.9f, -1.29f, 0f);
        }
    }
}
