/*
 * Holds one global static flag, false by default, readable from anywhere.
 */
using UnityEngine;
public static class SevenDebug {
	public static bool DEBUG = false;
}
