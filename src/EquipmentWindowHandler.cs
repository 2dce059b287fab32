using UnityEngine;

/// <summary>
/// Inspector reference of InvInfoWIndow; the window never calls into it.
/// </summary>
public class EquipmentWindowHandler : MonoBehaviour
{
}
