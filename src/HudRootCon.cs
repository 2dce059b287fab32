/*
 * Exposes the GameObject it sits on through a static field set in Awake.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Root")]
public class HudRootCon : MonoBehaviour
{
    public static GameObject go;

    void Awake() { go = gameObject; }
}
