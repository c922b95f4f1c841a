/// <summary>
/// Fixed display names for reward sources: coin collection and the top three places.
/// </summary>
public static class RewardDescriptors
{
    public static readonly string CoinCollect = "Coin Collect";
    public static readonly string FirstPlace = "First Place";
    public static readonly string SecondPlace = "Second Place";
    public static readonly string ThirdPlace = "Third Place";
}
