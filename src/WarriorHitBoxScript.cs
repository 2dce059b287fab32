using UnityEngine;

public class WarriorHitBoxScript : MonoBehaviour
{

    public WarriorScript parentScript;

    /// <summary>
    /// Runs every physics step while overlapping, so the duplicate check keeps each enemy in
    /// targets once.
    /// </summary>
    void OnTriggerStay(Collider trigger)
    {
        if (!parentScript.isAttacking && trigger.gameObject.tag == "enemyHitBox") // If the warrior's current attack isn't playing and something is colliding with his punch hit box
        {
            parentScript.playAttackAnim(); // Initiate attack animation
        }

        // Enemies are tracked by root object, so several hit box colliders on one enemy count as
        // one target.
        if (trigger.gameObject.tag == "enemyHitBox" && !parentScript.isInTargetsArray(trigger.transform.root.gameObject, parentScript.targets)) // If the warrior collides with an enemy's hitbox and the enemy is not already in the targets array
        {
            parentScript.targets.Add(trigger.transform.root.gameObject); // Add the enemy to the list of targets
        }
    }

    /// <summary>
    /// Leaving any enemy hit box cancels the attack in progress, even if other targets remain in
    /// reach.
    /// </summary>
    void OnTriggerExit(Collider trigger)
    {
        if (trigger.gameObject.tag == "enemyHitBox") // If the warrior moves away from the enemy's hitbox
        {
            if (parentScript.isAttacking) // If the warrior is currently attacking
            {
                parentScript.cancelAttackAnimation(); // Cancel current attack animation
            }

            parentScript.removeInArray(trigger.transform.root.gameObject);
        }
    }

}
