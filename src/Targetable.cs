/*
 * Represents a damageable building. TakeDamage lowers its health and shows damage-stage objects as
 * the health percentage falls. Once health reaches zero, it notifies AttackManager and hands the
 * building to SlimeEat for destruction. The three fade methods step the building and its stage
 * sprites through alpha 0.7, 0.4 and 0. Destroyed removes it from the level list and deactivates
 * it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Targetable : MonoBehaviour {

    /************************
     * Handle attack
     */
    public void TakeDamage(float damage)
    {

        Heatlh.Value -= damage;
        // Every hit, however small, clears GameManager's perfect flag.
        GameManager.Instance.perfect = false;
        if (DmgAnimations.Count > 0)
        {
            // The stages split the health evenly. For example, 3 stages gives step 25, and stage
            // i shows once health falls below 25*i percent.
            int step = 100 / (DmgAnimations.Count + 1);
            // With integer division, two stages give step 33, so they show below 33 and 66
            // percent. Stages are only switched on here, never off, so regained health does not
            // hide them.
            for (int i = 1; i <= DmgAnimations.Count; i++)
            {
                if (Heatlh.Value / Heatlh.MaxValue * 100 < step * i)
                {
                    DmgAnimations[i - 1].SetActive(true);
                }
            }
        }

        // Any health above zero clears destroyed, so a building brought back above zero can be
        // destroyed again later.
        if(Heatlh.Value > 0)
        {
            destroyed = false;
            return;
        }
        
        // The destroyed guard runs the destruction once per drop to zero or below. Further hits
        // while at or under zero do nothing more.
        if (!destroyed) {
            destroyed = true;
            AttackManager.Instance.TargetableDestroyed();
            slimeEat.DestroyBuilding();
        }
    }

    public BuildingHealth Heatlh;
    public bool destroyed;
    public SlimeEat slimeEat;
    public SpriteRenderer sprite;
    public List<GameObject> DmgAnimations;
    public Sprite prizeSprite;

    public void FadeoutStart()
    {
        // Each fade step sets the main sprite and every stage sprite to white at the same alpha,
        // so every stage object needs a SpriteRenderer.
        sprite.color = new Color(1, 1, 1, 0.7f);
        for (int i = 0; i < DmgAnimations.Count; i++)
        {
            DmgAnimations[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.7f);
        }
    }

    public void FadeoutMiddle()
    {
        sprite.color = new Color(1, 1, 1, 0.4f);
        for (int i = 0; i < DmgAnimations.Count; i++)
        {
            DmgAnimations[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0.4f);
        }
    }

    public void FadeoutEnd()
    {
        sprite.color = new Color(1, 1, 1, 0f);
        for (int i = 0; i < DmgAnimations.Count; i++)
        {
            DmgAnimations[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0f);
        }
    }

    public void Destroyed()
    {
        // Removes this object from LevelManager's building list, reports the destruction to
        // AttackManager and deactivates the object.
        LevelManager.Instance.buildingsInLevel.Remove(this.gameObject);
        AttackManager.Instance.TargetableDestroyed();

        this.gameObject.SetActive(false);
    }

    public Sprite outline;
    public void ShowOutline()
    {
        // Swaps in the outline sprite and turns off the 2D collider.
        sprite.sprite = outline;
        this.gameObject.GetComponent<Collider2D>().enabled = false;
    }
}
