/// <summary>
/// A skill definition, looked up by skill_id in SkillManager.skill_list.
/// </summary>
public class Skill
{
	public int skill_id;
	/// <summary>
	/// Cooldown in seconds; must be above zero.
	/// </summary>
	public float skillCD;
	/// <summary>
	/// Seconds between the cast and the skill's effect.
	/// </summary>
	public float skillCastTime;
	
	public Skill(int skill_id, float skillCD, float skillCastTime)
	{
		this.skill_id = skill_id;
		this.skillCD = skillCD;
		this.skillCastTime = skillCastTime;
	}
}
