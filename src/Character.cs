/*
 * Drives a 2D archer character. It aims with a touch pad, turns its chest and lower body toward
 * the aim, draws its bow string with two line renderers, and fires either a teleport arrow or a
 * selected attack arrow. Awake caches components and builds both bows, OnEnable starts two endless
 * per-frame loops for aiming and the off-screen check, and Start hides every arrow and enters
 * idle. A normal shot runs ShootArrow, then InVisible hides the body; SetTargetPositionForMove
 * starts MoveForTarget, which chains into SpriteVisible, ConfirmIsGround and WaitForLanding until
 * the character stands idle again. The flags isAiming, isShoot, isShootReady, isGround, isDie,
 * isInvincible and isMoveForTarget are shared between these methods and coroutines and gate what
 * each may do, while Die, Reset, InvincibleOn, Freeze and the poison handlers change that state
 * outside the shot cycle.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Character : MonoBehaviour
{
    private const float halfWidth = 0.16f;
    private const float fullHeight = 0.723f;
    /// <summary>
    /// When true, a shot in stage mode leaves leftArrowCount unchanged, so the counter never runs
    /// down.
    /// </summary>
    public bool debugMode = false;

    /// <summary>
    /// Set by the first Character whose Awake runs; a later instance sees it non-null and leaves it
    /// alone, and the Instance setter discards any value, so Awake is the only place it is
    /// assigned.
    /// </summary>
    private static Character sInstance = null;
    public static Character Instance
    {
        get { return Character.sInstance; }
        private set { }
    }

    /// <summary>
    /// Runs before OnEnable and Start, which depend on what it caches: components, both bows and
    /// the string renderers. bowPositionPivot must already be assigned, because both bows are
    /// instantiated under it and its local position is saved here for ArrowPosReset.
    /// </summary>
    void Awake()
    {
        if (sInstance == null)
            sInstance = this;

        characterLayer = LayerMask.NameToLayer("Character");
        hitColliderLayer = LayerMask.NameToLayer("CharacterHitBox");
        moveCharacterLayer = LayerMask.NameToLayer("MoveCharacter");

        // The public fields transform, rigidbody2D and collider2D declared further down shadow the
        // Component members of the same names, so each is filled once here and read directly by
        // every later method.
        transform = GetComponent<Transform>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        collider2D = GetComponentsInChildren<Collider2D>();
        // Collected before either bow is instantiated below, so the bow animators are not in this
        // array; that is why every animation change also plays bowAnim separately.
        anims = GetComponentsInChildren<Animator>();

        // The teleport bow, used with normal arrows, comes from Resources and is placed under the
        // pivot with the same fixed local offset, identity rotation and unit scale that LoadMyBow
        // gives the selected bow.
        GameObject teleBowObj = Resources.Load<GameObject>("Bow/TeleBow");
        if (teleBowObj != null)
        {
            myBowTeleObject = Instantiate(teleBowObj, bowPositionPivot) as GameObject;
            Transform bowTransform = myBowTeleObject.transform;
            bowTransform.localPosition = new Vector3(0.053f, 0f, 0f);
            bowTransform.localRotation = Quaternion.identity;
            bowTransform.localScale = Vector3.one;
        }

        // The ultimate effect stays hidden until AimingStart shows it for the ultimate attack
        // type.
        if (ultFxAnim != null)
        {
            ultFxAnim.gameObject.SetActive(false);
        }
        LoadMyBow();

        // The character starts in normal-arrow mode (isAttackArrow false), so the selected bow is
        // hidden and the teleport bow shown, and bowAnim, which LoadMyBow pointed at the selected
        // bow, is switched to the teleport bow; SwitchAttackType swaps all three again.
        if (myBowObject != null)
        {
            myBowObject.SetActive(false);
        }
        if(myBowTeleObject != null) myBowTeleObject.SetActive(true);
        bowAnim = myBowTeleObject.GetComponent<Animator>();
        // The teleport bow's child named Model holds the animator whose speed LateUpdateCoroutine
        // scales with draw strength.
        teleBowAnim = myBowTeleObject.transform.FindChild("Model").GetComponent<Animator>();

        isGround = true;

        bowPositionPivotLocal = bowPositionPivot.localPosition;
        // The counter starts full; Start's ReloadLeftArrow then writes it to the UI.
        leftArrowCount = leftArrowMaxCount;
        
        // Both string renderers begin hidden and on the Arrow sorting layer; BowStringRender shows
        // and relayers them each frame.
        if(lineRenderer1 != null) lineRenderer1.gameObject.SetActive(false);
        if(lineRenderer1 != null) lineRenderer1.sortingLayerName = "Arrow";
        if (lineRenderer2 != null) lineRenderer2.gameObject.SetActive(false);
        if (lineRenderer2 != null) lineRenderer2.sortingLayerName = "Arrow";

        if (isTrainingMode)
        {
            AudioManager.PlayBGM("BGM_01");
        }
        else
        {
            AudioManager.PlayBGM("BGM_01");
        }
    }

    /// <summary>
    /// Can be called again after Awake: any previous selected bow is destroyed, then the prefab
    /// named by PlayerInfo's SelectedBowSourceName is loaded from Resources under Bow. From the new
    /// bow's BowString it copies the two string end points, the right-arm rest x and the string
    /// colour, which BowStringRender, LateUpdateCoroutine and BlinkCoroutine read. If the prefab is
    /// not found, these fields keep their earlier values.
    /// </summary>
    public void LoadMyBow()
    {
        if (myBowObject != null)
        {
            Destroy(myBowObject);
        }

        GameObject bowResource = Resources.Load<GameObject>("Bow/" + (string)PlayerInfo.Instance.SelectedBowSourceName);
        if (bowResource != null)
        {
            myBowObject = Instantiate(bowResource, bowPositionPivot) as GameObject; Transform bowTransform = myBowObject.transform;
            bowTransform.localPosition = new Vector3(0.053f, 0f, 0f);
            bowTransform.localRotation = Quaternion.identity;
            bowTransform.localScale = Vector3.one;

            // bowSpriteRenderer is the sprite that InVisible, SpriteVisible, BlinkCoroutine and
            // Freeze hide, fade or tint together with the body renderers.
            bowSpriteRenderer = myBowObject.GetComponentInChildren<SpriteRenderer>();
            bowAnim = myBowObject.GetComponent<Animator>();

            BowString bowString = myBowObject.GetComponent<BowString>();
            bowUpPoint = bowString.bowStringUp;
            bowDownPoint = bowString.bowStringDown;
            bowStringRightLocalPosX = bowString.rightArmLocalX;
            bowStringColor = bowString.stringColor;

            if (lineRenderer1 != null)
            {
                // Both ends get the same colour; BlinkCoroutine later changes only its alpha and
                // reapplies it.
                lineRenderer1.SetColors(bowStringColor, bowStringColor);
            }

            if (lineRenderer2 != null)
            {
                lineRenderer2.SetColors(bowStringColor, bowStringColor);
            }
        }
    }

    /// <summary>
    /// Runs after Awake and OnEnable. Every arrow object starts inactive so only the one
    /// AimingStart activates is seen; ArrowPosReset then puts the bow and the current mode's arrows
    /// at rest, the counter text is written and the idle pose is entered.
    /// </summary>
    void Start()
    {
        if(myArrow != null) myArrow.gameObject.SetActive(false);
        if (myExplosionArrow != null) myExplosionArrow.gameObject.SetActive(false);
        if (myMultipleArrow != null) myMultipleArrow.gameObject.SetActive(false);
        if (myPoisonArrow != null) myPoisonArrow.gameObject.SetActive(false);
        if (myFreezeArrow != null) myFreezeArrow.gameObject.SetActive(false);
        if (myLightningArrow != null) myLightningArrow.gameObject.SetActive(false);
        if (myUltimateArrow != null) myUltimateArrow.gameObject.SetActive(false);
        if (myStrongerArrow != null) myStrongerArrow.gameObject.SetActive(false);

        ArrowPosReset();
        ReloadLeftArrow();
        MotionIdle();
    }

    /// <summary>
    /// Starts the two endless loops by name; deactivating the GameObject stops them, and
    /// re-activating runs this again. The two colliders that Die switches off are turned back on
    /// here.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine("UpdateCoroutine");
        StartCoroutine("LateUpdateCoroutine");
        charBlockCollider.enabled = true;
        charHitCollider.enabled = true;
    }

    IEnumerator UpdateCoroutine()
    {
        // Waits one frame first, so Start has run before the first string or joint update.
        yield return null;
        while (true)
        {
            BowStringRender();
            // A zero pad vector means no drag, so the joints keep their last rotation.
            if (touchPad != null && touchPad.ControlNormalizeVector != Vector3.zero)
            {
                float angleY = 0f;
                float angleTemp = 0f;

                // The angle is measured from the pad vector pointing left: acos(-x) gives 0 for
                // (-1,0) and 90 for (0,-1), and a positive y makes it negative. For x > 0 the
                // angle is negated again and the lower body is turned 180 around Y. Trace
                // (0.6,0.8): acos(-0.6) is 126.87, y > 0 gives -126.87, x > 0 gives 126.87, so the
                // chest gets Euler(-180,-180,126.87) and the lower body (0,180,0). Trace
                // (-0.6,-0.8): acos(0.6) is 53.13, kept, chest (0,0,53.13), lower body (0,0,0).
                float angle = Mathf.Acos(-touchPad.ControlNormalizeVector.x);
                if (touchPad.ControlNormalizeVector.y > 0f)
                    angle *= -1f;

                angle *= Mathf.Rad2Deg;

                if (touchPad.ControlNormalizeVector.x > 0f)
                {
                    angleY = 180f;
                    angle *= -1f;
                    angleTemp = -180f;
                }

                if (chestJointTrans != null)
                    chestJointTrans.localRotation = Quaternion.Euler(new Vector3(angleTemp, angleTemp, angle));
                if (botJointTrans != null)
                    botJointTrans.localRotation = Quaternion.Euler(new Vector3(0f, angleY, 0f));
            }
            yield return null;
        }
    }

    // 활시위 그리기
    void BowStringRender()
    {
        // Every early exit hides both segments, so a string is drawn only in attack-arrow mode,
        // with all points and bowAnim present, while the bow animator is in ShootReady, Idle or
        // Shoot, and not during the teleport move.
        if (!isAttackArrow)  // 일반 화살 조준중
        {
            if(lineRenderer1 != null) lineRenderer1.gameObject.SetActive(false);
            if (lineRenderer2 != null) lineRenderer2.gameObject.SetActive(false);
            return;
        }
        if (handPosition == null || bowUpPoint == null || bowDownPoint == null || bowAnim == null)
        {
            if(lineRenderer1 != null) lineRenderer1.gameObject.SetActive(false);
            if (lineRenderer2 != null) lineRenderer2.gameObject.SetActive(false);
            return;
        }
        AnimatorStateInfo info = bowAnim.GetCurrentAnimatorStateInfo(0);
        if (!info.IsName("ShootReady") && !info.IsName("Idle") && !info.IsName("Shoot"))
        {
            if (lineRenderer1 != null) lineRenderer1.gameObject.SetActive(false);
            if (lineRenderer2 != null) lineRenderer2.gameObject.SetActive(false);
            return;
        }
        if (isMoveForTarget) // 타겟 쪽으로 이동중
        {
            if (lineRenderer1 != null) lineRenderer1.gameObject.SetActive(false);
            if (lineRenderer2 != null) lineRenderer2.gameObject.SetActive(false);
            return;
        }

        // Every endpoint is given z -5, so both segments share one depth whatever the z of the bow
        // points and hand.
        float zDepth = -5f;
        // isAiming is read through Character.Instance, which is this object when it was the first
        // to awake. While aiming the string bends at the hand as two segments, top to hand and
        // hand to bottom, on the Arrow layer; otherwise one straight segment joins top and bottom
        // on the Default layer and the second renderer is hidden.
        if (Character.Instance.isAiming)
        {
            if (lineRenderer1 != null)
            {
                lineRenderer1.sortingLayerName = "Arrow";
            }
            if (lineRenderer2 != null)
            {
                lineRenderer2.sortingLayerName = "Arrow";
            }

            if (lineRenderer1 != null)
            {
                if (!lineRenderer1.gameObject.activeSelf) lineRenderer1.gameObject.SetActive(true);
                Vector3 lineFirstPos = bowUpPoint.position;
                lineFirstPos.z = zDepth;
                lineRenderer1.SetPosition(0, lineFirstPos);
                lineFirstPos = handPosition.position;
                lineFirstPos.z = zDepth;

                lineRenderer1.SetPosition(1, lineFirstPos);
            }

            if (lineRenderer2 != null)
            {
                if (!lineRenderer2.gameObject.activeSelf) lineRenderer2.gameObject.SetActive(true);
                Vector3 lineSecondPos = handPosition.position;
                lineSecondPos.z = zDepth;
                lineRenderer2.SetPosition(0, lineSecondPos);
                lineSecondPos = bowDownPoint.position;
                lineSecondPos.z = zDepth;
                lineRenderer2.SetPosition(1, lineSecondPos);
            }
        }
        else
        {

            if (lineRenderer1 != null)
            {
                lineRenderer1.sortingLayerName = "Default";
            }
            if (lineRenderer2 != null)
            {
                lineRenderer2.sortingLayerName = "Default";
            }
            if (lineRenderer1 != null)
            {
                if (!lineRenderer1.gameObject.activeSelf) lineRenderer1.gameObject.SetActive(true);
                Vector3 lineFirstPos = bowUpPoint.position;
                lineFirstPos.z = zDepth;
                lineRenderer1.SetPosition(0, lineFirstPos);
                lineFirstPos = bowDownPoint.position;
                lineFirstPos.z = zDepth;
                lineRenderer1.SetPosition(1, lineFirstPos);
            }

            if (lineRenderer2 != null)
            {
                if (lineRenderer2.gameObject.activeSelf) lineRenderer2.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Skips two frames, then runs once at the end of every frame, reusing a single
    /// WaitForEndOfFrame for every wait.
    /// </summary>
    IEnumerator LateUpdateCoroutine()
    {
        yield return null;
        yield return null;

        WaitForEndOfFrame wait = new WaitForEndOfFrame();

        while (true)
        {
            // While the camera shake runs, the whole body of the loop is skipped for that frame,
            // so neither the off-screen test nor the arm pull is applied.
            if (GameManager.Instance.cameraShake.isRunning)
            {
                yield return wait;
                continue;
            }

            if (!isDie)
            {
                // A point 0.7 above the pivot is projected to screen pixels; once its y is below
                // -0.5 or above pixelHeight + 0.5 (for a 1080-pixel screen, above 1080.5) isDie is
                // set directly. Die is not called, so no hit animation, knockback or collider
                // change happens, and only vertical exits count.
                Vector3 pos = transform.position + new Vector3(0f, 0.7f, 0f);
                Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
                if (screenPos.y < -0.5f || screenPos.y > Camera.main.pixelHeight + 0.5f)
                {
                    isDie = true;
                }
            }

            if (touchPad != null && bowAnim != null)
            {
                AnimatorStateInfo info = bowAnim.GetCurrentAnimatorStateInfo(0);
                // The arm is pulled back only while the bow animator is in ShootReady.
                if (info.IsName("ShootReady"))
                {
                    if (rightArmTrans != null)
                    {
                        // The right arm slides from the bow's rest x toward -0.015 as draw
                        // strength rises, with Lerp clamping strength to 0..1. With a rest x of
                        // 0.2 and strength 0.5 the arm sits at 0.2 + (-0.015 - 0.2) * 0.5 =
                        // 0.0925.
                        float localPosX = Mathf.Lerp(bowStringRightLocalPosX, -0.015f, touchPad.ControlStrength);
                        Vector3 newPos = rightArmTrans.localPosition;
                        newPos.x = localPosX;
                        rightArmTrans.localPosition = newPos;

                        if (!isAttackArrow)
                        {
                            // In normal-arrow mode the teleport bow model animates faster as the
                            // draw deepens: speed 1 at zero strength, 1.5 at half, 2 at full.
                            teleBowAnim.speed = Mathf.Lerp(1f, 2f, touchPad.ControlStrength);
                        }
                    }
                }
                else
                {
                    // Outside ShootReady the arm returns to its local origin.
                    rightArmTrans.localPosition = Vector3.zero;
                }
            }

            yield return wait;
        }
    }

    /// <summary>
    /// Fires the loaded arrow from the current aim and records what Reset and the scoring need: the
    /// standing spot, the floor block's pose and the arrow count. Work after the release runs in
    /// coroutines: InVisible for a normal arrow, UltFxAnimOff for the ultimate effect.
    /// </summary>
    public void ShootArrow()
    {
        Ray2D ray;
        ray = new Ray2D();
        // The ray runs from 0.1 above the pivot to 0.2 below it, so only a Block directly under
        // the feet counts as standing on one.
        ray.origin = transform.position + new Vector3(0f, 0.1f, 0f);
        ray.direction = Vector2.down;

        // 블락에 쏘면 그 자리 저장
        RaycastHit2D hitInfo = Physics2D.Raycast(ray.origin, ray.direction, 0.3f, LayerMask.GetMask("Block"));
        if (hitInfo.collider != null)
        {
            GameManager.Instance.RenewalLastPosition();
        }

        // Clearing isAiming here makes BowStringRender fall back to the straight, unbent string.
        isAiming = false;

        // Only a normal shot breaks the disposable block last touched in OnCollisionEnter2D; the
        // reference is then cleared so it breaks once. An attack shot leaves it in place.
        if (!isAttackArrow && breakBlock != null)
        {
            BlockDisposable block = breakBlock.GetComponentInChildren<BlockDisposable>();
            block.Break();
            breakBlock = null;
        }

        // bowAnim is played separately because the bow is not among anims.
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].Play("Shoot");
            }
        }

        bowAnim.Play("Shoot");
        // isShootReady stays false until WaitForLanding, MotionIdle or Reset sets it again.
        isShootReady = false;

        // floorReserve is the block ConfirmIsGround last landed on. It becomes floorLast, and for
        // a BlockMove its angle and position are snapshotted so Reset can put that moving block
        // back as it was at the shot; a plain block stores angle 0 and the zero vector. With no
        // new landing, the snapshot of floorLast is refreshed instead.
        if (floorReserve != null)
        {
            BlockMove block = floorReserve.GetComponent<BlockMove>();
            if (block != null)
            {
                floorLastAngle = block.angle;
                floorLastPosition = block.transform.position;
            }
            else
            {
                floorLastAngle = 0;
                floorLastPosition = Vector3.zero;
            }

            floorLast = floorReserve;
        }
        else if (floorLast != null)
        {
            BlockMove block = floorLast.GetComponent<BlockMove>();
            if (block != null)
            {
                floorLastAngle = block.angle;
                floorLastPosition = block.transform.position;
            }
            else
            {
                floorLastAngle = 0;
                floorLastPosition = Vector3.zero;
            }
        }

        // While set, SwitchAttackType refuses to switch; ConfirmIsGround and Reset clear it.
        isShoot = true;
        if (isAttackArrow)
        {
            // Detaching from the holder lets the arrow move in world space; the pad strength
            // becomes its power.
            nowAttackArrow.transform.parent = null;
            nowAttackArrow.shootPower = touchPad.ControlStrength;
            nowAttackArrow.Shoot();

            // For the ultimate type the effect plays its off animation and UltFxAnimOff hides it
            // once that finishes.
            if (PlayerInfo.Instance.SelectedAttackBowType == "ultimate")
            {
                if (ultFxAnim != null)
                {
                    ultFxAnim.Play("ult_fx_off");
                    StartCoroutine("UltFxAnimOff");
                }
            }
        }
        else
        {
            if (myArrow != null)
            {

                myArrow.transform.parent = null;
                myArrow.shootPower = touchPad.ControlStrength;
                myArrow.Shoot();
                // The burst appears 0.5 above the pivot, and InVisible hides the character shortly
                // after, until SpriteVisible shows it again.
                ParticleManager.Instance.ParticleBurst("HOS", 1, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity, Vector3.one);

                StartCoroutine("InVisible");
            }
        }

        // In stage mode each shot costs one arrow, with 0 as the floor: 1 becomes 0, and 0 stays
        // 0.
        if (isStageMode && !debugMode)
        {
            leftArrowCount -= 1;
            if (leftArrowCount <= 0)
            {
                leftArrowCount = 0;
            }

            ReloadLeftArrow();
        }

        AudioManager.Instance.Playsfx("shootarrow");

        // 트레이닝에서 몇번째에 사용했느냐에 따라 별이 결정됨
        if (isTrainingMode)
        {
            // Stars depend on arrows used, usedCount = max - left, against the UI thresholds.
            // With, say, a maximum of 5, twoStarCount 3 and oneStarCount 4: 2 used gives 3 stars,
            // 3 used gives 2, 4 or more gives 1. The last else-if always holds when reached, so
            // every usedCount yields 1 to 3 stars.
            int starCount = 0;

            int usedCount = leftArrowMaxCount - leftArrowCount;
            if (usedCount < UIManager.Instance.twoStarCount)
            {
                starCount = 3;
            }
            else if (usedCount >= UIManager.Instance.twoStarCount && usedCount < UIManager.Instance.oneStarCount)
            {
                starCount = 2;
            }
            else if (usedCount >= UIManager.Instance.oneStarCount)
            {
                starCount = 1;
            }

            stageStarShow.SetStarCount(starCount);

            // 화살을 다 쓰면 끝이며 결과창으로
            if (leftArrowCount <= 0)
            {
                UIManager.Instance.GameOver();
            }
        }
    }

    // 일반화살과 속성화살 구분 조준시작
    public void AimingStart()
    {
        // Begins a draw. ArrowPosReset(true) first zeroes the bow and chest rotations and re-seats
        // the current mode's arrows, then the holder and arrow for that mode are activated,
        // Blocking and AimingStart are called on the arrow, and for the ultimate type its effect
        // is shown. In attack mode no arrow is touched if SwitchAttackType has not chosen one yet.
        AudioManager.Instance.Playsfx("pullbowstring");
        ArrowPosReset(true);

        if (isAttackArrow)
        {
            if (!attackArrow.gameObject.activeSelf) attackArrow.gameObject.SetActive(true);
            if(nowAttackArrow != null)
            {
                nowAttackArrow.myGameObject.SetActive(true);
                nowAttackArrow.Blocking();
                nowAttackArrow.AimingStart();
            }

            if (PlayerInfo.Instance.SelectedAttackBowType == "ultimate")
            {
                if (ultFxAnim != null)
                {
                    ultFxAnim.gameObject.SetActive(true);
                }
            }
        }
        else
        {
            if (!moveArrow.gameObject.activeSelf) moveArrow.gameObject.SetActive(true);
            if (myArrow != null)
            {
                if (!myArrow.gameObject.activeSelf) myArrow.gameObject.SetActive(true);

                myArrow.Blocking();
                myArrow.AimingStart();
            }
        }
    }

    IEnumerator UltFxAnimOff()
    {
        // Waits one frame so the off animation played in ShootArrow is the current state, then
        // polls until it has played through once (normalized time 1) and hides the effect.
        yield return null;

        if (ultFxAnim != null)
        {
            while (true)
            {
                AnimatorStateInfo info = ultFxAnim.GetCurrentAnimatorStateInfo(0);
                if (info.normalizedTime >= 1f)
                {
                    ultFxAnim.gameObject.SetActive(false);
                    break;
                }

                yield return null;
            }
        }
    }

    public void SetTargetPositionForMove(Arrow obj)
    {
        // targetObj's edge transform is read on every frame of MoveForTarget, so a target that
        // moves is followed.
        targetObj = obj;

        // A paused game (time scale exactly 0) is resumed so the time-based move can progress; any
        // other scale is left as it is.
        if (Time.timeScale == 0f) Time.timeScale = 1f;

        MoveCharacter();
    }

    /// <summary>
    /// Seconds the teleport move takes: MoveForTarget lerps from start to target over this time,
    /// then snaps.
    /// </summary>
    [Header("Move")]
    [SerializeField]
    float moveIntervalTime = 0.1f;
    /// <summary>
    /// Seconds elapsed in the current move; reset to 0 at its start and end.
    /// </summary>
    [SerializeField]
    float moveTotalTime;
    // 타겟의 목표 좌표를 전달
    [SerializeField]
    Vector3 targetPosition = Vector3.zero;

    /// <summary>
    /// Starts when a normal arrow leaves: the character becomes invincible, stops and no longer
    /// simulates physics, and isMoveForTarget hides the bow string. After 0.1 s the body renderers
    /// and the bow sprite are hidden; SpriteVisible reverses all of this after the move.
    /// </summary>
    IEnumerator InVisible()
    {
        isInvincible = true;
        rigidbody2D.isKinematic = true;
        rigidbody2D.velocity = Vector2.zero;
        isMoveForTarget = true;
        yield return new WaitForSeconds(0.1f); // 0.1초 

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = false;
        }
        if (bowSpriteRenderer != null)
        {
            bowSpriteRenderer.gameObject.SetActive(false);
            bowSpriteRenderer.enabled = false;
        }
    }

    void MoveCharacter()
    {
        // Restarting by name ends any move still running, so two moves never pull on the position
        // at once.
        isInvincible = true;
        rigidbody2D.velocity = Vector2.zero;

        StopCoroutine("MoveForTarget");
        StartCoroutine("MoveForTarget");
    }

    [HideInInspector]
    public Transform transform = null;
    [HideInInspector]
    public Rigidbody2D rigidbody2D = null;
    /// <summary>
    /// Every collider under the character; Reset enables each of them.
    /// </summary>
    public Collider2D[] collider2D;
    /// <summary>
    /// Die disables these two; OnEnable enables them, and Reset does too when they are in
    /// collider2D.
    /// </summary>
    public  Collider2D charBlockCollider = null;
    public  Collider2D charHitCollider = null;

    [Header("State")]
    public bool isDie = false;
    /// <summary>
    /// While true, collisions are ignored and Die does nothing. InvincibleOn, InVisible and
    /// MoveCharacter set it; SpriteVisible, the end of BlinkCoroutine and Reset clear it.
    /// </summary>
    public bool isInvincible = false;

    [Range(0f, 1f)]
    public float arrowPowerRatio = 1f;
    /// <summary>
    /// ConfirmIsGround casts its three downward rays from x offsets -0.27, 0 and 0.27, each 0.2
    /// above the pivot.
    /// </summary>
    public float rayIntervalX = 0.27f;
    public float rayIntervalY = 0.2f;
    [SerializeField]
    public bool isGround = false;
    /// <summary>
    /// isShootReady is false from a shot until WaitForLanding, MotionIdle or Reset; isShoot is true
    /// from a shot until landing or Reset.
    /// </summary>
    public bool isShootReady = true;
    public bool isShoot = false;
    /// <summary>
    /// True from MotionShoot until the shot or MotionIdle; BowStringRender bends the string while
    /// it is set.
    /// </summary>
    public bool isAiming = false;
    private bool firstReset = true;
    /// <summary>
    /// Alternates on each Reset outside genocide mode, so the extra safe block appears on every
    /// second such reset; in genocide mode it is set false and no block is placed.
    /// </summary>
    private bool isFirst = true;
    /// <summary>
    /// floorLast is the block the character stood on at its last recorded shot; floorReserve is the
    /// block ConfirmIsGround most recently landed on, moved into floorLast by the next shot.
    /// </summary>
    public GameObject floorLast = null;
    public GameObject floorReserve = null;

    /// <summary>
    /// Snapshot of floorLast's BlockMove angle and position, restored onto that block by Reset.
    /// </summary>
    private float floorLastAngle = 0f;
    private Vector3 floorLastPosition = Vector3.zero;
    private bool isRight = true;
    /// <summary>
    /// Knockback direction for Die: set by OnCollisionEnter2D from the obstacle's side, zero
    /// otherwise so Die picks a side at random, and cleared after each Die.
    /// </summary>
    private Vector2 forceDir = Vector2.zero;

    public TouchPad touchPad;
    public TouchPanel touchPanel;

    [Header("MoveArrow")]
    public Transform moveArrow = null;
    public Arrow myArrow = null;

    [Header("AttackArrow")]
    public Transform attackArrow = null;
    public Arrow myExplosionArrow = null;
    public Arrow_Multiple myMultipleArrow = null;
    public Arrow myPoisonArrow = null;
    public Arrow myFreezeArrow = null;
    public Arrow myLightningArrow = null;
    public Arrow myStrongerArrow = null;
    public Arrow_Ultimate myUltimateArrow = null;
    /// <summary>
    /// The attack arrow SwitchAttackType picked from PlayerInfo's SelectedAttackBowType; null until
    /// the first switch to attack mode, and unchanged if that type matches no case.
    /// </summary>
    public IArrow nowAttackArrow = null;
    /// <summary>
    /// False for the teleport arrow and bow, true for the attack arrow and selected bow; only
    /// SwitchAttackType flips it.
    /// </summary>
    public bool isAttackArrow = false;

    [Header("Chest/Bow")]
    public Transform bowPosition = null;
    public Transform chestJointTrans = null;
    public Transform botJointTrans = null;
    /// <summary>
    /// The pivot's local position at Awake, restored by every ArrowPosReset.
    /// </summary>
    private Vector3 bowPositionPivotLocal = Vector3.zero;
    public Transform bowPositionPivot = null;
    public GameObject myBowTeleObject = null;
    public GameObject myBowObject = null;
    public Bow myBow = null;

    public Animator anim_bot = null;
    private Animator[] anims;
    /// <summary>
    /// Points at whichever bow is shown: the teleport bow in normal mode, the selected bow in
    /// attack mode.
    /// </summary>
    public Animator bowAnim = null;
    public Animator teleBowAnim = null;
    /// <summary>
    /// Body renderers hidden by InVisible and shown by SpriteVisible; only the SpriteRenderers
    /// among them are faded by blinking or tinted by Freeze.
    /// </summary>
    public Renderer[] renderers;
    [SerializeField]
    SpriteRenderer bowSpriteRenderer = null;

    public Transform bowUpPoint = null;    // 활시위 윗쪽 끝
    public Transform bowDownPoint = null;
    public LineRenderer lineRenderer1 = null;
    public LineRenderer lineRenderer2 = null;

    // 시위 위치
    public Transform handPosition = null;
    public Transform rightArmTrans = null;
    /// <summary>
    /// Default only; LoadMyBow replaces it with the bow's right-arm rest x.
    /// </summary>
    float bowStringRightLocalPosX = 0.2f; // 오른쪽 팔 위치
    /// <summary>
    /// True from InVisible or MoveForTarget until SpriteVisible; the bow string stays hidden
    /// meanwhile.
    /// </summary>
    private bool isMoveForTarget = false;
    public bool cantShoot = false;

    /// <summary>
    /// Copied from the bow; BlinkCoroutine rewrites its alpha each time it recolours the strings.
    /// </summary>
    Color bowStringColor;
    public ParabolaTrajectory[] paras = null;

    [Header("UI관련")]
    public int leftArrowCount = 5;
    public int leftArrowMaxCount = 5;
    /// <summary>
    /// Mode flags: isTrainingMode drives star scoring and keeps Reset from moving the character
    /// unless genocide mode is set, isStageMode makes shots cost arrows, and isGenocideMode fixes
    /// the respawn point and suppresses the extra safe block.
    /// </summary>
    public bool isTrainingMode = true;
    public bool isStageMode = false;
    public bool isGenocideMode = false;

    [Header("star")]
    public StageStarShow stageStarShow = null;

    private int characterLayer = 0;
    private int hitColliderLayer = 0;
    private int moveCharacterLayer = 0;
    public Animator ultFxAnim = null;

    public Text arrowLeftText = null;
    public Text arrowLeftTextMax = null;

    /// <summary>
    /// Prefab placed by Reset under the respawn point on every second reset outside genocide mode.
    /// </summary>
    public GameObject oneMoreSafeBlockSrc = null;
    private Arrow targetObj = null;
    /// <summary>
    /// The last BlockDisposable the character collided with while not invincible; the next normal
    /// shot breaks it.
    /// </summary>
    private GameObject breakBlock = null;

    /// <summary>
    /// Invincibility timers filled by InvincibleOn and advanced by BlinkCoroutine.
    /// </summary>
    private float invincibleTime = 0f;
    private float invincibleDeltaTotalTime = 0f;
    private int blinkCount = 5;
    private float blinkTotalTime = 0f;
    private float blinkIntervalTime = 0f;

    // MoveForTarget에서 최대한 빠르게 타겟쪽으로 이동시켜줌
    IEnumerator MoveForTarget()
    {
        // Moves by interpolation rather than physics, so the body is made kinematic first. Each
        // frame delta = elapsed / moveIntervalTime, and Lerp clamps it to 1. With the 0.1 s
        // default and 0.016 s frames, after three frames delta is 0.48 and the character is 48% of
        // the way from its start to the target edge as it is that frame. With no targetObj the
        // target is the current position, so the character stays put until the time runs out.
        rigidbody2D.isKinematic = true;
        Vector3 prevPos = transform.position;
        moveTotalTime = 0f;
        isMoveForTarget = true;

        while (true)
        {
            moveTotalTime += Time.deltaTime;
            float delta = moveTotalTime / moveIntervalTime;
            Vector3[] arrowPos = { };
            Vector3 targetPos = transform.position;
            if(targetObj != null)
            {
                targetPos = targetObj.edge.position;
            }
            transform.position = Vector3.Lerp(prevPos, targetPos, delta);

            // When the time is up the character snaps exactly onto the target and the landing
            // sequence begins.
            if (moveTotalTime >= moveIntervalTime)
            {
                delta = 1f;
                moveTotalTime = 0f;
                transform.position = targetPos;

                ArrowPosReset();
                // Cleared so the character counts as airborne until ConfirmIsGround, started from
                // SpriteVisible, finds a block below.
                isGround = false;
                Character.Instance.MotionIdle();

                ParticleManager.Instance.ParticleBurst("HOS_Reverse", 1, transform.position + new Vector3(0, 0.5f, 0), Quaternion.identity, Vector3.one);
                AudioManager.PlaySFX("teleportGen");

                // SpriteVisible restores physics, visibility and the landing check 0.1 s from now.
                StartCoroutine("SpriteVisible");
                
                if (!isDie)
                {
                    for (int i = 0; i < anims.Length; i++)
                    {
                        if (anims[i] != null)
                        {
                            anims[i].Play("Fall");
                        }
                    }

                    bowAnim.Play("Fall");
                }
                break;
            }
            yield return null;
        }
    }

    IEnumerator SpriteVisible()
    {
        // The Default layer is used for the first 0.1 s after arrival and the Character layer only
        // afterwards; invincibility ends at once.
        gameObject.layer = LayerMask.NameToLayer("Default");
        isInvincible = false;
        yield return new WaitForSeconds(0.1f); // 0.1초

        gameObject.layer = LayerMask.NameToLayer("Character");
        // Physics resumes with zero velocity, so the character starts its fall from rest at the
        // arrival point.
        rigidbody2D.isKinematic = false;
        rigidbody2D.velocity = Vector2.zero;
        isMoveForTarget = false;

        // Restarted by name so one ground check runs at a time.
        StopCoroutine("ConfirmIsGround");
        StartCoroutine("ConfirmIsGround");

        for (int i = 0; i < renderers.Length; i++)
        {
            renderers[i].enabled = true;
        }
        if (bowSpriteRenderer != null)
        {
            bowSpriteRenderer.gameObject.SetActive(true);
            bowSpriteRenderer.enabled = true;
        }
    }

    // 땅에 닿았는지 체크
    IEnumerator ConfirmIsGround()
    {
        // Polls once per physics step with three downward rays of length 10, left, centre, then
        // right; the first whose hit lies within 0.28 of the pivot counts as landing. A side ray
        // starts 0.27 sideways, so its hit must lie within about 0.074 above or below the pivot
        // height, since 0.28² - 0.27² = 0.0055. Example: a block top 0.05 below the pivot gives
        // the left hit at √(0.27² + 0.05²) ≈ 0.275, which lands, and the centre hit at 0.05.
        while (true)
        {
            // A death ends the check without any landing animation, but still marks the character
            // grounded and not shooting.
            if (isDie)
            {
                isGround = true;
                isShoot = false;
                yield break;
            }

            Ray2D rayLeft;
            rayLeft = new Ray2D();
            rayLeft.origin = transform.position + new Vector3(-rayIntervalX, rayIntervalY, 0f);
            rayLeft.direction = Vector2.down;

            Ray2D rayRight;
            rayRight = new Ray2D();
            rayRight.origin = transform.position + new Vector3(rayIntervalX, rayIntervalY, 0f);
            rayRight.direction = Vector2.down;

            Ray2D rayCenter;
            rayCenter = new Ray2D();
            rayCenter.origin = transform.position + new Vector3(0f, rayIntervalY, 0f);
            rayCenter.direction = Vector2.down;

            RaycastHit2D hitInfoLeft = Physics2D.Raycast(rayLeft.origin, rayLeft.direction, 10f, LayerMask.GetMask("Block"));
            Debug.DrawRay(rayLeft.origin, rayLeft.direction * 10, Color.red, 0.2f);

            if (hitInfoLeft.collider != null)
            {
                float dist = (hitInfoLeft.point - new Vector2(transform.position.x, transform.position.y)).magnitude;
                if (dist < 0.28f)
                {
                    GameObject tempObj = hitInfoLeft.transform.gameObject;
                    if (tempObj != null)
                    {
                        // Remembered as floorReserve, which the next ShootArrow promotes to
                        // floorLast.
                        floorReserve = tempObj;
                    }

                    // On landing the touch block is lifted and the character becomes grounded and
                    // free to switch arrows.
                    UIManager.Instance.TouchBlockOff();
                    isGround = true;
                    isShoot = false;

                    // 한 프레임 늦게 isDie를 받아줌
                    yield return null;

                    if (!isDie)
                    {
                        for (int i = 0; i < anims.Length; i++)
                        {
                            if (anims[i] != null)
                            {
                                anims[i].Play("Landing");
                            }
                        }

                        bowAnim.Play("Landing");
                    }

                    // WaitForLanding returns the character to idle once the landing animation
                    // finishes.
                    StartCoroutine("WaitForLanding");
                    break;
                }
            }

            // The centre and right rays repeat the same landing steps; each is tested only when
            // the rays before it found nothing close enough.
            RaycastHit2D hitInfoCenter = Physics2D.Raycast(rayCenter.origin, rayCenter.direction, 10f, LayerMask.GetMask("Block"));
            Debug.DrawRay(rayCenter.origin, rayCenter.direction * 10, Color.red, 0.2f);

            if (hitInfoCenter.collider != null)
            {
                float dist = (hitInfoCenter.point - new Vector2(transform.position.x, transform.position.y)).magnitude;
                if (dist < 0.28f)
                {
                    GameObject tempObj = hitInfoCenter.transform.gameObject;
                    if (tempObj != null)
                    {
                        floorReserve = tempObj;
                    }

                    UIManager.Instance.TouchBlockOff();
                    isGround = true;
                    isShoot = false;

                    yield return null;

                    if (!isDie)
                    {
                        for (int i = 0; i < anims.Length; i++)
                        {
                            if (anims[i] != null)
                            {
                                anims[i].Play("Landing");
                            }
                        }

                        bowAnim.Play("Landing");
                    }

                    StartCoroutine("WaitForLanding");
                    break;
                }
            }

            RaycastHit2D hitInfoRight = Physics2D.Raycast(rayRight.origin, rayRight.direction, 10f, LayerMask.GetMask("Block"));
            Debug.DrawRay(rayRight.origin, rayRight.direction * 10, Color.red, 0.2f);

            if (hitInfoRight.collider != null)
            {
                float dist = (hitInfoRight.point - new Vector2(transform.position.x, transform.position.y)).magnitude;
                if (dist < 0.28f)
                {
                    GameObject tempObj = hitInfoRight.transform.gameObject;
                    if (tempObj != null)
                    {
                        floorReserve = tempObj;
                    }

                    UIManager.Instance.TouchBlockOff();
                    isGround = true;
                    isShoot = false;

                    // 한 프레임 늦게 isDie를 받아줌
                    yield return null;

                    if (!isDie)
                    {
                        for (int i = 0; i < anims.Length; i++)
                        {
                            if (anims[i] != null)
                            {
                                anims[i].Play("Landing");
                            }
                        }

                        bowAnim.Play("Landing");
                    }

                    StartCoroutine("WaitForLanding");
                    break;
                }
            }

            // Waiting for the fixed update lines each check up with the physics step that moved
            // the body.
            yield return new WaitForFixedUpdate();
        }
    }

    // 착지 애니가 끝내고 나서 다음 애니
    IEnumerator WaitForLanding()
    {
        // Waits a frame so the Landing state just played is the current one before its progress is
        // read.
        yield return null;

        while (true)
        {
            if (anim_bot != null)
            {
                AnimatorStateInfo info = anim_bot.GetCurrentAnimatorStateInfo(0);
                // Landing is taken as finished at 99% of the bottom animator's state; then idle is
                // played unless dead and shooting is allowed again. Without anim_bot the loop ends
                // at once and isShootReady is left unchanged.
                if (info.normalizedTime >= 0.99f)
                {
                    if (!isDie)
                    {
                        for (int i = 0; i < anims.Length; i++)
                        {
                            if (anims[i] != null)
                            {
                                anims[i].Play("Idle");
                            }
                        }

                        bowAnim.Play("Idle");
                    }

                    isShootReady = true;
                    break;
                }

                yield return null;
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Respawn: puts the character back, clears the shot and death state, refills arrows, resets
    /// animations and colliders, and starts three seconds of blinking invincibility.
    /// </summary>
    public void Reset()
    {
        rigidbody2D.velocity = Vector2.zero;
        breakBlock = null;

        // On this path genocide mode uses a fixed spawn, other non-training modes use
        // GameManager's last recorded position, and training mode leaves the position as it is.
        // The floor block from the last shot is put back to its snapshot and the pending
        // floorReserve dropped.
        if (firstReset)
        {
            if (isGenocideMode)
            {
                transform.position = new Vector3(0f, -0.7f, 0f);
            }
            else if(isTrainingMode == false)
            { 
                transform.position = GameManager.Instance.playerLastPosition;
            }

            if (floorLast != null)
            {
                BlockMove block = floorLast.GetComponent<BlockMove>();
                if (block != null)
                {
                    block.transform.position = floorLastPosition;
                    block.angle = floorLastAngle;
                }

                floorReserve = null;
            }
        }
        else
        {
            // Fixed fallback spawn point.
            transform.position = new Vector3(-1.66f, -0.84f, 0f);
        }

        ArrowPosReset();
        isShoot = false;
        isDie = false;
        isShootReady = true;

        leftArrowCount = leftArrowMaxCount;

        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].Play("Idle");
            }
        }

        if (bowAnim != null)
        {
            bowAnim.Play("Idle");
        }

        for (int i = 0; i < collider2D.Length; i++)
        {
            collider2D[i].enabled = true;
        }

        // Cleared here, then InvincibleOn sets it again for three seconds.
        isInvincible = false;
        UIManager.Instance.TouchBlockOff();
        ReloadLeftArrow();

        InvincibleOn();

        // The game's first reset (its start) only clears isFirst; on the respawn after it the extra
        // safe block is placed 0.5 below the respawn point at x 0.
        if (!isGenocideMode && !isFirst)
        {
            if (oneMoreSafeBlockSrc != null)
            {
                Instantiate(oneMoreSafeBlockSrc, new Vector3(0, transform.position.y - 0.5f), Quaternion.identity);
            }

            isFirst = true;
        }
        else
        {
            isFirst = false;
        }
    }

    /// <summary>
    /// Adds count and clamps to 0..max. Example with max 5: 4 + 3 = 7 becomes 5; 2 - 10 = -8
    /// becomes 0.
    /// </summary>
    public void AddLeftArrow(int count)
    {
        leftArrowCount += count;
        leftArrowCount = Mathf.Clamp(leftArrowCount, 0, leftArrowMaxCount);
        ReloadLeftArrow();
    }

    /// <summary>
    /// Writes both counters as text; an unassigned Text is skipped.
    /// </summary>
    public void ReloadLeftArrow()
    {
        if (arrowLeftText != null)
        {
            arrowLeftText.text = "" + leftArrowCount;
        }

        if (arrowLeftTextMax != null)
        {
            arrowLeftTextMax.text = "" + leftArrowMaxCount;
        }
    }

    /// <summary>
    /// Returns the bow to its rest pose and re-seats the arrows of the current mode under their
    /// holder. With bowRot true the bow rotates back to identity locally and the chest joint to
    /// identity in world space; with false the body animators jump straight to the final frame of
    /// ShootReady (normalized time 1) unless anim_bot is already there, and the bow plays
    /// ShootReady from its start.
    /// </summary>
    public void ArrowPosReset(bool bowRot = true)
    {
        // 가슴 관절 미리 돌려줌(다음 활시위를 당길 때 까지 회전은 유지됨)
        if(bowRot)
        {
            bowPosition.localRotation = Quaternion.identity;
            if (chestJointTrans != null)
            {
                chestJointTrans.rotation = Quaternion.identity;
            }
        }
        else
        {
            AnimatorStateInfo info = anim_bot.GetCurrentAnimatorStateInfo(0);
            if(!info.IsName("ShootReady"))
            { 
                for (int i = 0; i < anims.Length; i++)
                {
                    if (anims[i] != null)
                    {
                        anims[i].Play("ShootReady", 0, 1f);
                    }
                }

                bowAnim.Play("ShootReady");
            }
        }

        if (bowPositionPivot != null)
        {
            // The pivot goes back to its Awake local position with no rotation.
            bowPositionPivot.localPosition = bowPositionPivotLocal;
            bowPositionPivot.localRotation = Quaternion.identity;
        }

        // Only the arrows of the current mode are re-seated. SetParent keeps the world pose, so
        // local scale, rotation and position are reset afterwards to sit the arrow exactly on the
        // holder, and its velocity is zeroed; the multiple and ultimate arrows use their own
        // PositionReset instead.
        if (!isAttackArrow)
        {
            if (myArrow != null)
            {
                if (myArrow.transform.parent != moveArrow)
                {
                    myArrow.transform.SetParent(moveArrow, true);
                    myArrow.transform.localScale = Vector3.one;
                }
                myArrow.transform.localRotation = Quaternion.identity;
                myArrow.transform.localPosition = Vector3.zero;
                myArrow.rigidbody2D.velocity = Vector2.zero;
            }
        }
        else
        {
            if (attackArrow != null && myExplosionArrow != null)
            {
                if (myExplosionArrow.transform.parent != attackArrow.transform)
                {
                    myExplosionArrow.transform.SetParent(attackArrow, true);
                    myExplosionArrow.transform.localScale = Vector3.one;
                }
                myExplosionArrow.transform.localRotation = Quaternion.identity;
                myExplosionArrow.transform.localPosition = Vector3.zero;
                myExplosionArrow.rigidbody2D.velocity = Vector2.zero;
            }
            if (attackArrow != null && myPoisonArrow != null)
            {
                if (myPoisonArrow.transform.parent != attackArrow.transform)
                {
                    myPoisonArrow.transform.SetParent(attackArrow, true);
                    myPoisonArrow.transform.localScale = Vector3.one;
                }
                myPoisonArrow.transform.localRotation = Quaternion.identity;
                myPoisonArrow.transform.localPosition = Vector3.zero;
                myPoisonArrow.rigidbody2D.velocity = Vector2.zero;
            }
            if (attackArrow != null && myFreezeArrow != null)
            {
                if (myFreezeArrow.transform.parent != attackArrow.transform)
                {
                    myFreezeArrow.transform.SetParent(attackArrow, true);
                    myFreezeArrow.transform.localScale = Vector3.one;
                }
                myFreezeArrow.transform.localRotation = Quaternion.identity;
                myFreezeArrow.transform.localPosition = Vector3.zero;
                myFreezeArrow.rigidbody2D.velocity = Vector2.zero;
            }
            if (attackArrow != null && myLightningArrow != null)
            {
                if (myLightningArrow.transform.parent != attackArrow.transform)
                {
                    myLightningArrow.transform.SetParent(attackArrow, true);
                    myLightningArrow.transform.localScale = Vector3.one;
                }
                myLightningArrow.transform.localRotation = Quaternion.identity;
                myLightningArrow.transform.localPosition = Vector3.zero;
                myLightningArrow.rigidbody2D.velocity = Vector2.zero;
            }
            if (attackArrow != null && myUltimateArrow != null)
            {
                if (myUltimateArrow.transform.parent != attackArrow.transform)
                {
                    myUltimateArrow.transform.SetParent(attackArrow, true);
                    myUltimateArrow.transform.localScale = Vector3.one;
                }
                myUltimateArrow.transform.localRotation = Quaternion.identity;
                myUltimateArrow.transform.localPosition = Vector3.zero;
                myUltimateArrow.PositionReset();
            }
            if (attackArrow != null && myStrongerArrow != null)
            {
                if (myStrongerArrow.transform.parent != attackArrow.transform)
                {
                    myStrongerArrow.transform.SetParent(attackArrow, true);
                    myStrongerArrow.transform.localScale = Vector3.one;
                }
                myStrongerArrow.transform.localRotation = Quaternion.identity;
                myStrongerArrow.transform.localPosition = Vector3.zero;
                myStrongerArrow.rigidbody2D.velocity = Vector2.zero;
            }
            if (attackArrow != null && myMultipleArrow != null)
            {
                if (myMultipleArrow.transform.parent != attackArrow.transform)
                {
                    myMultipleArrow.transform.SetParent(attackArrow, true);
                    myMultipleArrow.transform.localScale = Vector3.one;
                }
                myMultipleArrow.transform.localRotation = Quaternion.identity;
                myMultipleArrow.transform.localPosition = Vector3.zero;
                myMultipleArrow.PositionReset();
            }
        }
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // While invincible nothing is recorded, neither a hit nor a disposable block.
        if (isInvincible) return;

        // 캐릭터는 장애물에 닿으면 죽음
        if (col.gameObject.CompareTag("Enemy") || col.gameObject.CompareTag("Barricade") || col.gameObject.CompareTag("BreakBlockEnemy"))
        {
            if (isInvincible) return;
            if (isDie) return;

            // The knockback leans away from the obstacle: standing to its right gives (0.3, 1),
            // which normalizes to about (0.287, 0.958); Die scales it by 75 to an impulse of about
            // (21.5, 71.8).
            if (transform.position.x > col.transform.position.x)
            {
                forceDir = new Vector2(0.3f, 1f);
            }
            else
            {
                forceDir = new Vector2(-0.3f, 1f);
            }
            forceDir.Normalize();
            Die();
        }

        // Any contact with a BlockDisposable replaces the remembered block; the next normal shot
        // breaks it.
        if (col.gameObject.GetComponent<BlockDisposable>() != null)
        {
            breakBlock = col.gameObject;
        }
    }

    /// <summary>
    /// Enters the draw pose; setting isAiming makes BowStringRender bend the string at the hand.
    /// </summary>
    public void MotionShoot()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].Play("ShootReady");
            }
        }
        isAiming = true;
        if (bowAnim != null)
        {
            bowAnim.Play("ShootReady");
        }
    }

    /// <summary>
    /// Returns to idle: shooting allowed again, no aim, chest unrotated, touch block lifted. Idle
    /// animations are skipped when dead, and both arrow holders are hidden until AimingStart shows
    /// one again.
    /// </summary>
    public void MotionIdle()
    {
        isShootReady = true;
        isAiming = false;
        chestJointTrans.localRotation = Quaternion.identity;
        UIManager.Instance.TouchBlockOff();

        if (!isDie)
        {
            for (int i = 0; i < anims.Length; i++)
            {
                if (anims[i] != null)
                {
                    anims[i].Play("Idle");
                }
            }

            if (bowAnim != null)
            {
                bowAnim.Play("Idle");
            }
        }


        if (PlayerInfo.Instance.SelectedAttackBowType == "ultimate")
        {
            if (ultFxAnim != null)
            {
                ultFxAnim.gameObject.SetActive(false);
            }
        }

        moveArrow.gameObject.SetActive(false);
        attackArrow.gameObject.SetActive(false);
    }

    /// <summary>
    /// Refused while isShoot or isAiming is set. Otherwise it flips between the teleport arrow with
    /// its bow and the attack arrow with the selected bow, swapping which holder and bow are active
    /// and repointing bowAnim.
    /// </summary>
    public void SwitchAttackType()
    {
        if (isShoot) return;
        if (isAiming) return;

        UIManager.Instance.TouchBlockOff();

        isAttackArrow = !isAttackArrow;
        if (isAttackArrow)
        {
            AudioManager.PlaySFX("bow_swap_01");
            UIManager.Instance.SwitchAttackArrowOn();

            // The previous attack arrow is hidden and the one matching PlayerInfo's type is
            // chosen. For a type matching no case, nowAttackArrow and its visibility stay as they
            // were, but the mode still switches.
            switch ((string)PlayerInfo.Instance.SelectedAttackBowType)
            {
                case "explosion":
                    if(nowAttackArrow != null)
                    {
                        if(nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myExplosionArrow;
                    break;

                case "multiple":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myMultipleArrow; 
                    break;

                case "stronger":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myStrongerArrow; 
                    break;

                case "poison":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myPoisonArrow;
                    break;

                case "freeze":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myFreezeArrow; 
                    break;

                case "lightning":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myLightningArrow; 
                    break;
                case "ultimate":
                    if (nowAttackArrow != null)
                    {
                        if (nowAttackArrow.myGameObject.activeSelf) nowAttackArrow.myGameObject.SetActive(false);
                    }
                    nowAttackArrow = myUltimateArrow;
                    break;
            }

            if (moveArrow != null) moveArrow.gameObject.SetActive(false);
            if (attackArrow != null) attackArrow.gameObject.SetActive(true);

            if (myBowTeleObject != null) myBowTeleObject.SetActive(false);

            if (myBowObject != null) myBowObject.SetActive(true);

            bowAnim = myBowObject.GetComponent<Animator>();
        }
        else
        {
            AudioManager.PlaySFX("bow_swap_02");
            UIManager.Instance.SwitchAttackArrowOff();

            if (myArrow != null)
            {
                // Back in normal mode the teleport arrow itself stays hidden until AimingStart
                // activates it.
                if (myArrow.gameObject.activeSelf) myArrow.gameObject.SetActive(false);
            }

            if (moveArrow != null) moveArrow.gameObject.SetActive(true);
            if (attackArrow != null) attackArrow.gameObject.SetActive(false);

            if (myBowTeleObject != null) myBowTeleObject.SetActive(true);

            if (myBowObject != null) myBowObject.SetActive(false);

            bowAnim = myBowTeleObject.GetComponent<Animator>();

            if(ultFxAnim != null)
            {
                if (ultFxAnim.gameObject.activeSelf) ultFxAnim.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Guarded so it acts once per life and never while invincible. It resets the touch pad, plays
    /// the hit animation, throws the body with an impulse of 75 along the unit knockback direction
    /// and switches off both colliders, so the character stops colliding.
    /// </summary>
    public void Die()
    {
        if (isDie) return;
        if (isInvincible) return;

        isDie = true;
        touchPad.Reset();

        AudioManager.PlaySFX("letroHurt");
        for (int i = 0; i < anims.Length; i++)
        {
            if (anims[i] != null)
            {
                anims[i].Play("Hit");
            }
        }

        bowAnim.Play("Hit");

        // Without a direction from a collision, the integer Random.Range(0, 2) returns 0 or 1,
        // choosing right or left with equal chance.
        if (forceDir == Vector2.zero)
        {
            // 좌우 랜덤으로
            int random = (int)UnityEngine.Random.Range(0, 2);
            if (random == 0)
            {
                forceDir = new Vector2(0.3f, 1f);
            }
            else
            {
                forceDir = new Vector2(-0.3f, 1f);
            }
        }
        forceDir.Normalize();

        rigidbody2D.velocity = Vector2.zero;

        rigidbody2D.AddForce(forceDir * 75f, ForceMode2D.Impulse);

        // 충돌체 끄기
        charBlockCollider.enabled = false;
        charHitCollider.enabled = false;

        // Cleared so the next death starts without a stale direction.
        forceDir = Vector2.zero;
    }

    /// <summary>
    /// Three seconds of invincibility with six blinks: each fade lasts 3 / 6 * 0.5 = 0.25 s, so
    /// twelve fades, six out and six in, fill the time.
    /// </summary>
    public void InvincibleOn()
    {
        invincibleTime = 3f;
        invincibleDeltaTotalTime = 0f;
        blinkCount = 6;
        blinkTotalTime = 0f;
        blinkIntervalTime = invincibleTime / blinkCount * 0.5f;

        isInvincible = true;

        // A blink still running from an earlier call would share the timer, so it is stopped first.
        StopCoroutine("BlinkCoroutine");
        StartCoroutine("BlinkCoroutine");
    }

    /// <summary>
    /// Each frame advances both timers. blinkOn flips every 0.25 s and starts false, so alpha first
    /// falls from 1 to 0, then rises from 0 to 1, and so on; 0.1 s into a rising phase alpha is
    /// 0.4. Only the rising phase recolours the strings. After invincibleTime everything is set
    /// fully opaque, invincibility ends and the loop stops.
    /// </summary>
    IEnumerator BlinkCoroutine()
    {
        bool blinkOn = false;
        while (true)
        {
            invincibleDeltaTotalTime += Time.deltaTime;

            if (invincibleDeltaTotalTime >= invincibleTime)
            {
                isInvincible = false;

                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] is SpriteRenderer)
                    {
                        SpriteRenderer spr = renderers[i] as SpriteRenderer;
                        Color color = spr.color;
                        color.a = 1f;
                        spr.color = color;
                    }
                }
                if (bowSpriteRenderer != null)
                {
                    Color bowColor = bowSpriteRenderer.color;
                    bowColor.a = 1f;
                    bowSpriteRenderer.color = bowColor;
                }

                bowStringColor.a = 1f;
                if (lineRenderer2 != null)
                {
                    lineRenderer2.SetColors(bowStringColor, bowStringColor);
                }
                if (lineRenderer1 != null)
                {
                    lineRenderer1.SetColors(bowStringColor, bowStringColor);
                }
                break;
            }

            // 깜빡임 (안보였다 보였다) blinkCount 만큼
            blinkTotalTime += Time.deltaTime;

            if (blinkTotalTime >= blinkIntervalTime)
            {
                blinkTotalTime = 0f;
                blinkOn = !blinkOn;
            }

            if (blinkOn)
            {
                float alpha = Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] is SpriteRenderer)
                    {
                        SpriteRenderer spr = renderers[i] as SpriteRenderer;
                        Color color = spr.color;
                        color.a = alpha;
                        spr.color = color;
                    }
                }
                if (bowSpriteRenderer != null)
                {
                    Color bowColor = bowSpriteRenderer.color;
                    bowColor.a = alpha;
                    bowSpriteRenderer.color = bowColor;
                }

                bowStringColor.a = alpha;
                if (lineRenderer2 != null)
                {
                    lineRenderer2.SetColors(bowStringColor, bowStringColor);
                }
                if (lineRenderer1 != null)
                {
                    lineRenderer1.SetColors(bowStringColor, bowStringColor);
                }
            }
            else
            {
                float alpha = 1f - Mathf.Clamp01(blinkTotalTime / blinkIntervalTime);
                for (int i = 0; i < renderers.Length; i++)
                {
                    if (renderers[i] is SpriteRenderer)
                    {
                        SpriteRenderer spr = renderers[i] as SpriteRenderer;
                        Color color = spr.color;
                        color.a = alpha;
                        spr.color = color;
                    }
                }
                if (bowSpriteRenderer != null)
                {
                    Color bowColor = bowSpriteRenderer.color;
                    bowColor.a = alpha;
                    bowSpriteRenderer.color = bowColor;
                }
            }

            yield return null;
        }
    }

    /// <summary>
    /// Freezes every body animator and the current bow's; teleBowAnim is not touched.
    /// </summary>
    public void AnimatorStop()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].speed = 0f;
        }

        if (bowAnim != null)
        {
            bowAnim.speed = 0f;
        }
    }

    /// <summary>
    /// Sets the same animators back to speed 1, which also drops any other speed they had before
    /// AnimatorStop.
    /// </summary>
    public void AnimatorResume()
    {
        for (int i = 0; i < anims.Length; i++)
        {
            anims[i].speed = 1f;
        }

        if (bowAnim != null)
        {
            bowAnim.speed = 1f;
        }
    }

    /// <summary>
    /// Stops animation, sets cantShoot and tints every body sprite and the bow with a fixed colour;
    /// FreezeCoroutine undoes it after freezeTime seconds. Each call starts its own timer, so with
    /// overlapping freezes the first to expire ends the freeze.
    /// </summary>
    public void Freeze(float freezeTime)
    {
        AnimatorStop();
        cantShoot = true;
        Color frozen = new Color(0f, 0.5f, 1f, 1f);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] is SpriteRenderer)
            {
                SpriteRenderer spr = renderers[i] as SpriteRenderer;
                spr.color = frozen;
            }
        }
        if (bowSpriteRenderer != null)
        {
            bowSpriteRenderer.color = frozen;
        }

        StartCoroutine(FreezeCoroutine(freezeTime));
    }

    IEnumerator FreezeCoroutine(float time)
    {
        // After the wait the sprites are set to opaque white rather than to the colours they had
        // before the freeze, and the touch pad and idle pose are reset.
        yield return new WaitForSeconds(time);

        AnimatorResume();

        Color normal = new Color(1f, 1f, 1f, 1f);
        for (int i = 0; i < renderers.Length; i++)
        {
            if (renderers[i] is SpriteRenderer)
            {
                SpriteRenderer spr = renderers[i] as SpriteRenderer;
                spr.color = normal;
            }
        }
        if (bowSpriteRenderer != null)
        {
            bowSpriteRenderer.color = normal;
        }

        cantShoot = false;
        touchPad.Reset();
        MotionIdle();

        // 마우스 Up 처리(마우스가 눌려있는 상태면 쏴짐)
        touchPanel.Reset();
    }

    /// <summary>
    /// Cuts arrowPowerRatio to 0.65 and recolours every trajectory preview with a half-transparent
    /// tint; OffPoisonPuddle restores 1 and half-transparent white.
    /// </summary>
    public void OnPoisonPuddle()
    {
        arrowPowerRatio = 0.65f;

        Color reducedColor = new Color(0.5f, 0f, 1f, 0.5f);
        for (int i = 0; i < paras.Length; i++)
        {
            paras[i].SetColor(reducedColor);
        }
    }

    public void OffPoisonPuddle()
    {
        arrowPowerRatio = 1f;

        Color normalColor = new Color(1f, 1f, 1f, 0.5f);
        for (int i = 0; i < paras.Length; i++)
        {
            paras[i].SetColor(normalColor);
        }
    }
}
