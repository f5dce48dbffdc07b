/*
 * Keeps the player's persistent progress in one long-lived Unity component: scores, kill counts,
 * the selected bow and its level, the last stage layout, the no-ads flag and the trial-reward
 * counter. Awake loads each stored value from ObscuredPrefs, falling back to defaults. Score and
 * KillScore live only in memory and restart at zero on each Awake, until SavePlayerScore or
 * SaveGenocideScore folds them into the stored records. Bow selection stores per-type data under
 * the lowercase type string, which SelectAttackBow, SelectedBowLevelUp and SetSavePoint all share.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerInfo : MonoBehaviour {

 
    private static Dictionary<string, int> ks;
    private static Dictionary<string, int> kt;
   

    /// <summary>
    /// The single shared instance, set either by Awake or by the Instance getter.
    /// </summary>
    private static PlayerInfo sInstance = null;//实例

    public static PlayerInfo Instance//实例的变量
    {
        get
        {
            // When nothing has created a PlayerInfo yet, a new GameObject is made and the
            // component added to it. AddComponent runs Awake at once on an active object, so
            // sInstance is already set there and the later assignment stores the same object.
            if(sInstance == null)
            {
                GameObject go = new GameObject("_PlayerInfo");
                go.AddComponent<PlayerInfo>();
                PlayerInfo p = go.GetComponent<PlayerInfo>();
                // Keeps the object alive across scene loads so its in-memory values are not
                // reloaded.
                DontDestroyOnLoad(p);
                sInstance = p;
            }
            return sInstance;
            
        }
        private set
        {
        }
    }
    /// <summary>
    /// 当前分数
    /// </summary>
    public ObscuredFloat Score { get; private set; }
    /// <summary>
    /// 本游戏最高分数
    /// </summary>
    public ObscuredFloat HighScore { get; private set; }
    /// <summary>
    /// 本游戏中当前杀敌数
    /// </summary>
    public ObscuredInt KillScore { get; private set; }

    /// <summary>
    /// Best kill count, read from and written to the "HighKillScore" key.
    /// </summary>
    public ObscuredInt HighKillScore { get; private set; }
    /// <summary>
    /// 总得分数
    /// </summary>
    public ObscuredFloat TotalScore { get; private set; }
    /// <summary>
    /// 选中的弓等级
    /// </summary>
    public ObscuredInt BowLevel { get; private set; }
    /// <summary>
    /// 当前关卡数
    /// </summary>
    public ObscuredInt StageNumber { get; set; }
    /// <summary>
    /// 选中的弓类型名字
    /// </summary>
    public ObscuredString SelectedAttackBowType { get; private set; }
    /// <summary>
    /// 选中弓的全名
    /// </summary>
    public ObscuredString SelectedBowName { get; private set; }
    /// <summary>
    /// 选中弓的资源名字
    /// </summary>
    public ObscuredString SelectedBowSourceName { get; private set; }
    /// <summary>
    /// Rotation and type of the last stage, defaulting to 9 and 1. SetLastHeight changes them in
    /// memory and only SavePlayerScore writes them to storage.
    /// </summary>
    public ObscuredInt LastStageRotation { get; private set; }
    public ObscuredInt LastStageType { get; private set; }

    /// <summary>
    /// Set to true by BuyNoAds and stored under "RemoveADS".
    /// </summary>
    public ObscuredBool RemoveADS { get; private set; }


    /// <summary>
    /// Once LateShow sets this, LateCountDown stops changing lateCount.
    /// </summary>
    public ObscuredBool LateWatched { get; private set; }

    /// <summary>
    /// The initializer of 4 is replaced in Awake by the stored "lateCount" value. Each
    /// LateCountDown call lowers it by one, so the first call turns 4 into 3.
    /// </summary>
    public ObscuredInt lateCount = 4;//试玩体验领取次数


    void Awake()
    {

        // The first instance becomes the singleton. A later instance that differs from it has its
        // GameObject destroyed.
        if(sInstance == null)
        {
            sInstance = this;
            DontDestroyOnLoad(this);

        }else
        {
            if(sInstance != this)
            {
                Destroy(this.gameObject);
            }
        }

        // Each read below uses the given default when the key is absent. On a fresh install this
        // gives the explosion bow "Explosion_Bow1" at level 1 and all records at zero.
        LateWatched = ObscuredPrefs.GetBool("LateWatched", false);
        lateCount = ObscuredPrefs.GetInt("lateCount", 4);

        Application.targetFrameRate = 60;

        // Per-run counters start at zero on every Awake, including the call made from Reset.
        Score = 0;
        KillScore = 0;
        HighKillScore = ObscuredPrefs.GetInt("HighKillScore", 0);
        HighScore = ObscuredPrefs.GetFloat("HighScore", 0);
        TotalScore = ObscuredPrefs.GetFloat("TotalScore", 0);
        SelectedAttackBowType = ObscuredPrefs.GetString("SelectedAttackBowType", "explosion");
        SelectedBowName = ObscuredPrefs.GetString("SelectedBowName", "Explosion_Bow1");
        SelectedBowSourceName = ObscuredPrefs.GetString("SelectedBowSourceName", "Tier_1_explosion");

        //UI显示弓初始化
        ObscuredPrefs.SetBool("Explosion_Bow1", true);
        // The starting bow's unlock flag is written and saved on every Awake, so it comes back
        // even after Reset clears all keys.
        ObscuredPrefs.Save();

        // Reads the global "BowLevel" key. The per-type level, stored under the bare type name, is
        // a separate key.
        BowLevel = ObscuredPrefs.GetInt("BowLevel", 1);
        LastStageRotation = ObscuredPrefs.GetInt("LastStageRotation", 9);
        LastStageType = ObscuredPrefs.GetInt("LastStageType", 1);


        //去广告
        RemoveADS = ObscuredPrefs.GetBool("RemoveADS", false);

    }

    public void LateCountDown()
    {
        if(LateWatched)
            return;
        // Writes the decremented count so it carries over to the next session's Awake.
        ObscuredPrefs.SetInt("lateCount", --lateCount);
    }

    public void LateShow()
    {
        LateWatched = true;
        ObscuredPrefs.SetBool("LateWatched", true);
    }

    /// <summary>
    /// The purchase flag is written and saved before the banner is turned off through ADSManager
    /// and the in-memory flag is set.
    /// </summary>
    public void BuyNoAds()
    {
        ObscuredPrefs.SetBool("RemoveADS", true);
        ObscuredPrefs.Save();

        ADSManager.Instance.LineBannerOff();
        RemoveADS = true;
    }
	
	/// <summary>
	/// 设置玩家得分
	/// </summary>
	/// <param name="score"></param>
	public void SetScore(float score)
    {
        this.Score = score;
    }

    /// <summary>
    /// Records only the current run's kill count. SaveGenocideScore compares it with the stored
    /// record.
    /// </summary>
    public void SetGenocideScore(int score)
    {
        KillScore = score;
        Debug.Log("得分"+score);

    }
	/// <summary>
	/// 设置最后箭头位置
	/// </summary>
	/// <param name="pos"></param>
	/// <param name="st"></param>
    public void SetLastHeight(Vector3 pos, StageType st)
    {
        // A null stage leaves the previous rotation and type unchanged.
        if (st != null)
        {
            LastStageRotation = st.typeRotation;
            LastStageType = (int)st.stageType;
        }
    }

    /// <summary>
    /// RenewalHighScore runs first so the HighScore written below already includes this run.
    /// TotalScore grows on every call: a total of 100 with a Score of 30 is stored as 130.
    /// </summary>
    public void SavePlayerScore()
    {
        RenewalHighScore();
		//记得保存库存得分
        TotalScore += Score;
        ObscuredPrefs.SetFloat("HighScore", HighScore);
        ObscuredPrefs.SetInt("LastStageRotation", LastStageRotation);
        ObscuredPrefs.SetInt("LastStageType", LastStageType);

        ObscuredPrefs.SetFloat("TotalScore", TotalScore);

        ObscuredPrefs.Save();
    }


    public void SaveGenocideScore()
    {

        // Only a strictly higher kill count raises the record. The record is written and saved in
        // every case.
        if (KillScore>HighKillScore)
        {
            HighKillScore = KillScore;
        }
        ObscuredPrefs.SetInt("HighKillScore", HighKillScore);
        ObscuredPrefs.Save();
    }


    /// <summary>
    /// Keeps the best training score per bow type, under a key made of the type name plus a fixed
    /// suffix. With 50 stored and a Score of 40, 50 is written back. With a Score of 60, the stored
    /// value becomes 60.
    /// </summary>
    public void SavePlayerTrainingScore()
    {
        StringBuilder bb = new StringBuilder();

        bb.Append(SelectedAttackBowType);
        bb.Append("最佳");
        float aa = ObscuredPrefs.GetFloat(bb.ToString(), 0);
        if (aa <= Score)
        {
            ObscuredPrefs.SetFloat(bb.ToString(), Score);
        }
        else
        {
            ObscuredPrefs.SetFloat(bb.ToString(), aa);
        }
        ObscuredPrefs.Save();
    }
	/// <summary>
	///更新历史最高分数
	/// </summary>
    void RenewalHighScore()
    {
        // The comparison is strict, so an equal score leaves HighScore unchanged.
        if (this.Score > HighScore)
        {
            //大于最高分并更新
            this.HighScore = this.Score;
        }
    }
    /// <summary>
    /// 重置存档
    /// </summary>
    public void Reset()
    {
        // Wipes every stored key, then reruns Awake to reload the defaults. Because sInstance
        // already refers to this object, Awake does not destroy it.
        ObscuredPrefs.DeleteAll();
        Awake();
    }
    /// <summary>
    /// 钢铁之心
    /// </summary>
    /// <param name="type"></param>
    public void GetUltimateBowPeice(string type)
    {
        // Marks the piece for the given type as obtained, under "UltimatePeice" plus the type
        // name. Any other string writes no flag, but Save still runs.
        switch (type)
        {
            case "freeze":
                ObscuredPrefs.SetBool("UltimatePeicefreeze", true);
                break;
            case "stronger":
                ObscuredPrefs.SetBool("UltimatePeicestronger", true);
                break;
            case "multiple":
                ObscuredPrefs.SetBool("UltimatePeicemultiple", true);
                break;
            case "explosion":
                ObscuredPrefs.SetBool("UltimatePeiceexplosion", true);
                break;
            case "lightning":
                ObscuredPrefs.SetBool("UltimatePeicelightning", true);
                break;
            case "poison":
                ObscuredPrefs.SetBool("UltimatePeicepoison", true);
                break;
        }

        ObscuredPrefs.Save();
    }


    /// <summary>
    /// 购买箭头
    /// </summary>
    /// <param name="bow"></param>
    public bool BuyAttackBow(Bow bow)
    {
        return false;
    }
	/// <summary>
	/// 更新弓类型[旧版]
	/// </summary>
	/// <param name="bow"></param>
    public void SelectAttackBow(Bow bow)
    {
        //选择弓，以后选择弓只需要根据这几个变量确定
        switch (bow.bowType)
        {
            // This overload has no ULTIMATE case, so a bow of that type keeps the previously
            // selected type string.
            case EBOWTYPE.EXPLOSION:
                this.SelectedAttackBowType = "explosion";
                break;
            case EBOWTYPE.MULTIPLE:
                this.SelectedAttackBowType = "multiple";
                break;
            case EBOWTYPE.POISON:
                this.SelectedAttackBowType = "poison";
                break;
            case EBOWTYPE.LIGHTNING:
                this.SelectedAttackBowType = "lightning";
                break;
            case EBOWTYPE.STRONGER:
                this.SelectedAttackBowType = "stronger";
                break;
            case EBOWTYPE.FREEZE:
                this.SelectedAttackBowType = "freeze";
                break;
        }

        this.BowLevel = bow.level;

        //写入数据
        this.SelectedBowName = bow.bowName;
        this.SelectedBowSourceName = bow.bowSourceName;
        ObscuredPrefs.SetInt("BowLevel", this.BowLevel);
        ObscuredPrefs.SetString("SelectedBowName", this.SelectedBowName);
        ObscuredPrefs.SetString("SelectedAttackBowType", this.SelectedAttackBowType);
        // Besides the global "BowLevel", the level is stored under the bare type name; for example
        // "poison" is set to 3. SelectedBowLevelUp reads this key.
        ObscuredPrefs.SetInt(this.SelectedAttackBowType, this.BowLevel);
        ObscuredPrefs.SetString("SelectedBowSourceName", this.SelectedBowSourceName); ;
        ObscuredPrefs.Save();
    }
	/// <summary>
	/// 更新弓类型
	/// </summary>
	/// <param name="bowInfo"></param>
    public void SelectAttackBow(BowInfo bowInfo)
    {
        // Works like the Bow overload, but takes the source name from BowInfo.resourceName and
        // maps ULTIMATE to "ultimate".
        switch (bowInfo.bowType)
        {
            case EBOWTYPE.EXPLOSION:
                this.SelectedAttackBowType = "explosion";
                break;
            case EBOWTYPE.MULTIPLE:
                this.SelectedAttackBowType = "multiple";
                break;
            case EBOWTYPE.POISON:
                this.SelectedAttackBowType = "poison";
                break;
            case EBOWTYPE.LIGHTNING:
                this.SelectedAttackBowType = "lightning";
                break;
            case EBOWTYPE.STRONGER:
                this.SelectedAttackBowType = "stronger";
                break;
            case EBOWTYPE.FREEZE:
                this.SelectedAttackBowType = "freeze";
                break;
            case EBOWTYPE.ULTIMATE:
                this.SelectedAttackBowType = "ultimate";
                break;
        }

        this.BowLevel = bowInfo.level;

        //写入数据
        this.SelectedBowName = bowInfo.bowName;
        this.SelectedBowSourceName = bowInfo.resourceName;
        ObscuredPrefs.SetInt("BowLevel", this.BowLevel);
        ObscuredPrefs.SetString("SelectedBowName", this.SelectedBowName);
        ObscuredPrefs.SetString("SelectedAttackBowType", this.SelectedAttackBowType);
        ObscuredPrefs.SetInt(this.SelectedAttackBowType, this.BowLevel);
        ObscuredPrefs.SetString("SelectedBowSourceName", this.SelectedBowSourceName); ;
        ObscuredPrefs.Save();
    }

    public void SetSavePoint(Vector3 savePoint)
    {
        // Each bow type has its own save point, stored under the type name plus "LastPos", such as
        // "lightningLastPos".
        ObscuredPrefs.SetVector3((string)this.SelectedAttackBowType + "LastPos", savePoint);
        ObscuredPrefs.Save();
    }

    public bool SelectedBowLevelUp(int level)
    {
        // Upgrades only when the requested level exceeds the level stored for the current type,
        // which is 0 if absent. With 2 stored, a level of 3 updates everything and returns true. A
        // level of 2 changes nothing and returns false.
        if(ObscuredPrefs.GetInt(this.SelectedAttackBowType,0)<level)
        {
            this.BowLevel = level;
            List<BowInfo> l;
            switch ((string)this.SelectedAttackBowType)
            {
                case "explosion":
                    l = DataManager.Instance.Bow_ExplosionList;
                    break;
                case "multiple":
                    l = DataManager.Instance.Bow_MultipleList;
                    break;
                case "poison":
                    l = DataManager.Instance.Bow_PoisonList;
                    break;
                case "lightning":
                    l = DataManager.Instance.Bow_LightningList;
                    break;
                case "stronger":
                    l = DataManager.Instance.Bow_StrongerList;
                    break;
                case "freeze":
                    l = DataManager.Instance.Bow_FreezeList;
                    break;

                // Any other type string, including "ultimate", uses the stronger list.
                default:
                    l=DataManager.Instance.Bow_StrongerList;
                    break;


            }

            // Level 1 sits at index 0, so level 3 reads l[2]. The level must lie between 1 and the
            // list's count.
            BowInfo bowInfo = l[this.BowLevel - 1];
            //写入数据
            this.SelectedBowName = bowInfo.bowName;
            this.SelectedBowSourceName = bowInfo.resourceName;


            ObscuredPrefs.SetString("SelectedBowName", this.SelectedBowName);
            ObscuredPrefs.SetString("SelectedBowSourceName", this.SelectedBowSourceName);

            ObscuredPrefs.SetInt(this.SelectedAttackBowType, this.BowLevel);
            ObscuredPrefs.SetInt("BowLevel", this.BowLevel);
            ObscuredPrefs.Save();


            return true;
        }
        else
        {
            return false;
        }
        
    }

    
}
