/*
 * Keeps the game's persistent state in static holders on gameData. The static constructor creates
 * them once, and any code reaches them as gameData.coinDt, gameData.userData and so on. Nested
 * classes each own one area: score statistics, coins kept as number strings, diamonds, item
 * counts, upgrade levels, shop ad cooldowns, and user and session records. Each changes its own
 * fields through small methods. gameDataSaveLoad serializes each holder with JsonUtility into one
 * JSON object, with one key per holder, and writes it through NGUITools. Loading overwrites fields
 * on the existing instances in place. Only public fields and private fields marked SerializeField
 * reach the file.
 */
using UnityEngine;
using System;

/// <summary>
/// 게임 데이터를 모두 정의하는 클래스
/// 
/// 거의 모든 게임 데이터가 Static으로 정의되어있다
/// </summary>
public class gameData 
{

  public gameData()
    {

    }

    /// <summary>
    /// Runs once, before the first use of any static member. Loading later overwrites these same
    /// instances and never replaces them, so references cached elsewhere stay valid.
    /// </summary>
    static gameData()
    {
        coinDt = new CoinData();
        diaDt = new DiaData();
        invenDt = new InventoryData();
        playerLeveldt = new PlayerLevelData();
        shopDt = new ShopData();
        userData = new UserData();
        instPlayData = new InstantGamePlayData();
    }


    private const int initialValue = 1;

    public static CoinData coinDt;
    public static DiaData diaDt;
    public static InventoryData invenDt;
    public static PlayerLevelData playerLeveldt;
    public static ShopData shopDt;
    public static UserData userData;
    public static InstantGamePlayData instPlayData;
    

    /// <summary>
    /// gameData.userData.score 에서 옮김.
    /// </summary>
    [Serializable]
    public class ScoreData
    {
        /// <summary>
        /// These public counters are saved as part of the userData section, through UserData.score.
        /// </summary>
        public int TotalBestScore;
        public int FinalScore;
        public int MinScore;
        public int ScoreSum;
        public int AverageScore;
        public int PrevTodayBestScore;
        public int PlayingCount;
        public int PlayedStageCount;
        public int TodayBestScore;
        public int bonusTimeAddingCount;
        public float bonusTimeSum;
        /// <summary>
        /// The initializer value is replaced by the constructor, and then by any saved value on
        /// load.
        /// </summary>
        public int LeftPlayCountForAD = 3;

        public int CurrentScore;
        public int PrevStageScore;             // 전 스테이지 점수

        /// <summary>
        /// Neither field is public or marked SerializeField, so JsonUtility skips both. The record
        /// flags start fresh only when a ScoreData is constructed.
        /// </summary>
        InstantStat mInstStat;
        bool mDayChanged;                       // 날짜가 변경되었는가??

        public bool DayChanged
        {
            get
            {
                return mDayChanged;
            }
        }

        public void setDayChangedFlag(bool nb_)
        {
            mDayChanged = nb_;
        }

        public ScoreData()
        {
            // The integer Random.Range excludes its maximum, so this gives 1 or 2.
            LeftPlayCountForAD = UnityEngine.Random.Range(1, 3);

            mInstStat = new InstantStat();
        }

        /// <summary>
        /// This method increments PlayedStageCount itself, so calling incPlayedStageCount for the
        /// same stage as well counts it twice. Records are always stored. The one-shot flags are
        /// raised only when PlayingCount is at least 2, so in games 0 and 1 they stay false. Once
        /// raised, a flag stays true for the life of the object.
        /// </summary>
        public void updateData_onEveryTurn()
        {
            PlayedStageCount++;
            bool bPlayVisible = PlayingCount >= 2;

            if (bPlayVisible == true)
            {
                //  점수 신기록 전에 내 평균 점수가 갱신된다면?? 
                if (mInstStat.newAvtScore == false && AverageScore == CurrentScore)
                {
                    mInstStat.newAvtScore = true;
                }
            }

            FinalScore = CurrentScore;

            // 점수 최고 기록 갱신
            if (CurrentScore > TotalBestScore)
            {
                // The best score is updated whether or not the flag can be raised.
                TotalBestScore = CurrentScore;

                if (mInstStat.newBestScore == false)
                {
                    if (bPlayVisible == true)
                    {
                        mInstStat.newBestScore = true;
                    }
                }
            }

            // 오늘의 최고 기록일 경우
            if (CurrentScore > TodayBestScore)
            {
                TodayBestScore = CurrentScore;

                // PrevTodayBestScore only ratchets upward. Nothing in ScoreData lowers it.
                if (TodayBestScore > PrevTodayBestScore)
                {
                    PrevTodayBestScore = TodayBestScore;
                }

                if (mInstStat.newTodayBestScore == false)
                {
                    if (bPlayVisible == true)
                    {
                        mInstStat.newTodayBestScore = true;
                    }
                }
            }

            // 최소 점수
            if (CurrentScore < MinScore)
            {
                MinScore = CurrentScore;
            }
        }

        /// <summary>
        /// Divides by PlayingCount as it stands at the call, with integer division. For example,
        /// ScoreSum 250 and PlayingCount 3 give an AverageScore of 83, and the remainder is
        /// dropped. Below two games the average is left unchanged.
        /// </summary>
        public void updateData_onGameFinish()
        {
            ScoreSum += CurrentScore;

            if (PlayingCount >= 2)
            {
                AverageScore = ScoreSum / PlayingCount;
            }

            // 점수 갱신 팝업 창을 호출해야 함.
            uiReact.reportOtherBestScore.Invoke();
        }

        public void addScore(int score_)
        {
            // Only accumulates. Nothing in ScoreData resets CurrentScore.
            CurrentScore += score_;
        }

        public void incPlayingCount()
        {
            PlayingCount++;
        }

        public void incPlayedStageCount()
        {
            PlayedStageCount++;
        }

        // PlayingCount 를 감소시키고, 기준이 되면 광고 호출.
        public  bool decPlayingCountForAD()
        {
            // Starting from 1, the first call gives 0 and returns false. The next gives -1 and
            // returns true only if PlayedStageCount exceeds 6. If not, the counter keeps sinking,
            // and the first call made after stage 6 fires.
            LeftPlayCountForAD--;

            if (LeftPlayCountForAD < 0 && PlayedStageCount > 6)
            {
                // The integer Range excludes 4, so the next countdown is 2 or 3.
                LeftPlayCountForAD = UnityEngine.Random.Range(2, 4);    // 2~3 플레이 중 하나

                return true;
            }

            return false;
        }

        public bool isNewBestScore()
        {
            return mInstStat.newBestScore;
        }
    }

    [Serializable]
    public class CoinData
    {
        // ---------- Save ---------- //
        public ulong getCoin;
        /// <summary>
        /// Moved only by RenewalBestGetCoin, and only when getCoin is strictly larger. An equal
        /// value returns false.
        /// </summary>
        public ulong bestGetCoin;

        /// <summary>
        /// Coin amounts and costs are stored as strings. Additions go through
        /// B2_CoinNotation.PlusNumString, and the strings are saved unchanged.
        /// </summary>
        public string holdingCoin = string.Empty;

        // 코인 강화비용
        public string ballReinforceCost = string.Empty;
        public string ballCountReinforceCost = string.Empty;
        public string BarReinforceCost = string.Empty;
        public string miniGunReinforceCost = string.Empty;
        public string rocketReinforceCost = string.Empty;
        public string machineReinforceCost = string.Empty;
        public string lazerReinforceCost = string.Empty;
        public string randomBoxCost = string.Empty;

        public string shopGetCoinValueByDia = string.Empty;
        // ---------- Save ---------- //

        public CoinData()
        {
        }

        // 신기록 갱신 여부 리턴
        public bool RenewalBestGetCoin()
        {
            if (getCoin > bestGetCoin)
            {
                bestGetCoin = getCoin;
                return true;
            }
            return false;
        }

        public void CoinReset()
        {
            // Clearing to an empty string restores the same value the field starts with.
            holdingCoin = string.Empty;
        }

        public void AddCoin(ulong _getCoin)
        {
            // The ulong overload converts to a decimal string and then takes the same path as the
            // string overload.
            holdingCoin = B2_CoinNotation.PlusNumString(holdingCoin, _getCoin.ToString());
        }

        public void AddCoin(string _getCoin)
        {
            holdingCoin = B2_CoinNotation.PlusNumString(holdingCoin, _getCoin);
        }
    }

    [Serializable]
    public class DiaData
    {
        public ulong holdingDia;
        public ulong getDia;
        /// <summary>
        /// UserData.checkDayInfo sets this to 5 when the calendar day changes.
        /// </summary>
        public int freeDiaCount;

        // 무기 해금에 필요한 잠금비용
        public ulong rocketUnlockCost = 0;
        public ulong machineUnlockCost = 0;
        public ulong lazerUnlockCost = 0;

        public DiaData()
        {
        }

        public void diaReset()
        {
            // Only holdingDia is cleared. getDia, freeDiaCount and the unlock costs are kept.
            holdingDia = 0;
        }

        public void AddDia(ulong _getDia, double _AdditionalPersent = 0)
        {
            // The bonus is computed as a double and truncated by the ulong cast. For example, 333
            // with 10 percent adds 33.3, truncated to 33, for 366 in total. A percentage of 0 adds
            // nothing.
            holdingDia += _getDia + (ulong)(_getDia * _AdditionalPersent * 0.01);
        }
    }

    [Serializable]
    public class InventoryData
    {
        public int ranItemNum;
        public int canonItemNum;

        public InventoryData()
        {
        }

        public void addRanItemNum(int _addNum)
        {
            // Passing a negative amount spends items. The total is clamped at 0 rather than going
            // negative.
            ranItemNum += _addNum;

            if (ranItemNum < 0)
            {
                ranItemNum = 0;
            }
        }

        public void addCanonItemNum(int _addNum)
        {
            canonItemNum += _addNum;

            if (canonItemNum < 0)
            {
                canonItemNum = 0;
            }
        }

    }

    [Serializable]
    public class PlayerLevelData
    {
        /// <summary>
        /// Used as the JSON key for this section by both save and load. A different value would
        /// stop existing save files from finding their level data.
        /// </summary>
        public readonly string dataName = "playerLeveldt";

        // 아이템 레벨
        public int ballDmgLevel = 1;
        public int ballCountLevel = 1;
        public int barScaleLevel = 1;
        public int miniGunLevel = 1;
        public int rocketLevel = 1;
        public int machineGunLevel = 1;
        public int lazerLevel = 1;

        // 아이템 강화 레벨
        [SerializeField] int rocketReinLevel = 1;
        [SerializeField] int machineGunReinLevel = 1;
        [SerializeField] int lazerReinLevel = 1;

        public int GSRocketReinLevel
        {
            get
            {
                return rocketReinLevel;
            }

            set
            {
                rocketReinLevel = value;
            }
        }

        public int GSMachineGunReinLevel
        {
            get
            {
                return machineGunReinLevel;
            }

            set
            {
                machineGunReinLevel = value;
            }
        }

        public int GSLazerReinLevel
        {
            get
            {
                return lazerReinLevel;
            }

            set
            {
                lazerReinLevel = value;
            }
        }

        public PlayerLevelData()
        {
        }

        public void addBallDmgLevel(int _addLevel)
        {
            ballDmgLevel += _addLevel;
        }

        public void addBallCountLevel(int _addLevel)
        {
            ballCountLevel += _addLevel;
        }

        public void addBarScaleLevel(int _addLevel)
        {
            barScaleLevel += _addLevel;
        }

        public void addMinigunLevel(int _addLevel)
        {
            miniGunLevel += _addLevel;
        }

        public void addRocketLevel(int _addLevel)
        {
            rocketLevel += _addLevel;
        }

        public void addMachineLevel(int _addLevel)
        {
            machineGunLevel += _addLevel;
        }

        public void addLazerLevel(int _addLevel)
        {
            lazerLevel += _addLevel;
        }

        /// <summary>
        /// Resets only the three weapon levels. UpgradeReset covers the other four, and neither
        /// touches the reinforcement levels.
        /// </summary>
        public void ItemLevelReset()
        {
            rocketLevel = 1;
            machineGunLevel = 1;
            lazerLevel = 1;
        }

        public void UpgradeReset()
        {
            ballDmgLevel = 1;
            ballCountLevel = 1;
            barScaleLevel = 1;
            miniGunLevel = 1;
        }
    }


    [Serializable]
    public class MiniChallenge
    {
        // ---------- Save ---------- //
        public bool beginningStageClear;
        public bool firstChapterClear;
        public bool secondChapterClear;
        public bool thirdChapterClear;
        public bool fourthChapterClear;
        public bool fifthChapterClear;

        public bool fiftyStageClear;
        public bool tenUnderBlockBossClear;
        // ---------- Save ---------- //
        public MiniChallenge()
        {
        }
    }

    [Serializable]
    public class ShopData
    {
        public bool isRandomItemAver;               // AD.001 : 랜덤 아이템 광고가 활성화되면 5분 기다릴 필요 없이 넘어감.
        /// <summary>
        /// The minute and second values are countdown outputs written by the check methods. They
        /// are private and are not saved.
        /// </summary>
        int randomItemMinute;
        int randomItemSecond;
        /// <summary>
        /// Coroutine handles exist only at runtime and never go into the file.
        /// </summary>
        Coroutine crt_CheckRanItem;

        /// <summary>
        /// The start ticks are public and saved, so a cooldown survives a restart. They are
        /// compared against DateTime.Now, so they should come from the local clock.
        /// </summary>
        public long randomItemAverTimeStartTicks;
        TimeSpan randomItemAverTimeDiff;

        public bool isCanonItemAver;
        int canonItemMinute;
        int canonItemSecond;
        Coroutine crt_CheckCanonItem;

        public long canonItemAverTimeStartTicks;
        TimeSpan canonItemAverTimeDiff;

        // 개발자 요청으로 강제 지정
        float dmgWeaponRocketRein = 1;
        float dmgWeaponMachineRein = 1;
        float dmgWeaponLazerRein = 1;

        float rocketShootTermRein = 1;

        float machineDurTimeRein = 1;
        float machineShotPerSecondRein = 1;

        float lazerDurTimeRein = 1;
        float lazerShotPerSecondRein = 1;

        public int RandomItemMinute
        {
            get
            {
                return randomItemMinute;
            }

            set
            {
                randomItemMinute = value;
            }
        }

        public int RandomItemSecond
        {
            get
            {
                return randomItemSecond;
            }

            set
            {
                randomItemSecond = value;
            }
        }

        public Coroutine CRT_CheckRanItem
        {
            get
            {
                return crt_CheckRanItem;
            }

            set
            {
                crt_CheckRanItem = value;
            }
        }

        public float GSDmgWeaponRocketRein
        {
            get
            {
                return dmgWeaponRocketRein;
            }

            set
            {
                dmgWeaponRocketRein = value;
            }
        }

        public float GSDmgWeaponMachineRein
        {
            get
            {
                return dmgWeaponMachineRein;
            }

            set
            {
                dmgWeaponMachineRein = value;
            }
        }

        public float GSDmgWeaponLazerRein
        {
            get
            {
                return dmgWeaponLazerRein;
            }

            set
            {
                dmgWeaponLazerRein = value;
            }
        }

        public float GSRocketShootTermRein
        {
            get
            {
                return rocketShootTermRein;
            }

            set
            {
                rocketShootTermRein = value;
            }
        }

        public float GSMachineDurTimeRein
        {
            get
            {
                return machineDurTimeRein;
            }

            set
            {
                machineDurTimeRein = value;
            }
        }

        public float GSMachineShotPerSecondRein
        {
            get
            {
                return machineShotPerSecondRein;
            }

            set
            {
                machineShotPerSecondRein = value;
            }
        }

        public float GSLazerDurTimeRein
        {
            get
            {
                return lazerDurTimeRein;
            }

            set
            {
                lazerDurTimeRein = value;
            }
        }

        public float GSLazerShotPerSecondRein
        {
            get
            {
                return lazerShotPerSecondRein;
            }

            set
            {
                lazerShotPerSecondRein = value;
            }
        }

        public int CanonItemMinute
        {
            get
            {
                return canonItemMinute;
            }

            set
            {
                canonItemMinute = value;
            }
        }

        public int CanonItemSecond
        {
            get
            {
                return canonItemSecond;
            }

            set
            {
                canonItemSecond = value;
            }
        }

        public Coroutine CRT_CheckCanonItem
        {
            get
            {
                return crt_CheckCanonItem;
            }

            set
            {
                crt_CheckCanonItem = value;
            }
        }

        public ShopData()
        {
        }

        // 5분안 지났으면 아이템시작팩 슬롯 갱신, 아니면 쿨타임 알리기 위해 분 초 계산
        public void checkRandomAdverCoolTime()
        {
            // Does nothing once the slot is available. The flag stays true until StopCoolTimeCRT
            // or other code clears it.
            if (isRandomItemAver == false)
            {
                DateTime now = DateTime.Now;
                // Start ticks of 0 give a date in year 1, so the elapsed time far exceeds five
                // minutes and the slot opens at once.
                DateTime checkTime = new DateTime(randomItemAverTimeStartTicks);
                randomItemAverTimeDiff = now - checkTime;

                if (randomItemAverTimeDiff.TotalMinutes >= 5)
                {
                    isRandomItemAver = true;
                }
                else
                {
                    // The countdown is 300 seconds minus the elapsed time, with fractional seconds
                    // truncated. For example, 130 s elapsed leaves 170 s, which gives minute 2 and
                    // second 50.
                    randomItemSecond = (300 - (int)randomItemAverTimeDiff.TotalSeconds) % 60;
                    randomItemMinute = (300 - (int)randomItemAverTimeDiff.TotalSeconds) / 60;
                }
            }
        }

        // 5분안 지났으면 강화아이템 슬롯 갱신, 아니면 쿨타임 알리기 위해 분 초 계산
        public void checkCanonAdverCoolTime()
        {
            // Same cooldown logic as the random-item check, using the canon-item fields.
            if (isCanonItemAver == false)
            {
                DateTime now = DateTime.Now;
                DateTime checkTime = new DateTime(canonItemAverTimeStartTicks);
                canonItemAverTimeDiff = now - checkTime;

                if (canonItemAverTimeDiff.TotalMinutes >= 5)
                {
                    isCanonItemAver = true;
                }
                else
                {
                    canonItemSecond = (300 - (int)canonItemAverTimeDiff.TotalSeconds) % 60;
                    canonItemMinute = (300 - (int)canonItemAverTimeDiff.TotalSeconds) / 60;
                }
            }
        }


        /// <summary>
        /// Unity stops a coroutine only through the MonoBehaviour that started it, so both
        /// coroutines must have been started on gameGlobal.gameUI. Each availability flag is
        /// cleared only when its coroutine was running.
        /// </summary>
        public void StopCoolTimeCRT()
        {
            if (crt_CheckRanItem != null)
            {
                gameGlobal.gameUI.StopCoroutine(crt_CheckRanItem);
                crt_CheckRanItem = null;
                isRandomItemAver = false;
            }

            if (crt_CheckCanonItem != null)
            {
                gameGlobal.gameUI.StopCoroutine(crt_CheckCanonItem);
                crt_CheckCanonItem = null;
                isCanonItemAver = false;
            }
        }
    }

    [Serializable]
    public class UserData
    {
        /// <summary>
        /// A bit-flag set, saved by JsonUtility as its integer value. The default of 0 is AllLock.
        /// </summary>
        public ItemUnLock itemUnLock;
        public int BestLoofCount;

        /// <summary>
        /// Not saved. checkDayInfo recomputes it after each launch.
        /// </summary>
        bool mDayChanged;                       // 날짜가 변경되었는가??



        public int PlayingCount;
        public int curloofStageCount;
        public bool giveFirstPlayItem;
        public float nowTimeRecord;
        public float bestTimeRecord;
        public long playTimeStarted;
        public long playTimeLatest;                 // 최근 플레이 시간. 날짜로 변환해서 플레이 날짜도 유추 가능

        // 초기 실행, 멀티 플레이 분석
        public long appStartCount;
        public long appFirstStartTime;
        public long appLatestStartTime;

        bool isFirstStart = true;

        // ---------- Save ---------- //
        // 아이템 정보
        public float dmgMainBall = 1;
        public float dmgSubBall = 1;
        public float dmgMinigun = 1;

        // 로켓 일반
        public float dmgWeaponRocket = 1;                      // 미사일 1발 너비/스피드
        public float rocketShootTerm = 1;                      // 쏘는 속도 텀 간 시간
        public int rocketTotleCount = 1;                       // 제한된 시간내 발사하는 수

        // Machine
        public float dmgWeaponMachine = 1;                        // 공격력
        public float machineDurTime = 1;                    // 공격시간
        public float machineShotPerSecond = 1;         // 초당 쏠 수 있는 루프

        // Laser
        public float dmgWeaponLazer = 1;                        // 공격력
        public float lazerDurTime = 1;                    // 공격시간
        public float lazerShotPerSecond = 1;         // 초당 쏠 수 있는 루프

        public float playerBarMaxSize = 1;
        public float mainBallMaxSize = 1;

        public int reachStage = 1;
        public int curChapter = 1;
        public int curStage = 1;


        /// <summary>
        /// Nested here, so ScoreData is saved and loaded with the userData section.
        /// </summary>
        public ScoreData score = new ScoreData();

        public UserData()
        {
        
        }

        public bool DayChanged
        {
            get
            {
                return mDayChanged;
            }
        }

        public void setDayChangedFlag(bool nb_)
        {
            mDayChanged = nb_;
        }


        // 처음 실행되면 시간 저장
        public bool isFirstPlay()
        {
            // True only while PlayingCount is 0. That is also when the first-start ticks are
            // stamped.
            bool isfirst = PlayingCount == 0;

            if (isfirst)
            {
                playTimeStarted = DateTime.Now.Ticks;
                appFirstStartTime = DateTime.Now.Ticks;
            }

            // Every call counts as one app start, so calling it more than once per launch inflates
            // appStartCount.
            appLatestStartTime = DateTime.Now.Ticks;
            appStartCount++;

            return isfirst;
        }

        // 플레이 횟수 1회 추가
        public int playingCounting()
        {
            // Returns the new value, so the first call returns 1.
            return PlayingCount += 1;
        }

        // 오래 플레이 했으면 혜택 주기
        public bool isLongTimedPlay()
        {
            return false;
        }

        /// <summary>
        /// 최초 플레이 여부, flag 및 날짜 여부 판단
        /// </summary>
        public void checkDayInfo()
        {
            // 0어야 최초 플레이
            if (playTimeLatest == 0)
            {
                // On the first run this stamps the time and returns with DayChanged left false, so
                // freeDiaCount is not touched.
                updatePlayTimeLatest();
                Debug.Log("[!] DAY - FIRST DAY");
                return;
            }

            // 같지 않으면
            DateTime curTime = DateTime.Now;
            DateTime getTime = new DateTime(playTimeLatest);

            int daychange;

            // Compares calendar dates in local time, not elapsed hours. For example, 23:59
            // followed by 00:01 counts as a change.
            if (curTime.Year == getTime.Year &&
               curTime.Month == getTime.Month &&
               curTime.Day == getTime.Day)
            {
                daychange = 0;
            }
            else
            {
                daychange = 1;
            }

            // On the same day this also clears a flag set by an earlier call.
            setDayChangedFlag(daychange == 0 ? false : true);

            Debug.Log("[!] DAY - " + (DayChanged == false ? "SameDay" : "CHANGED"));

            // 날짜가 변경되면 무료 다이아 개수 초기화 
            if (DayChanged)
            {
                // This method never updates playTimeLatest outside the first run. Until
                // updatePlayTimeLatest is called, every call on a new day reports a change and
                // resets freeDiaCount to 5 again.
                gameData.diaDt.freeDiaCount = 5;
            }
        }

        // 마지막 플레이 시간을 갱신시키는 함수.
        public void updatePlayTimeLatest()
        {
            playTimeLatest = DateTime.Now.Ticks;
        }

        // 아이템 언락
        public enum ItemUnLock
        {
            AllLock = 0,
            /// <summary>
            /// The values are powers of two, so they combine with bitwise OR. For example, Machine
            /// | Lazer is 5.
            /// </summary>
            Machine = 1 << 0,
            Rocket = 1 << 1,
            Lazer = 1 << 2,
        }
    }

    /// <summary>
    /// 게임의 Loading 카운팅을 위한 Data
    /// </summary>
    public class InstantGamePlayData
    {
        /// <summary>
        /// Not serializable and never written by saveToJson, so these values last only for the
        /// current session.
        /// </summary>
        public long loading_StartedTime;
        public long loading_MainSceneStarted;

        public long loading_FirstPhaseDoneTime;                 // first Phase 완료
        public long loading_FinalPhaseDoneTime;                 // 최종 완료
    }

    /// <summary>
    /// 게임데이터 세이브 로드
    /// </summary>
    public class gameDataSaveLoad
    {
        /// <summary>
        /// save and load both use the file name "gameData", so the two always address the same
        /// file.
        /// </summary>
        public static void save()
        {
            saveToJson("gameData");
        }

        public static void load()
        {
            loadFromJson("gameData");
        }

        private static void loadFromJson(string filenameWithoutPath_)
        {
            string json = string.Empty;
            // A null result means nothing could be read. The current in-memory values are then
            // written out, which are the constructor defaults unless other code changed them
            // first.
            byte[] bs = NGUITools.Load(filenameWithoutPath_);

            if (bs == null)
            {
                Debug.LogWarning("Loading " + filenameWithoutPath_ + " failed - reset to default");
                save();
                return;
            }

            // Decodes with UTF-8, the same encoding saveToJson uses to write.
            json = System.Text.Encoding.UTF8.GetString(bs);

            // Empty content only logs a warning. Memory is left as it is and the file is not
            // rewritten.
            if (json != null && json.Length > 0)
            {
                JSONObject j = new JSONObject(json);
                JSONObject tmpJObj = null;

                // 레벨 데이터 로딩
                tmpJObj = j.GetField(gameData.playerLeveldt.dataName);
                // FromJsonOverwrite writes into the existing instance. Fields missing from the
                // JSON keep their current values.
                JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.playerLeveldt);

                // coin 데이터 로딩
                tmpJObj = j.GetField("coinDt");
                // Each remaining section is applied only when its key is found, so a file without
                // that key leaves the holder's defaults in place.
                if (tmpJObj)
                {
                    JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.coinDt);
                        Debug.Log("- coinDt Load: " + gameData.coinDt.holdingCoin);
                }

                // dia 데이터 로딩
                tmpJObj = j.GetField("diaDt");
                if (tmpJObj)
                {
                    JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.diaDt);
                    Debug.Log("- diaDt Load: " + gameData.diaDt.holdingDia);
                }

                // inventory 데이터 로딩
                tmpJObj = j.GetField("invenDt");
                if (tmpJObj)
                {
                    JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.invenDt);
                }

                // shop 데이터 로딩
                tmpJObj = j.GetField("shopDt");
                if (tmpJObj)
                {
                    JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.shopDt);
                }

                // userData 데이터 로딩
                tmpJObj = j.GetField("userData");
                if (tmpJObj)
                {
                    // This also restores the nested ScoreData held in userData.score.
                    JsonUtility.FromJsonOverwrite(tmpJObj.ToString(), gameData.userData);
                }

                Debug.Log("[gameData] !! Data loaded from file!");

            }
            else
            {
                Debug.LogWarning("Loading setting failed - reset to default");
            }
        }

        private static void saveToJson(string filenameWithoutPath_)
        {
            // Builds one JSON object with six keys. The keys must match the names loadFromJson
            // looks up.
            JSONObject j = new JSONObject(JSONObject.Type.OBJECT);

            string tmpStr = string.Empty;

            // gameData staging data list 
            tmpStr = JsonUtility.ToJson(gameData.playerLeveldt);
            // Each holder is serialized on its own and the result re-parsed into a JSONObject, so
            // it nests as an object rather than as a string.
            j.SetField(gameData.playerLeveldt.dataName, new JSONObject(tmpStr));           // playerLevel Data

            tmpStr = JsonUtility.ToJson(gameData.coinDt);
            j.SetField("coinDt", new JSONObject(tmpStr));                                   // 코인 데이터
            Debug.Log("coinDt Save" + gameData.coinDt.holdingCoin);

            tmpStr = JsonUtility.ToJson(gameData.diaDt);
            j.SetField("diaDt", new JSONObject(tmpStr));                                    // 다이아 데이터
            Debug.Log("diaDt Save" + gameData.diaDt.holdingDia);
            tmpStr = JsonUtility.ToJson(gameData.invenDt);
            j.SetField("invenDt", new JSONObject(tmpStr));                                   // 인벤토리 데이터
            tmpStr = JsonUtility.ToJson(gameData.shopDt);
            j.SetField("shopDt", new JSONObject(tmpStr));                                   // 상점 데이터
            tmpStr = JsonUtility.ToJson(gameData.userData);
            j.SetField("userData", new JSONObject(tmpStr));                                   // 유저 데이터

            // The whole document is written in one call, replacing the earlier contents.
            NGUITools.Save(filenameWithoutPath_, System.Text.Encoding.UTF8.GetBytes(j.ToString()));

            Debug.Log("- gameData Saved");
        }
    }

}
