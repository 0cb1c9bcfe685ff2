/// <summary>
/// Three flags marking a new best score, today's best, or newAvtScore.
/// </summary>
public class InstantStat
{
	#region Score
	// score
    public bool newBestScore;
    public bool newTodayBestScore;
    public bool newAvtScore;
    #endregion
}
