//앱의 진행 상태 
public enum GameState
{
	None,
	FirstRunOfApp,
	TitleScreen,
	MissionStarted,
}
