using UnityEngine;
using UnityEngine.Analytics;

public class Silo : Targetable {

    public float ReloadTime;
    public float ReloadTimeMax;
    public GameObject Missile;
    public Animator myAnimation;

    #region Properties
    /// <summary>
    /// Ready once ReloadTime reaches ReloadTimeMax; ShootAt resets it to zero.
    /// </summary>
    public bool CanFire
    {
        get
        {
            if (ReloadTime >= ReloadTimeMax)
            {
                return true;
            }
            else
                return false;
        }
    }
    #endregion

    public void ShootAt(Vector3 point)
    {
        if (!CanFire)
        {
            return;
        }

        // A frozen game blocks firing without spending the reload.
        if (GameManager.Instance.frozen)
        {
            return;
        }

        //Launches a MISSILE patj
        GameObject missile = ObjectPools.Instance.GetPooledObject("newsilomissile");
        // Every missile is in flight: the silo keeps its reload.
        if (missile == null)
        {
            return;
        }
        ReloadTime = 0;
        // Spawn two units above the silo.
        missile.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 2, this.transform.position.z);
        missile.transform.rotation = this.transform.rotation;
        SiloMissile tempMissile = missile.GetComponent<SiloMissile>();
        // Init before SetActive so the missile has its target when enabled.
        tempMissile.Init(point);
        missile.SetActive(true);

        SFXManager.Instance.PlayClipPitch("missileLaunching", 0.8f, 1.0f);
    }

    // Update is called once per frame
    public void Update()
    {
        if (CanFire)
        {
            return;
        }

        // Reload runs at double speed: with ReloadTimeMax 3, the silo is ready 1.5 seconds after
        // firing.
        ReloadTime += Time.deltaTime * 2;
    }

    public void SiloStepSound()
    {
        SFXManager.Instance.PlayClip("MrMissileRun");
    }

    public void SetIdle()
    {
        myAnimation.SetBool("idle", true);
    }
}
