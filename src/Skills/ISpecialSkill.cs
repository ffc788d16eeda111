/*
 * Marks skills whose effect scales with a level that can be set.
 */
namespace Assets.Scripts.Skills
{
	public interface ISpecialSkill
	{
		int SkillLevel{get;set;}
	}
}
