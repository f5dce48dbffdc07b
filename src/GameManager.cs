/*
 * Runs one gameplay scene. Awake prepares the enemy pool and particle effects. Start then checks
 * on every physics step for the character's death and refreshes the score label. The score is the
 * best value seen this run: kills in genocide mode, otherwise height in meters. The public methods
 * are UI handlers for pause, revive after a rewarded ad, saving the score, scene changes and
 * spawning skill prefabs, and they coordinate the Character, UIManager, PlayerInfo and
 * ObjectPoolManager singletons. Most handlers first play one of two click sounds, chosen at
 * random.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Cleared in OnDestroy so the instance in the next scene can claim the slot in Awake.
    /// </summary>
    private static GameManager sInstance = null;

    public TargetFollowY targetFollowY;
    public bool gameStart = false;
    bool gamePause = false;

    public Transform maxLeftTrans;
    public Transform maxRightTrans;

    [SerializeField]
    [Header("InGame")]
    private Text scoreText;
    /// <summary>
    /// Running maximum. Start resets it to 0, and within a scene it only rises.
    /// </summary>
    private float score = 0;

    [SerializeField]
    private GameObject blastHorizontalSrc;
    [SerializeField]
    private GameObject blastVerticalSrc;

    [SerializeField]
    private GameObject IcicleSrc;

    public CameraShake cameraShake;
    [HideInInspector]
    public float startScoreHeight;

    public bool isOnemore = false;
    public Vector3 playerLastPosition = Vector3.zero;
    public Quaternion playerLastRotation;
    private StageType lastST;

    /// <summary>
    /// Reused for every label update instead of building a new string each step.
    /// </summary>
    private StringBuilder sb = new StringBuilder();

    /// <summary>
    /// Lazily creates a GameManager on a new GameObject if none exists yet. That new component runs
    /// its own Awake and readies the pools as well.
    /// </summary>
    public static GameManager Instance
    {
        get
        {
            if ( sInstance == null )
            {
                var go = new GameObject( "_GameManager" );
                sInstance = go.AddComponent<GameManager>();
            }
            return sInstance;
        }
        private set {}
    }

    private void Awake()
    {        
        // Only the first instance claims the slot; a later one still readies the pools and sets
        // its own flags.
        if ( sInstance == null )
        {
            sInstance = this;
        }

        ObjectPoolManager.Instance.ReadyPool( "Enemy", 30 );
        ParticleManager.Instance.ReadyParticle( "Boom" );
        ParticleManager.Instance.ReadyParticle( "Lightning" );
        ParticleManager.Instance.ReadyParticle( "HOS" );
        ParticleManager.Instance.ReadyParticle( "HOS_Reverse" );
        ParticleManager.Instance.ReadyParticle( "StrongerEnergyCharging" );
        ParticleManager.Instance.ReadyParticle( "Save" );
        ParticleManager.Instance.ReadyParticle( "EnemySpawn" );
        ParticleManager.Instance.ReadyParticle( "disableStar" );
        ParticleManager.Instance.ReadyParticle( "MultipleTier4Effect" );
        ParticleManager.Instance.ReadyParticle( "MultipleTier3Effect" );
        ParticleManager.Instance.ReadyParticle( "MultipleTier2Effect" );
        ParticleManager.Instance.ReadyParticle( "MultipleTier1Effect" );
        ParticleManager.Instance.ReadyParticle( "ExplosionTier4Effect2" );
        ParticleManager.Instance.ReadyParticle( "FreezeTier4Effect2" );
        ParticleManager.Instance.ReadyParticle( "PoisonTier4Effect2" );
        ParticleManager.Instance.ReadyParticle( "LightningTier4Effect2" );
        ParticleManager.Instance.ReadyParticle( "StrongerTier4Effect2" );

        SpriteParticleManager.Instance.ReadyParticle( "StrongerTier1Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "LightningTier1Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "FreezeTier1Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "ExplosionTier1Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "PoisonTier1Effect" );
           
        SpriteParticleManager.Instance.ReadyParticle( "StrongerTier2Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "LightningTier2Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "FreezeTier2Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "ExplosionTier2Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "PoisonTier2Effect" );

        SpriteParticleManager.Instance.ReadyParticle( "StrongerTier3Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "LightningTier3Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "FreezeTier3Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "ExplosionTier3Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "PoisonTier3Effect" );

        SpriteParticleManager.Instance.ReadyParticle( "StrongerTier4Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "LightningTier4Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "FreezeTier4Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "ExplosionTier4Effect" );
        SpriteParticleManager.Instance.ReadyParticle( "PoisonTier4Effect" );

        SpriteParticleManager.Instance.ReadyParticle( "WindEffect" );

        gamePause = false;
        gameStart = true;
    }

    private void OnDestroy()
    {
        sInstance = null;
    }

    private void OnEnable()
    {
        // Deactivates any enemies still active in the pool from earlier use.
        ObjectPoolManager.Instance.GetPool( "Enemy" ).AllInActive();
        ADSManager.Instance.LineBannerOn();
    }

    private IEnumerator Start()
    {
        // Restores normal time in case a pause or ad left timeScale at 0 before this scene loaded.
        Time.timeScale = 1f;
        // The saved position is keyed per bow; for example, bow type "ultimate" reads
        // "ultimateLastPos". The given default is used when nothing is saved.
        Vector3 newPos = ObscuredPrefs.GetVector3( PlayerInfo.Instance.SelectedAttackBowType + "LastPos", new Vector3( -1.66f, -0.81f, 0 ) );
        playerLastPosition = newPos;
        playerLastRotation = Quaternion.identity;
        Character.Instance.Reset();

        WaitForFixedUpdate wait = new WaitForFixedUpdate();
        // Reads the character's transform as it stands after the Reset call above.
        RenewalLastPosition();

        score = 0;
        while(true)
        {
            // Clearing gameStart means GameOver fires once, not on every step while the character
            // stays dead. GameReset and OneMoreYes set it true again.
            if( gameStart && Character.Instance.isDie )
            {
                gameStart = false;
                UIManager.Instance.GameOver();
            }
            
            if( scoreText != null )
            {
                if( Character.Instance.isGenocideMode )
                {
                    // The kill score is truncated to an int before the comparison, so 12.9 shows
                    // as "12 Kill".
                    int newScore = (int)GenocideManager.Instance.score;
                    score = Mathf.Max( score, newScore );
                    sb.Length = 0;
                    sb.AppendFormat("{0} Kill", score );
                    scoreText.text = sb.ToString();
                }
                else
                {
                    float newScore = Character.Instance.transform.position.y;
                    // Height counts only when it beats the best so far, so falling does not lower
                    // the label; a best of 14.37 shows as "14.4 M".
                    score = Mathf.Max( score, newScore );
                    sb.Length = 0;
                    sb.AppendFormat("{0:F1} M", score );
                    scoreText.text = sb.ToString();
                }
            }
            // The loop never exits by itself. It stops only when the object is disabled or
            // destroyed.
            yield return wait;
        }
    }

    /// <summary>
    /// Restart within the same scene. Besides resetting the character and the camera follow, it
    /// deactivates every pooled object.
    /// </summary>
    public void GameReset()
    {
        Character.Instance.Reset();
        if( targetFollowY != null )
        {
            targetFollowY.Reset();
        }
        ObjectPoolManager.Instance.AllInActive();
        gameStart = true;
        UIManager.Instance.GameOverClose();
    }

    /// <summary>
    /// Records the character's position and rotation. It then casts 10-unit rays straight down onto
    /// the Block layer from points left, center and right of a spot rayIntervalY above the
    /// character, to find the StageType of the block beneath. Left is tried first, then center,
    /// then right. If none hits, lastST keeps its previous value. The result goes to
    /// PlayerInfo.SetLastHeight.
    /// </summary>
    public void RenewalLastPosition()
    {
        playerLastPosition = Character.Instance.transform.position;
        playerLastRotation = Character.Instance.transform.rotation;

        Ray2D sideLeftRay;
        sideLeftRay = new Ray2D();
        sideLeftRay.origin = (playerLastPosition + new Vector3(-Character.Instance.rayIntervalX, Character.Instance.rayIntervalY, 0));
        sideLeftRay.direction = Vector2.down;

        Ray2D sideRightRay;
        sideRightRay = new Ray2D();
        sideRightRay.origin = (playerLastPosition + new Vector3(Character.Instance.rayIntervalX, Character.Instance.rayIntervalY, 0));
        sideRightRay.direction = Vector2.down;

        Ray2D frontRay;
        frontRay = new Ray2D();
        frontRay.origin = (playerLastPosition + new Vector3( 0, Character.Instance.rayIntervalY, 0));
        frontRay.direction = Vector2.down;

        RaycastHit2D hitInfoLine = Physics2D.Raycast( sideLeftRay.origin, sideLeftRay.direction, 10, LayerMask.GetMask("Block") );
        if( hitInfoLine.collider != null )
        {
            lastST = hitInfoLine.collider.gameObject.GetComponentInParent<StageType>();
        }
        else
        {
            RaycastHit2D hitInfoLine2 = Physics2D.Raycast( frontRay.origin, frontRay.direction, 10, LayerMask.GetMask("Block") );
            if( hitInfoLine2.collider != null )
            {
                lastST = hitInfoLine2.collider.gameObject.GetComponentInParent<StageType>();
            }
            else
            {
                RaycastHit2D hitInfoLine3 = Physics2D.Raycast( sideRightRay.origin, sideRightRay.direction, 10, LayerMask.GetMask("Block") );
                if( hitInfoLine3.collider != null )
                {
                    lastST = hitInfoLine3.collider.gameObject.GetComponentInParent<StageType>();
                }
            }
        }
        PlayerInfo.Instance.SetLastHeight(playerLastPosition, lastST);
    }

    /// <summary>
    /// Toggles pause. A timeScale of 0 also stops the physics steps that Start waits on, so scoring
    /// and death checks freeze until the second call.
    /// </summary>
    public void GamePause()
    {
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }

        if (!gamePause)
        {
            Time.timeScale = 0f;

            gamePause = true;
            UIManager.Instance.GamePauseOn();
        }
        else
        {
            Time.timeScale = 1f;

            gamePause = false;
            UIManager.Instance.GamePauseOff();
        }
    }


    /// <summary>
    /// Revives without clearing the pools, unlike GameReset, so enemies stay where they are.
    /// </summary>
    public void OneMoreYes()
    {
        Character.Instance.Reset();
        if( targetFollowY != null )
        {
            targetFollowY.Reset();
        }
        UIManager.Instance.GameOverClose();

        gameStart = true;
    }

    public void OneMoreYesShowADS()
    {        
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }

        // With no connection, only the click sound plays.
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            // timeScale stays 0 here until other code sets it back. Start in the next scene also
            // sets it back to 1.
            Time.timeScale = 0;
            ADSManager.Instance.ShowRewardVideo();
        }        
    }

    /// <summary>
    /// Saves and shows the score for the current mode. The three branches are exclusive, and
    /// training mode is checked first.
    /// </summary>
    public void GameScoreOn()
    {
        if (Random.Range(0, 2) == 0)
        {
            AudioManager.PlaySFX("click_01");
        }
        else
        {
            AudioManager.PlaySFX("click_02");
        }
        
        // Training mode saves nothing and opens no score screen.
        if( Character.Instance.isTrainingMode )
        {
            // 아무 것도 안한다
        }
        else if( Character.Instance.isGenocideMode )
        {
            PlayerInfo.Instance.SetGenocideScore( (int)GenocideManager.Instance.score );
            PlayerInfo.Instance.SaveGenocideScore();

            UIManager.Instance.GameScoreGenocideSceneOn();
        }
        else
        {
            // Saves the best height held in score, not the character's current height.
            PlayerInfo.Instance.SetScore( score );
            PlayerInfo.Instance.SavePlayerScore();

            UIManager.Instance.GameScoreSceneOn();

            SocialPlatformManager.Instance.CheckScoreAchivement();
        }
    }

    public void GoMain()
    {
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }
        UIManager.Instance.LoadingScreenOn();
        ObjectPoolManager.Instance.AllInActive();
        // Deactivates the pools, then gives the loading screen one frame to appear before the
        // blocking load.
        StartCoroutine(GoMainCoroutine());
    }

    private IEnumerator GoMainCoroutine()
    {
        yield return null;
        SceneManager.LoadScene(0);
    }

    public void SkillBlastHorizontal()
    {
        Instantiate( blastHorizontalSrc, Vector3.zero, Quaternion.identity );
    }

    public void SkillBlastVertical()
    {
        Instantiate( blastVerticalSrc, Vector3.zero, Quaternion.identity );
    }

    public void SkillIcicle()
    {
        Instantiate( IcicleSrc, Vector3.zero, Quaternion.identity );
    }
    /// <summary>
    /// Overload that places the icicle at pos with rot and sets scale to one, instead of leaving it
    /// at the origin.
    /// </summary>
    public void SkillIcicle( Vector3 pos, Quaternion rot )
    {
        GameObject go = Instantiate( IcicleSrc, Vector3.zero, Quaternion.identity ) as GameObject;
        if( go != null )
        {
            Transform t = go.transform;
            t.position = pos;
            t.rotation = rot;
            t.localScale = Vector3.one;
        }
    }

    public void ShakeCamera()
    {
        if( cameraShake != null )
        {
            cameraShake.ShakeCamera();
        }
    }


    public void SceneTrainingReload()
    {
        // LoadScene takes effect at the end of the frame, so the click sound below still plays.
        SceneManager.LoadScene(2);
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }
    }

    public void SceneInfinityReload()
    {
        SceneManager.LoadScene(1);
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }
    }  

    public void SceneGenocideReload()
    {
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }
        // Here the sound is played before LoadScene; either order works because the load completes
        // at frame end.
        SceneManager.LoadScene(3);
    }

    public void SceneStageReload()
    {
        SceneManager.LoadScene(2);
        if( Random.Range(0, 2) == 0 )
        {
            AudioManager.PlaySFX( "click_01" );
        }
        else
        {
            AudioManager.PlaySFX( "click_02" );
        }
    }   
}
