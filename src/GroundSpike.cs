/*
 * Damages a player standing in this trigger. Entry by the player object stores it and calls
 * damagePlayer at once, which sends an ApplyDamage message with hit rating 15 and damage 1. Exit
 * clears the target and cancels the pending call.
 */
using UnityEngine;

public class GroundSpike : MonoBehaviour
{
    private bool isPlayerHit;
    private GameObject target;
    private float damagePulse = 2f;

    // Use this for initialization
    void Start()
    {
    }

    void damagePlayer()
    {
        if (target != null)
        {
            EnemyDamageVO dmgVO = new EnemyDamageVO();
            dmgVO.target = target;
            int hitRating = 15;
            dmgVO.damageData = new int[]{ hitRating, 1 };
            target.SendMessage("ApplyDamage", dmgVO, SendMessageOptions.DontRequireReceiver);
            // The method reschedules itself every damagePulse seconds, 2 by default, until target
            // is null or CancelInvoke runs.
            Invoke("damagePlayer", damagePulse);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name.Equals("hero(Clone)") && other.gameObject.tag.Equals("Player") && !isPlayerHit)
        {
            isPlayerHit = true;
            target = other.gameObject;
            Invoke("damagePlayer", 0f);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name.Equals("heroHitBox") && other.gameObject.tag.Equals("Player") && isPlayerHit)
        {
            isPlayerHit = false;
            target = null;
            CancelInvoke();
        }
    }
}
