using UnityEngine;

/// <summary>
/// Marks the player as standing in a portal and records the destination area; the travel itself
/// happens on the player's side.
/// </summary>
public class WarpPointManager : MonoBehaviour {

    public int area_id; // The area identifier for the NextLevel script

    private WarriorScript ws;

    void OnTriggerStay(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player") // If the player is inside the warp point
        {
            // The warrior component is looked up on the root object, since the trigger may be a
            // child collider.
            ws = trigger.transform.root.gameObject.GetComponent<WarriorScript>();
            ws.targetAreaID = area_id; // Store which area you want to go to based on the NextLevel script area id
            ws.isInPortal = true; // Tell the warrior script to wait for you to press the E key
        } 
    }

    /// <summary>
    /// Relies on ws set during OnTriggerStay.
    /// </summary>
    void OnTriggerExit(Collider trigger)
    {
        if (trigger.gameObject.tag == "Player") // If the player leaves the warp point
        {
            if (ws.isInPortal == true)
            {
                ws.isInPortal = false;
            }
        }
    }
}
