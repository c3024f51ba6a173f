// Grows when rained on, by its animator's trigger
public class DeadTree : RainableAnimationTrigger
{
}
