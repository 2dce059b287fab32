using System.Collections.Generic;

/// <summary>
/// Every skill in the game. Ids 1 and 2 are the hero's shockwave skills; 101 to 103 are the skills
/// enemies list in their skill_id arrays.
/// </summary>
public class SkillManager
{
	public List<Skill> skill_list;
	
	public SkillManager()
	{
		skill_list = new List<Skill>{
			// hero: shockwave (action button 1), heavy shockwave (action button 2)
			new Skill(1, 4f, 0.5f),
			new Skill(2, 8f, 0.8f),
			// enemies: melee smash, ranged shot, boss vanish
			new Skill(101, 6f, 0.5f),
			new Skill(102, 8f, 0.5f),
			new Skill(103, 12f, 1f)
		};
	}
}
