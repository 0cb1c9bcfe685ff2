//----------------------------------------------
public class ItemUsingState
{
    public bool whip_On;
    public bool continue_On;

    public ItemUsingState()
    {
    }

    /// <summary>
    /// Puts both flags back to false, the same state a new instance starts in.
    /// </summary>
    public void resetAll()
    {
        whip_On = false;
        continue_On = false;
    }
}
