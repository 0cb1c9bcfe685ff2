//게임이 끝난 이유 
public enum GameEndReason
{
	StageSuccess,
	TimeOver,
}
