/*
 * Every method here has an empty body, so the component does nothing.
 */
using UnityEngine;
public class IABManager : MonoBehaviour
{
	
	// Use this for initialization
	void OnEnable()
	{
	}
	
	void OnDisable()
	{
	}
	
	void Start()
	{
	}
	
	public void InitOpenIAB()
	{
	}
	
	public void TestPurchaseAndroid()
	{
	}
}
