using System;
using UnityEngine;

public class SlimeExplosion : MonoBehaviour
{
    public ParticleSystem _system;
    private GameObject slimeKiller;
    public float goldDelay;
    private float spawnGold = 0;
    private bool needToCheck = false;

    #region Unity Methods

    /// <summary>
    /// Pooled objects reuse this, so the timer and check reset on every enable.
    /// </summary>
    public void OnEnable()
    {
        spawnGold = 0;
        needToCheck = true;
    }

    public void Init(GameObject killer)
    {
        slimeKiller = killer;
    }

    public void Update()
    {
        //spawn a gold slime
        if (spawnGold > goldDelay && needToCheck)
        {
            // Cleared before any early return, so the drop is rolled at most once per explosion.
            needToCheck = false;

            if (slimeKiller == null)
            {
                return;
            }

            //percentage chance to get it
            if (UnityEngine.Random.Range(0, 100) < 5 || GameManager.Instance.GetLevel() =="Tutorial2")
            {
                GameObject goldslime = ObjectPools.Instance.GetPooledObject("GoldSlime");
                if (goldslime == null)
                {
                    return;
                }
                goldslime.GetComponent<GoldSlime>().Init(slimeKiller);

                goldslime.transform.position = this.transform.position;
                goldslime.transform.rotation = Quaternion.identity;
                goldslime.SetActive(true);
                if (GameManager.Instance.GetLevel() == "Tutorial2")
                {
                    Tutorial2Manager.Instance.NextStep(5);
                }
            }
        }

        spawnGold += Time.deltaTime;
        // Includes child systems; disable only when every particle has finished.
        if (!_system.IsAlive(true))
        {
            gameObject.SetActive(false);
        }
    }

    #endregion
}
