/*
 * Holds fixed tier tables for bows, one list per arrow type, built when the component wakes and
 * kept across scene loads. Each entry is a BowInfo value for one tier, holding resource and bow
 * names, the names before and after it in the chain, price, level, type, damage, attribute damage
 * and a comment string. Every list except the ultimate one holds four tiers in level order, so a
 * tier's index equals its level minus one.
 */
using System.Collections.Generic;
using UnityEngine;

//게임의 기본 정보들 숫자 경로 등
public struct BowInfo
{
    public EBOWTYPE bowType;
    public string resourceName;
    public string bowName;
    public int bowPrice;
    /// <summary>
    /// Empty in the first tier of each list, as nextGetName is in the last.
    /// </summary>
    public string prevGetName;
    public string nextGetName;
    public int level;
    public int damage;
    public int attributeDamage;
    public string comment;

    /// <summary>
    /// Argument order differs from field order: price comes before level and type, then damage and
    /// attribute damage, and comment defaults to an empty string. In the first explosion row, the
    /// values 0 and 1 become price 0 and level 1.
    /// </summary>
    public BowInfo(string resourceName, string bowName, string prevGetName, string nextGetName, int price, int level, EBOWTYPE type, int damage, int attributeDamage,string comment ="")
    {
        this.resourceName = resourceName;
        this.bowName = bowName;
        this.prevGetName = prevGetName;
        this.bowPrice = price;
        this.bowType = type;
        this.level = level;
        this.nextGetName = nextGetName;
        this.damage = damage;
        this.attributeDamage = attributeDamage;
        this.comment = comment;
    }
}

public class DataManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by Awake during AddComponent in the getter, then again by the getter with the same
    /// component.
    /// </summary>
    static DataManager sInstance = null;
    //여기 속성별 정보들을 저장한다..
    //활의 속성별 정보들을 보관한다..

    public List<BowInfo> Bow_ExplosionList = new List<BowInfo>();
    public List<BowInfo> Bow_PoisonList = new List<BowInfo>();
    public List<BowInfo> Bow_MultipleList = new List<BowInfo>();
    public List<BowInfo> Bow_LightningList = new List<BowInfo>();
    public List<BowInfo> Bow_FreezeList = new List<BowInfo>();
    public List<BowInfo> Bow_StrongerList = new List<BowInfo>();
    public List<BowInfo> Bow_UltimateList = new List<BowInfo>();

    public static DataManager Instance
    {
        get
        {
            if (sInstance == null)
            {
                GameObject obj = new GameObject("_DataManager");
                sInstance = obj.AddComponent<DataManager>();
                
            }
            return sInstance;
        }
        private set { }
    }
    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }

        DontDestroyOnLoad(gameObject);
        // count restarts at 0 for each list, and because each list starts empty, Insert at count++
        // appends: tier 1 lands at index 0 and tier 4 at index 3.
        int count = 0;

        // Every row in these tables has price 0; all explosion tiers have damage 1 and attribute
        // damage 1.
        Bow_ExplosionList.Insert(count++, new BowInfo("Tier_1_explosion", "Explosion_Bow1", "", "Explosion_Bow2", 0, 1,EBOWTYPE.EXPLOSION,1,1,"爆炸\n伤害"));
        Bow_ExplosionList.Insert(count++, new BowInfo("Tier_2_explosion", "Explosion_Bow3", "Explosion_Bow2", "Explosion_Bow4", 0, 2, EBOWTYPE.EXPLOSION, 1,1, "爆炸\n伤害"));
        Bow_ExplosionList.Insert(count++, new BowInfo("Tier_3_explosion", "Explosion_Bow5", "Explosion_Bow4", "Explosion_Bow6", 0, 3, EBOWTYPE.EXPLOSION, 1,1, "爆炸\n伤害"));
        Bow_ExplosionList.Insert(count++, new BowInfo("Tier_4_explosion", "Explosion_Bow7", "Explosion_Bow6", "", 0, 4, EBOWTYPE.EXPLOSION, 1,1, "爆炸\n伤害"));

        count = 0;
        
        // Poison attribute damage grows 2, 2, 3, 4 across tiers while base damage stays 1.
        Bow_PoisonList.Insert(count++, new BowInfo("Tier_1_poison", "Poison_Bow1", "", "Poison_Bow2", 0, 1, EBOWTYPE.POISON, 1, 2, "使敌人中毒"));
        Bow_PoisonList.Insert(count++, new BowInfo("Tier_2_poison", "Poison_Bow3", "Poison_Bow2", "Poison_Bow4", 0, 2, EBOWTYPE.POISON, 1, 2, "使敌人中毒"));
        Bow_PoisonList.Insert(count++, new BowInfo("Tier_3_poison", "Poison_Bow5", "Poison_Bow4", "Poison_Bow6", 0, 3, EBOWTYPE.POISON, 1, 3, "使敌人中毒"));
        Bow_PoisonList.Insert(count++, new BowInfo("Tier_4_poison", "Poison_Bow7", "Poison_Bow6", "", 0, 4, EBOWTYPE.POISON, 1, 4, "使敌人中毒"));

        count = 0;

        // Multiple attribute damage rises 2, 3, 5, 7; for example, Bow_MultipleList[2] is level 3
        // with attribute damage 5.
        Bow_MultipleList.Insert(count++, new BowInfo("Tier_1_Multiple", "Multiple_Bow1", "", "Multiple_Bow2", 0, 1, EBOWTYPE.MULTIPLE, 1, 2, "多重\n箭矢"));
        Bow_MultipleList.Insert(count++, new BowInfo("Tier_2_Multiple", "Multiple_Bow3", "Multiple_Bow2", "Multiple_Bow4", 0, 2, EBOWTYPE.MULTIPLE, 1, 3, "多重\n箭矢"));
        Bow_MultipleList.Insert(count++, new BowInfo("Tier_3_Multiple", "Multiple_Bow5", "Multiple_Bow4", "Multiple_Bow6", 0, 3, EBOWTYPE.MULTIPLE, 1, 5, "多重\n箭矢"));
        Bow_MultipleList.Insert(count++, new BowInfo("Tier_4_Multiple", "Multiple_Bow7", "Multiple_Bow6", "", 0, 4, EBOWTYPE.MULTIPLE, 1, 7, "多重\n箭矢"));

        count = 0;

        // Lightning tiers, like the freeze tiers below, differ only in names and level, with
        // damage and attribute damage both 1.
        Bow_LightningList.Insert(count++, new BowInfo("Tier_1_Lightning", "Lightning_Bow1", "", "Lightning_Bow2", 0, 1, EBOWTYPE.LIGHTNING, 1, 1, "垂直伤害"));
        Bow_LightningList.Insert(count++, new BowInfo("Tier_2_Lightning", "Lightning_Bow3", "Lightning_Bow2", "Lightning_Bow4", 0, 2, EBOWTYPE.LIGHTNING, 1, 1, "垂直伤害"));
        Bow_LightningList.Insert(count++, new BowInfo("Tier_3_Lightning", "Lightning_Bow5", "Lightning_Bow4", "Lightning_Bow6", 0, 3, EBOWTYPE.LIGHTNING, 1, 1, "垂直伤害"));
        Bow_LightningList.Insert(count++, new BowInfo("Tier_4_Lightning", "Lightning_Bow7", "Lightning_Bow6", "", 0, 4, EBOWTYPE.LIGHTNING, 1, 1, "垂直伤害"));
        
        count = 0;

        Bow_FreezeList.Insert(count++, new BowInfo("Tier_1_Frost", "Freeze_Bow1", "", "Freeze_Bow2", 0, 1,EBOWTYPE.FREEZE,1,1,"冰冻敌人"));
        Bow_FreezeList.Insert(count++, new BowInfo("Tier_2_Frost", "Freeze_Bow3", "Freeze_Bow2", "Freeze_Bow4", 0, 2, EBOWTYPE.FREEZE, 1, 1, "冰冻敌人"));
        Bow_FreezeList.Insert(count++, new BowInfo("Tier_3_Frost", "Freeze_Bow5", "Freeze_Bow4", "Freeze_Bow6", 0, 3, EBOWTYPE.FREEZE, 1, 1, "冰冻敌人"));
        Bow_FreezeList.Insert(count++, new BowInfo("Tier_4_Frost", "Freeze_Bow7", "Freeze_Bow6", "", 0, 4, EBOWTYPE.FREEZE, 1, 1, "冰冻敌人"));

        count = 0;

        // Stronger is the only type whose base damage rises with level, from 1 to 4, while
        // attribute damage stays at 1.
        Bow_StrongerList.Insert(count++, new BowInfo("Tier_1_stronger", "Stronger_Bow1", "", "Stronger_Bow2", 0, 1,EBOWTYPE.STRONGER,1,1,"更多伤害"));
        Bow_StrongerList.Insert(count++, new BowInfo("Tier_2_stronger", "Stronger_Bow3", "Stronger_Bow2", "Stronger_Bow4", 0, 2, EBOWTYPE.STRONGER, 2, 1, "更多伤害"));
        Bow_StrongerList.Insert(count++, new BowInfo("Tier_3_stronger", "Stronger_Bow5", "Stronger_Bow4", "Stronger_Bow6", 0, 3, EBOWTYPE.STRONGER, 3, 1, "更多伤害"));
        Bow_StrongerList.Insert(count++, new BowInfo("Tier_4_stronger", "Stronger_Bow7", "Stronger_Bow6", "", 0, 4, EBOWTYPE.STRONGER, 4, 1, "更多伤害"));

        // The single ultimate entry sits at index 0 with level 1 and empty bow and chain names.
        Bow_UltimateList.Add(new BowInfo("Ultimate","","","",0,1,EBOWTYPE.ULTIMATE,1,1,"激活\n3个随机\n技能"));
    }



}
