using System.Collections;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Stage mode: the stage is cleared once the character stands on the goal block. Clearing stage
/// 20 also gives the selected type's ultimate bow piece.
/// </summary>
public class StageGameManager : MonoBehaviour
{
    private static StageGameManager sInstance;

    public static StageGameManager Instance
    {
        get { return sInstance; }
        private set { }
    }

    [HideInInspector]
    public int stageNum = 0;
    [HideInInspector]
    public bool stageClear = false;

    /// <summary>
    /// The block the character's ground rays report when it stands on the goal.
    /// </summary>
    [SerializeField]
    GameObject goalBlock;

    /// <summary>
    /// The six pieces of the ultimate bow, as MainUIManager.LoadBowInfo checks them.
    /// </summary>
    static readonly string[] pieceKeys =
    {
        "UltimatePeicefreeze", "UltimatePeicestronger", "UltimatePeicemultiple",
        "UltimatePeicepoison", "UltimatePeicelightning", "UltimatePeiceexplosion"
    };

    void Awake()
    {
        if (sInstance == null) sInstance = this;

        stageNum = PlayerInfo.Instance.StageNumber;
    }

    private void OnEnable()
    {
        StartCoroutine("CheckGoalCoroutine");
    }

    IEnumerator CheckGoalCoroutine()
    {
        // From the first frame on, once the character is awake; floorReserve is the block it last
        // landed on.
        yield return null;
        while (Character.Instance.floorReserve != goalBlock)
        {
            yield return null;
        }

        stageClear = true;
        if (stageNum == 20)
        {
            PlayerInfo.Instance.GetUltimateBowPeice(PlayerInfo.Instance.SelectedAttackBowType);
            SocialPlatformManager.Instance.CheckClearRune();
            if (HaveAllPieces())
            {
                SocialPlatformManager.Instance.CheckUltBow();
            }
        }

        // Saves the clear and stars and shows the clear popup.
        UIManager.Instance.OnPopupClear();
    }

    bool HaveAllPieces()
    {
        for (int i = 0; i < pieceKeys.Length; i++)
        {
            if (ObscuredPrefs.GetBool(pieceKeys[i]) == false)
                return false;
        }
        return true;
    }
}
