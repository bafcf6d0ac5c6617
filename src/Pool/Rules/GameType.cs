/*
 * Lists the kinds of game, from eight-ball to speed pot, one value each.
 */
namespace Pool.Rules {
	public enum GameType {
		GT_EIGHTBALL,
		GT_NINEBALL,
		GT_SNOOKER,
		[System.Obsolete("Three-cushion billiards has no table or rules.")]
		GT_3CUSHIONBILLIARDS,
		GT_TRICKSHOTS,
		GT_FREESHOTS,
		GT_SPEEDPOT
	}
}
