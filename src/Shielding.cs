using UnityEngine;

public class Shielding : MonoBehaviour
{
    public void AnimationFinished()
    {
        PowerUpsManager.Instance.ShieldAnimationDone();
        // Unfrozen before fetching a shield, so play resumes even when the pool returns none.
        GameManager.Instance.frozen = false;
        GameObject shield = ObjectPools.Instance.GetPooledObject("Shield");
        if (shield == null)
        {
            return;
        }
        shield.SetActive(true);
    }

    public void DroneSound()
    {
        SFXManager.Instance.PlayClip("Shield1");
    }
}
