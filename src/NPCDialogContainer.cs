using System.Collections.Generic;

/// <summary>
/// N P C dialog container. contains all the npc data.
/// </summary>
public class NPCDialogContainer {
	
	/// <summary>
	/// The npc_list.
	/// </summary>
	public List<NpcVO> npc_list = new List<NpcVO>(2){
		new NpcVO(1, "Anya Thundershield", "npc_sprite_anya", new string[]{"Hello, how are you today?", "Hmm I still can't find my comb in these fields"}),
		new NpcVO(2, "Sarah Kerrigan", "npc_sprite_sarah", new string[]{"I am the queen of swarm?\nLong shall I live.", "I will have my revenge no matter what happens Raynor."})
	};
}
