namespace Pool.AI
{
    /// The difficulty slider's levels, 0..4.
    public enum AIDifficulty { VeryEasy, Easy, Normal, Hard, VeryHard }
}
