/// <summary>
/// Special bosses, in the case order of BossController.SpawnSpecialBoss.
/// </summary>
public enum BossSpecialType
{
	FROG,
	SNOWMAN,
	SKELETON,
	DUPLICATEBOSS,
	TINYBOSS
}
