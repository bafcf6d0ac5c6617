namespace Pool.Rules {
	/// HotSeat is the game against the computer (the Tournament button).
	public enum GameMode { HotSeat, PassAndPlay, Practice }
}
