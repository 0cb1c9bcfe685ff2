/*
 * Supplies fixed in-game text for mode titles, mode descriptions and intro synopsis pages in
 * Korean, Japanese or English. Three parallel arrays hold the same entries in the order of the
 * which enum, so an enum value cast to int indexes the text directly. Msg chooses an array from
 * the device's system language on first use and caches it, and setLang can replace that choice by
 * name at any time.
 */
using UnityEngine;

public static class InGameMsg
{
	/// <summary>
	/// The position of each value must match its string's position in all three arrays; a new value
	/// needs an entry at the same index in each.
	/// </summary>
	public enum which
	{
		modTitle_GoingDown = 0,
		modTitle_EnemyKill,
		modTitle_TimeAttack,
		modTitle_Survival,

		modDesc_GoingDown,
		modDesc_EnemyKill,
		modDesc_TimeAttack,
		modDesc_Survival,

		intro_Synopsis1,
		intro_Synopsis2,
		intro_Synopsis3,
		intro_Synopsis4,
	}

	// Ungly code for easy designing
	static string[] mMsgPtr = null;
	static string[] mMsgKo = new string[]{
		"던젼 순찰",
		"던젼 청소",
		"던젼 타임어택 레이스",
		"살아남기",
		
		"관광용 던젼을 점검한다.\n\n출구까지 이동하면서 던젼 상태를 확인하자.",
		"던젼의 적을 모두 제거\n\n던젼에 서식하는 몬스터를 청소한다.",
		"레이스용 던젼 검사\n\n레이스용 던젼을 가장 빠르게 통과한다.",
		"던젼에서 살아남기\n새로운 관광 던젼의 기능을 베타 테스트한다.",
		
		"[던젼 탐험가]가 되고 싶은 [폴보이(가명)].\n\n\n[던젼 탐험가]가 되기 위해서는\n\n끝없는 훈련과 동료가 되기 위한 자질 증명\n\n그리고\n\n모험을 위한 돈이(!) 필요하다.",
		
		"생계를 위해서\n\n[던젼 탐험가]가 되기 위해서\n\n우선은 일를 해서 돈을 모아야 한다.",
		
		"[탐험가]의 경력의 시작인\n\n[놀이용 던젼]을 점검하는\n\n위험한(?) 아르바이트를 시작하는데...",
		
		"아르바이트에서 살아 남아\n\n[던젼 탐험가]가 될 수 있을 것인가?"};
	
	static string[] mMsgJp = new string[]{
		"トンジョン巡回査察",
		"トンジョン清掃",
		"トンジョンタイムアタックレース",
		"生き残り",

		"観光用トンジョンを点検する。\n\n出口まで移動してトンジョン状態を確認しよう。",
		"トンジョンの少ない皆除去\n\nトンジョンに棲息するモンスターを清掃する。",
		"レース用トンジョン検査\n\nレース用トンジョンを最も速く通過する。",
		"トンジョンで生き残り\n\n新しい観光トンジョンの機能をベータ テストする。",

		"[トンジョン探検家]がなりたい[ポルボイ(仮名)]\n\n\n[トンジョン探検家]がなるためには\n\n限りない訓練と同僚になるための資質証明と\n\nそして\n冒険のためお金が(!)必要だ。",

		"生計のために\n\n[トンジョン探検家]がなるために\n\n先ずはイルルルしてお金を集めなければならない。",

		"[探検家]がなるための第一歩で\n\n[遊び用トンジョン]を点検する\n\n危険な(?)アルバイトを始めるけれど...",

		"アルバイトで生き残って\n\n[トンジョン探検家]ができるだろうか?"};
	static string[] mMsgEn = new string[]{
		"Dungeon Patrol",
		"Dungeon Cleanup",
		"Dungeon Time Attack Race",
		"Survival",
		
		"Inspect the tourist dungeon.\n\nCheck the dungeon's condition on your way to the exit.",
		"Remove every enemy in the dungeon\n\nClean out the monsters living in the dungeon.",
		"Racing dungeon check\n\nGet through the racing dungeon as fast as you can.",
		"Survive the dungeon\nBeta-test the features of the new tourist dungeon.",
		
		"[Polboy (alias)] wants to become a [Dungeon Explorer].\n\n\nTo become a [Dungeon Explorer]\n\nhe needs endless training, proof that he is fit to be a companion\n\nand\n\nmoney (!) for adventures.",
		
		"To make a living,\n\nto become a [Dungeon Explorer],\n\nhe first has to work and save money.",
		
		"As the first step of an [Explorer]'s career\n\nhe starts a dangerous (?) part-time job\n\ninspecting an [amusement dungeon]...",
		
		"Will he survive the part-time job\n\nand become a [Dungeon Explorer]?"};
	// End of ungly code

	public static string[] Msg
	{
		get
		{
			// Null means no language has been chosen yet, so the system language is read only
			// once.
			if( mMsgPtr == null )
			{
				if( Application.systemLanguage == SystemLanguage.Korean )
				{
					mMsgPtr = mMsgKo;
				}
				else if( Application.systemLanguage == SystemLanguage.Japanese )
				{
					mMsgPtr = mMsgJp;
				}
				else
				{
					mMsgPtr = mMsgEn;
				}
			}
			
			return mMsgPtr;
		}
	}

	public static void setLang( string lang_ )
	{
		// Exact, case-sensitive match against the SystemLanguage names. Any other string,
		// including null, selects English.
		if( lang_ == "Korean" )
		{
			mMsgPtr = mMsgKo;
		}
		else if( lang_ == "Japanese" )
		{
			mMsgPtr = mMsgJp;
		}
		else
		{
			mMsgPtr = mMsgEn;
		}
	}
	
	public static string get( which type_ )
	{
		// Example: which.modDesc_GoingDown is 4, giving the fifth string of the active array.
		// Out-of-range values throw.
		return Msg[(int)type_];
	}
}
