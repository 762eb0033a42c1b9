using UnityEngine;

/// <summary>
/// Relays animation callbacks to the building being eaten.
/// </summary>
public class SlimeEat : MonoBehaviour
{
    public Animator animator;
    public Targetable building;
    public string eatingSoundName;

    public void DestroyBuilding()
    {
        SFXManager.Instance.PlayClip(eatingSoundName);
        animator.SetBool("SlimeEat", true);
    }

    /// <summary>
    /// Clears the SlimeEat flag before the building is destroyed.
    /// </summary>
    public void Destroyed()
    {
        animator.SetBool("SlimeEat", false);
        building.Destroyed();
    }

    public void FadeoutStart()
    {
        building.FadeoutStart();
    }

    public void FadeoutMiddle()
    {
        building.FadeoutMiddle();
    }
    public void FadeoutEnd()
    {
        building.FadeoutEnd();
    }

    public void PlayWideBiteSound()
    {
        SFXManager.Instance.PlayClip("WideBite");
    }

    public void PlayWideBurpSound()
    {
        SFXManager.Instance.PlayClip("WideBurp");
    }
}
