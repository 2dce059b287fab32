using UnityEngine;

/// <summary>
/// This is only an extension of the enemy. We are going to get collision in here 
/// and pass it upward to the enemy script to do with what it wants.
/// </summary>

public class BaseEnemyTargetBox : MonoBehaviour
{
    /// <summary>
    /// Forwards trigger events from the child collider to the enemy.
    /// </summary>
    public BaseEnemyScript script;
    /// <summary>
    /// Stay fires every physics step, but insideHeroHitBox only sets a flag, so repeat calls do no
    /// harm.
    /// </summary>
    void OnTriggerStay(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player")
        {
            script.insideHeroHitBox();
        }
    }

    void OnTriggerExit(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player")
        {
            script.outsideHeroHitBox();
        }
    }

    public void HTApplyDamage(PlayerDamageVO damage_data)
    {
        script.ApplyDamage(damage_data);
    }
}
