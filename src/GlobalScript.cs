/*
 * Holds a scene-wide singleton with references to the hero, equipment table and inventory window.
 * initGlobal needs PlayerManager.use to be ready; it fills the hero reference when unassigned and
 * records the persistent data path.
 */
using UnityEngine;
using urand = URandom;

public class GlobalScript : MonoBehaviour {
	public static GlobalScript use;
	
	public GameObject InvInfoWindow;
	
	public WarriorScript heroscript;
	
	public Transform healthPotionManager;
	
	private urand.ShuffleBagCollection<float> thebag;
	private UnityRandom urand = new UnityRandom();
	
	public EquipmentContainer equipment_table_container;
	
	
	private string strOutput1 = string.Empty;
	private string strOutput2 = string.Empty;
	
	private string PATH_FOR_SAVE;
	
	void Awake() {
		if(use)
		{
			Debug.LogWarning("Only one instance of the GlobalScript script in a scene is allowed");
			return;
		}
		use = this;
	}
	
	void Start () {}
	
	public void initGlobal()
	{
		if(heroscript == null)
		{
			heroscript = PlayerManager.use.mPlayer.GetComponent<WarriorScript>();
			
		}
		
		PATH_FOR_SAVE = Application.persistentDataPath;
	}
}
