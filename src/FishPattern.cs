/// <summary>
/// Holds a set of fish colors: an array, a target and two choices. Each is kept in a public field
/// exactly as passed to the constructor, so the array is shared, not copied.
/// </summary>
public class FishPattern
{
    public UIFishComponent.EFishColor[] FishAy;
    public UIFishComponent.EFishColor TargetFish;
    public UIFishComponent.EFishColor Choice1;
    public UIFishComponent.EFishColor Choice2;

    public FishPattern(UIFishComponent.EFishColor[] fishAy, UIFishComponent.EFishColor targetFish, UIFishComponent.EFishColor choice1, UIFishComponent.EFishColor choice2)
    {
        FishAy = fishAy;
        TargetFish = targetFish;
        Choice1 = choice1;
        Choice2 = choice2;
    }
}
