/*
 * Keeps the game's saved settings and progress in Unity PlayerPrefs under fixed string keys, and
 * exposes each one as a static property or method. Init loads some values into static fields; from
 * then on their getters read memory, and their setters write both the field and the pref. Other
 * values go to PlayerPrefs on every access. The rank table and the per-car bitmask lists are
 * stored as JSON strings through LitJson and loaded lazily on first use. Call Init before reading
 * the cached getters, since until then they return field defaults such as 0 gold and car -1.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using LitJson;
using System;

/// <summary>
/// Static-only store; the private constructor below means no instance is ever created.
/// </summary>
public sealed class LocalDB
{
    /// <summary>
    /// PlayerPrefs key strings; changing one leaves data saved under the old key unreachable.
    /// </summary>
    private const String SOUND_OFF = "com.selvivan.DeathMoto3D.soundOff";

    private const String RANK_LIST = "com.selvivan.DeathMoto3D.ranklist";

    private const String SELECT_CAR = "com.selvivan.DeathMoto3D.selectCar";
    private const String UNLOCK_CAR = "com.selvivan.DeathMoto3D.unlockCar";
    private const String REINFORCED_COIN_LIST = "com.selvivan.DeathMoto3D.reinforcedCoinList";
    private const String REINFORCED_SCORE_LIST = "com.selvivan.DeathMoto3D.reinforcedScoreList";
    private const String REINFORCED_NITROGEN_LIST = "com.selvivan.DeathMoto3D.reinforcedNitrogen";

    private const String GOLD = "com.selvivan.DeathMoto3D.gold";
    private const String GOLD_NO_CONSUME = "com.selvivan.DeathMoto3D.goldNoConsume";
    private const String RUN_DISTANCE = "com.selvivan.DeathMoto3D.runDistance";
    private const String RUN_TIME = "com.selvivan.DeathMoto3D.runTime";
    private const String DESTROY_MOTO_NUM = "com.selvivan.DeathMoto3D.destroyMotoNum";
    private const String DESTROY_POLICECAR_NUM = "com.selvivan.DeathMoto3D.destoryPoliceCarNum";

    private const String GRAVITY_SENSOR = "com.selvivan.DeathMoto3D.gravitySensor";
    private const String IS_GRAVITY_SENSOR = "com.selvivan.DeathMoto3D.isGravitySensor";
    private const String MUSIC_VOLUME = "com.selvivan.DeathMoto3D.musicVolume";
    private const String SOUND_VOLUME = "com.selvivan.DeathMoto3D.soundVolume";
    private const String IS_BUTTON_CONTROL = "com.selvivan.DeathMoto3D.buttonControl";
	
	private const String ACHIEVEMENT_STATUS = "com.selvivan.DeathMoto3D.achievementStatus";
	private const String HAS_CLICKED_ACHIEVEMENTDLG = "com.selvivan.DeathMoto3D.hasClickedAchievementDlg";
	private const String HAS_GOT_ACHIEVEMENT = "com.selvivan.DeathMoto3D.hasGotAchievement";
	
	private const String HAS_ATTACKING_MOTO = "com.selvivan.DeathMoto3D.hasAttackingMoto";
	private const String HAS_BUYING_MOTO = "com.selvivan.DeathMoto3D.hasBuyingMoto";
	private const String HAS_UPGRADE_MOTO = "com.selvivan.DeathMoto3D.hasUpgradeMoto";
	
	private const String LAST_GAME_DAY = "com.selvivan.DeathMoto3D.lastGameDay";
	private const String START_GAME_SECOND = "com.selvivan.DeathMoto3D.startGameSecond";
	
	
	private const String REWARD_STATE = "com.selvivan.DeathMoto3D.rewardState";
	private const String REWARD_LEVEL = "com.selvivan.DeathMoto3D.rewardLevel";
	private const String REWARD_COUNT = "com.selvivan.DeathMoto3D.rewardCount";
	private const String HAS_DRIVE_GUIDE = "com.selvivan.DeathMoto3D.driveGuide";
	private const String HAS_RABBIT_GUIDE = "com.selvivan.DeathMoto3D.rabbitGuide";
	private const String HAS_RHINOCEROS_GUIDE = "com.selvivan.DeathMoto3D.rhinocerosGuide";
	private const String HAS_SMILODON_GUIDE = "com.selvivan.DeathMoto3D.smilodonGuide";

    /// <summary>
    /// Lazily loaded lists; null means not read yet, and each property getter fills its field on
    /// first access.
    /// </summary>
    private static List<RankObj> _rankList;
    private static List<int> _reinforcedCoinList;
    private static List<int> _reinforcedScoreList;
    private static List<int> _reinforcedNitrogenList;

    private static TextAsset asset;
    private static StreamWriter writer;
    /// <summary>
    /// Caches filled by Init and kept in step by the property setters; their getters never re-read
    /// PlayerPrefs.
    /// </summary>
    private static bool _isGravitySensor;
    private static float _gravitySensor;
    private static float _runTime;
    private static int _destroyMotoNum;
    private static int _destroyPoliceCarNum;
    private static float _runDistance;
    private static int _goldNoConsume;
    private static int _gold;
    private static bool _hasClickedAchievementDlg;
    private static bool _hasGotAchievement;
    private static bool _hasAttackingMoto;
    private static bool _hasBuyingMoto;
    private static bool _hasUpgradeMoto;

    public static String FileName = "Text/achievement";

    private LocalDB()
    {
    }

    /// <summary>
    /// Removes every stored pref, but the static caches and _hasInit keep their values, so cached
    /// getters return old numbers until the process restarts.
    /// </summary>
    public static void Clear()
    {
        PlayerPrefs.DeleteAll();
    }

    /**
     * 排行榜, json格式存储
     */

	private static bool _hasInit;
	
	/// <summary>
	/// Runs its body only once per process; later calls return at once because of _hasInit.
	/// </summary>
	public static void Init() {
		if (_hasInit) {
			return;
		}
		_hasInit = true;
		// Reading the property runs the lazy JSON load, so the rank table is in memory after Init.
		_rankList = rankList;
		// A missing key yields 1, so gravity control starts on for a fresh install.
		_isGravitySensor = PlayerPrefs.GetInt(IS_GRAVITY_SENSOR,1) == 1 ? true : false;
		
		_gravitySensor = PlayerPrefs.GetFloat(GRAVITY_SENSOR, 0.5f);
		_hasClickedAchievementDlg = PlayerPrefs.GetInt(HAS_CLICKED_ACHIEVEMENTDLG,0) == 1 ? true : false;
		_hasGotAchievement = PlayerPrefs.GetInt(HAS_GOT_ACHIEVEMENT,0) == 1 ? true : false;
		_hasAttackingMoto = PlayerPrefs.GetInt(HAS_ATTACKING_MOTO,0) == 1 ? true : false;
		_hasBuyingMoto = PlayerPrefs.GetInt(HAS_BUYING_MOTO,0) == 1 ? true : false;
		_hasUpgradeMoto = PlayerPrefs.GetInt(HAS_UPGRADE_MOTO,0) == 1 ? true : false;
		
		_runTime = PlayerPrefs.GetFloat(RUN_TIME);
		_destroyMotoNum =  PlayerPrefs.GetInt(DESTROY_MOTO_NUM);
		_destroyPoliceCarNum = PlayerPrefs.GetInt(DESTROY_POLICECAR_NUM);
		_runDistance = PlayerPrefs.GetFloat(RUN_DISTANCE);
		_goldNoConsume = PlayerPrefs.GetInt(GOLD_NO_CONSUME);
		// With no stored value the player starts with 500 gold; this default is only cached, not
		// written, until the gold setter runs.
		_gold = PlayerPrefs.GetInt(GOLD, 500);
		save();
		_selectCar = PlayerPrefs.GetInt(SELECT_CAR, 0);
		// Falls back to car 0 when the saved car's bit is clear in the unlock mask, e.g. unlockCar
		// 5 (0b101): car 1 gives 2&5=0, so 0; car 2 gives 4&5=4, so it is kept.
		_selectCar = ((1 << _selectCar) & unlockCar) != 0 ? _selectCar : 0;
	}

    public static List<RankObj> rankList{
        get
        {
            if (_rankList == null)
            {
                // The null default lets a missing key be told apart; both null and an empty string
                // give an empty list.
                String jsonArray = PlayerPrefs.GetString(RANK_LIST, null);
                _rankList = new List<RankObj>();
                if (jsonArray != null && jsonArray != string.Empty)
                {
                    // Expects a JSON array of objects with "name" and "score", the shape addScore
                    // writes by serializing RankObj.
                    List<JsonData> objs = JsonMapper.ToObject<List<JsonData>>(jsonArray);

                    foreach (JsonData json in objs)
                    {
                        RankObj obj = new RankObj();
                        obj.name = (String)json["name"];
                        obj.score = (int)json["score"];
                        _rankList.Add(obj);
                    }
                }
            }
            return _rankList;
        }
    }

    /// <summary>
    /// One int per car index, used as a bitmask: bit n set means rank n was added for that car
    /// through the add methods.
    /// </summary>
    public static List<int> reinforcedCoinList
    {
        get
        {
            if (_reinforcedCoinList == null)
            {
                String jsonArray = PlayerPrefs.GetString(REINFORCED_COIN_LIST, null);
                _reinforcedCoinList = new List<int>();
                if (jsonArray != null && jsonArray != string.Empty)
                {
                    List<JsonData> objs = JsonMapper.ToObject<List<JsonData>>(jsonArray);

                    foreach (JsonData json in objs)
                    {
                        _reinforcedCoinList.Add((int)json);
                    }
                }
            }
            return _reinforcedCoinList;
        }
    }
    /// <summary>
    /// Same lazy JSON load as reinforcedCoinList, for the score bitmasks.
    /// </summary>
    public static List<int> reinforcedScoreList
    {
        get
        {
            if (_reinforcedScoreList == null)
            {
                String jsonArray = PlayerPrefs.GetString(REINFORCED_SCORE_LIST, null);
                _reinforcedScoreList = new List<int>();
                if (jsonArray != null && jsonArray != string.Empty)
                {
                    List<JsonData> objs = JsonMapper.ToObject<List<JsonData>>(jsonArray);

                    foreach (JsonData json in objs)
                    {
                        _reinforcedScoreList.Add((int)json);
                    }
                }
            }
            return _reinforcedScoreList;
        }
    }
    
    /// <summary>
    /// Same lazy JSON load as reinforcedCoinList, for the nitrogen bitmasks.
    /// </summary>
    public static List<int> reinforcedNitrogenList
    {
        get
        {
            if (_reinforcedNitrogenList == null)
            {
                String jsonArray = PlayerPrefs.GetString(REINFORCED_NITROGEN_LIST, null);
                _reinforcedNitrogenList = new List<int>();
                if (jsonArray != null && jsonArray != string.Empty)
                {
                    List<JsonData> objs = JsonMapper.ToObject<List<JsonData>>(jsonArray);

                    foreach (JsonData json in objs)
                    {
                        _reinforcedNitrogenList.Add((int)json);
                    }
                }
            }
            return _reinforcedNitrogenList;
        }
    }

    /// <summary>
    /// Not cached: every get and set goes straight to PlayerPrefs, and any stored value above 0
    /// reads as true.
    /// </summary>
    public static bool soundOff
    {
        get {
            return PlayerPrefs.GetInt(SOUND_OFF, 0) > 0;
        }
        set
        {
            PlayerPrefs.SetInt(SOUND_OFF, value ? 1 : 0);
        }
    }
	
	/// <summary>
	/// Guide flags work like soundOff: uncached, false until set.
	/// </summary>
	public static bool HasDriveGuide {
		get {
			return PlayerPrefs.GetInt(HAS_DRIVE_GUIDE, 0) > 0;
		}
		set {
			PlayerPrefs.SetInt(HAS_DRIVE_GUIDE, value ? 1 : 0);
		}
	}
	
	public static bool HasRabbitGuide {
		get {
			return PlayerPrefs.GetInt(HAS_RABBIT_GUIDE, 0) > 0;
		}
		set {
			PlayerPrefs.SetInt(HAS_RABBIT_GUIDE, value ? 1 : 0);
		}
	}
	
	public static bool HasRhinocerosGuide {
		get {
			return PlayerPrefs.GetInt(HAS_RHINOCEROS_GUIDE, 0) > 0;
		}
		set {
			PlayerPrefs.SetInt(HAS_RHINOCEROS_GUIDE, value ? 1 : 0);
		}
	}
	
	public static bool HasSmilodonGuide {
		get {
			return PlayerPrefs.GetInt(HAS_SMILODON_GUIDE, 0) > 0;
		}
		set {
			PlayerPrefs.SetInt(HAS_SMILODON_GUIDE, value ? 1 : 0);
		}
	}
    
    /// <summary>
    /// Inserts the entry, keeps the table sorted best first and trimmed to
    /// Global.Instance.maxRankSize, then stores the whole table as JSON.
    /// </summary>
    public static void addScore(String pName, int pScore)
    {
        Debug.Log(pName + ",  " + pScore);
        RankObj obj = new RankObj();
        obj.name = pName;
        obj.score = pScore;
        // Going through the property makes sure the saved table is loaded before the new entry is
        // added.
        rankList.Add(obj);
        // Orders by descending score; List.Sort is not stable, so entries with equal scores may
        // end up in any order.
        rankList.Sort(_compareTo);

        // With maxRankSize 10 and 11 entries, extraSize is 1 and index 10, the lowest score, is
        // removed; a new score below all ten is dropped at once.
        int extraSize = rankList.Count - Global.Instance.maxRankSize;
        if (extraSize > 0)
        {
            rankList.RemoveRange(Global.Instance.maxRankSize, extraSize);
        }
        PlayerPrefs.SetString(RANK_LIST, JsonMapper.ToJson(rankList));
    }

    /// <summary>
    /// Sets the bit for selectedRank in the car's coin mask and saves the list.
    /// </summary>
    public static void addReinforcedCoin(int selectedCar, int selectedRank)
    {
        int count = reinforcedCoinList.Count;
        // Pads with zeros so the car index exists, e.g. count 2 and car 4 adds 3 zeros giving
        // count 5; a negative car index makes the indexer below throw.
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedCoinList.Add(0);
            }
        }
        
        int index = reinforcedCoinList[selectedCar];
        // The byte cast keeps only bits 0 to 7, so a rank of 8 or more gives 0 and sets nothing.
        index |= (byte)(1 << selectedRank);
        reinforcedCoinList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_COIN_LIST, JsonMapper.ToJson(reinforcedCoinList));
    }

    /// <summary>
    /// Adds the next rank: 0 becomes 1, and a low run of set bits grows by one, e.g. 0b011 becomes
    /// 3|6 = 0b111.
    /// </summary>
    public static void addReinforcedCoin(int selectedCar)
    {
        int count = reinforcedCoinList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedCoinList.Add(0);
            }
        }
        
        int index = reinforcedCoinList[selectedCar];
        if (index == 0) {
            index = 1;
        }else {
            index |= index << 1;
        }
        reinforcedCoinList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_COIN_LIST, JsonMapper.ToJson(reinforcedCoinList));
    }

    /// <summary>
    /// Returns the number of consecutive set bits from bit 0, which is the index of the lowest
    /// clear bit.
    /// </summary>
    public static int getReinforcedCoinRank(int selectedCar)
    {
        int count = reinforcedCoinList.Count;
        // Padding here changes only the in-memory list; it reaches PlayerPrefs the next time an
        // add method saves.
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedCoinList.Add(0);
            }
        }
        
        int index = reinforcedCoinList[selectedCar];
        int rank = 0;
        int j = 0;
        // For mask 0b0111, bits 0 to 2 are set and bit 3 is clear, so the result is 3; mask 0
        // gives 0.
        while (true)
        {
            if (((index >> j) & 0x1) == 0)
            {    
                rank = j;
                break;
            }
            j++;
        }
        return rank;
    }

    /// <summary>
    /// Score counterpart of addReinforcedCoin(int, int), with the same padding and byte-cast
    /// limits.
    /// </summary>
    public static void addReinforcedScore(int selectedCar, int selectedRank)
    {
        int count = reinforcedScoreList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedScoreList.Add(0);
            }
        }
        
        int index = reinforcedScoreList[selectedCar];
        index |= (byte)(1 << selectedRank);
        reinforcedScoreList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_SCORE_LIST, JsonMapper.ToJson(reinforcedScoreList));
    }

    /// <summary>
    /// Score counterpart of addReinforcedCoin(int): extends the low run of set bits by one.
    /// </summary>
    public static void addReinforcedScore(int selectedCar)
    {
        int count = reinforcedScoreList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedScoreList.Add(0);
            }
        }
        
        int index = reinforcedScoreList[selectedCar];
        if (index == 0) {
            index = 1;
        } else {
            index |= index << 1;
        }
        reinforcedScoreList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_SCORE_LIST, JsonMapper.ToJson(reinforcedScoreList));
    }

    /// <summary>
    /// Score counterpart of getReinforcedCoinRank: counts set bits from bit 0.
    /// </summary>
    public static int getReinforcedScoreRank(int selectedCar)
    {
        int count = reinforcedScoreList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedScoreList.Add(0);
            }
        }
        
        int index = reinforcedScoreList[selectedCar];
        int rank = 0;
        int j = 0;
        while (true)
        {
            if (((index >> j) & 0x1) == 0)
            {    
                rank = j;
                break;
            }
            j++;
        }
        return rank;
    }

    /// <summary>
    /// Nitrogen counterpart of addReinforcedCoin(int, int).
    /// </summary>
    public static void addReinforcedNitrogen(int selectedCar, int selectedRank)
    {
        int count = reinforcedNitrogenList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedNitrogenList.Add(0);
            }
        }
        
        int index = reinforcedNitrogenList[selectedCar];
        index |= (byte)(1 << selectedRank);
        reinforcedNitrogenList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_NITROGEN_LIST, JsonMapper.ToJson(reinforcedNitrogenList));
    }

    /// <summary>
    /// Nitrogen counterpart of addReinforcedCoin(int).
    /// </summary>
    public static void addReinforcedNitrogen(int selectedCar)
    {
        int count = reinforcedNitrogenList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedNitrogenList.Add(0);
            }
        }
        
        int index = reinforcedNitrogenList[selectedCar];
        if (index == 0) {
            index = 1;
        }else {
            index |= index << 1;
        }
        reinforcedNitrogenList[selectedCar] = index;

        PlayerPrefs.SetString(REINFORCED_NITROGEN_LIST, JsonMapper.ToJson(reinforcedNitrogenList));
    }

    /// <summary>
    /// Nitrogen counterpart of getReinforcedCoinRank; padding is saved only by a later add.
    /// </summary>
    public static int getReinforcedNitrogenRank(int selectedCar)
    {
        int count = reinforcedNitrogenList.Count;
        if (count - 1 < selectedCar)
        {
            for (int i = 0; i < selectedCar - count + 1; i++) {
                reinforcedNitrogenList.Add(0);
            }
        }
        
        int index = reinforcedNitrogenList[selectedCar];
        int rank = 0;
        int j = 0;
        while (true)
        {
            if (((index >> j) & 0x1) == 0)
            {    
                rank = j;
                break;
            }
            j++;
        }
        return rank;
    }

    /// <summary>
    /// Returns -1 when obj1 scores higher, so Sort places higher scores first.
    /// </summary>
    private static int _compareTo(RankObj obj1, RankObj obj2)
    {
        return obj1.score > obj2.score ? -1 : obj1.score == obj2.score ? 0 : 1;
    }

    /// <summary>
    /// Stays -1 until Init reads the saved value.
    /// </summary>
    private static int _selectCar = -1;

    /// <summary>
    /// The setter stores any value without checking the unlock mask; only Init applies that check.
    /// </summary>
    public static int selectCar
    {
        get
        {
            return _selectCar;
        }
        set
        {
            _selectCar = value;
            PlayerPrefs.SetInt(SELECT_CAR, value);
        }
    }

    /// <summary>
    /// Bitmask of unlocked cars, bit n for car n; a missing key gives 1, so only car 0 starts
    /// unlocked, and the byte cast keeps 8 cars at most.
    /// </summary>
    public static byte unlockCar
    {
        get {
            return (byte)PlayerPrefs.GetInt(UNLOCK_CAR, 1);
        }
        set {
            PlayerPrefs.SetInt(UNLOCK_CAR, value);
        }
    }
    
    /// <summary>
    /// Write-through cache: the setter updates the field and PlayerPrefs together, and the getter
    /// returns only the field loaded by Init.
    /// </summary>
    public static int gold
    {
        get {
            return _gold;
        }
        set
        {
            _gold = value;
            PlayerPrefs.SetInt(GOLD, value);
        }
    }

    /// <summary>
    /// Same write-through pattern as gold.
    /// </summary>
    public static int goldNoConsume
    {
        get {
            return _goldNoConsume;
        }
        set
        {
            _goldNoConsume = value;
            PlayerPrefs.SetInt(GOLD_NO_CONSUME, value);
        }
    }

    /// <summary>
    /// Same write-through pattern as gold, stored as a float.
    /// </summary>
    public static float runDistance
    {
        get {
            return _runDistance;
        }
        set
        {
            _runDistance = value;
            PlayerPrefs.SetFloat(RUN_DISTANCE, value);
        }
    }
   
    /// <summary>
    /// Same write-through pattern as gold, stored as a float.
    /// </summary>
    public static float runTime
    {
        get {
            return _runTime;
        }
        set
        {
            _runTime = value;
            PlayerPrefs.SetFloat(RUN_TIME, value);
        }
    } 
   
    /// <summary>
    /// Same write-through pattern as gold.
    /// </summary>
    public static int destroyMotoNum
    {
        get {
            return _destroyMotoNum;
        }
        set
        {
            _destroyMotoNum = value;
            PlayerPrefs.SetInt(DESTROY_MOTO_NUM, value);
        }
    }  
 
    /// <summary>
    /// Same write-through pattern as gold.
    /// </summary>
    public static int destroyPoliceCarNum
    {
        get {
            return _destroyPoliceCarNum;
        }
        set
        {
            _destroyPoliceCarNum = value;
            PlayerPrefs.SetInt(DESTROY_POLICECAR_NUM, value);
        }
    }

    /// <summary>
    /// Cached setting; Init loads 0.5 when none is stored.
    /// </summary>
    public static float gravitySensor
    {
        get {
            return _gravitySensor;
        }
        set
        {
            _gravitySensor = value;
            PlayerPrefs.SetFloat(GRAVITY_SENSOR, value);
        }
    }

    /// <summary>
    /// Cached flag stored as 1 or 0; Init reads any other stored number as false.
    /// </summary>
    public static bool isGravitySensor
    {
        get {
            return _isGravitySensor;
        }
        set
        {
            if (value) {
                _isGravitySensor = true;
                PlayerPrefs.SetInt(IS_GRAVITY_SENSOR, 1);
            }else {
                _isGravitySensor = false;
                PlayerPrefs.SetInt(IS_GRAVITY_SENSOR, 0);
            }
        }
    }
	
    /// <summary>
    /// Cached flag with the same 1-or-0 storage as isGravitySensor.
    /// </summary>
    public static bool hasClickedAchievementDlg
    {
        get {
            return _hasClickedAchievementDlg;
        }
        set
        {
            if (value) {
                _hasClickedAchievementDlg = true;
                PlayerPrefs.SetInt(HAS_CLICKED_ACHIEVEMENTDLG, 1);
            }else {
                _hasClickedAchievementDlg = false;
                PlayerPrefs.SetInt(HAS_CLICKED_ACHIEVEMENTDLG, 0);
            }
        }
    }
	
	/// <summary>
	/// Cached flag with the same 1-or-0 storage as isGravitySensor.
	/// </summary>
	public static bool hasGotAchievement {
		get {
			return _hasGotAchievement;
		}
		set {
			if (value) {
				_hasGotAchievement = true;
				PlayerPrefs.SetInt(HAS_GOT_ACHIEVEMENT, 1);
			}
			else {
				_hasGotAchievement = false;
				PlayerPrefs.SetInt(HAS_GOT_ACHIEVEMENT, 0);
			}
		}
	}
	
    /// <summary>
    /// Cached flag with the same 1-or-0 storage as isGravitySensor.
    /// </summary>
    public static bool hasAttackingMoto
    {
        get {
			return _hasAttackingMoto;
        }
        set
        {
            if (value) {
				_hasAttackingMoto = true;
                PlayerPrefs.SetInt(HAS_ATTACKING_MOTO, 1);
            }else {
				_hasAttackingMoto = false;
                PlayerPrefs.SetInt(HAS_ATTACKING_MOTO, 0);
            }
        }
    }
	
	/// <summary>
	/// Cached flag with the same 1-or-0 storage as isGravitySensor.
	/// </summary>
	public static bool hasUpgradeMoto {
		get {
			return _hasUpgradeMoto;
		}
		set
		{
			if (value) {
				_hasUpgradeMoto = true;
				PlayerPrefs.SetInt(HAS_UPGRADE_MOTO, 1);
			}else {
				_hasUpgradeMoto = false;
				PlayerPrefs.SetInt(HAS_UPGRADE_MOTO, 0);
			}
		}
	}
	
	/// <summary>
	/// Cached flag with the same 1-or-0 storage as isGravitySensor.
	/// </summary>
	public static bool hasBuyingMoto {
		get {
			return _hasBuyingMoto;
		}
		set
		{
			if (value) {
				_hasBuyingMoto = true;
				PlayerPrefs.SetInt(HAS_BUYING_MOTO, 1);
			}else {
				_hasBuyingMoto = false;
				PlayerPrefs.SetInt(HAS_BUYING_MOTO, 0);				
			}
		}
	}

    /// <summary>
    /// Not cached; reads 0.5 when no value has been stored.
    /// </summary>
    public static float soundVolume
    {
        get {
            return PlayerPrefs.GetFloat(SOUND_VOLUME, 0.5f);
        }
        set
        {
            PlayerPrefs.SetFloat(SOUND_VOLUME, value);
        }
    }

    /// <summary>
    /// Not cached; reads 0.5 when no value has been stored.
    /// </summary>
    public static float musicVolume
    {
        get {
            return PlayerPrefs.GetFloat(MUSIC_VOLUME, 0.5f);
        }
        set
        {
            PlayerPrefs.SetFloat(MUSIC_VOLUME, value);
        }
    }
	
	/// <summary>
	/// Writes all modified PlayerPrefs to disk; setters alone only change the prefs in memory.
	/// </summary>
	public static void save()
	{
		PlayerPrefs.Save();
	}
}
