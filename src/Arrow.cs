using System.Collections;
using UnityEngine;

/// <summary>
/// An arrow held on the bow until Shoot, then flown by physics. The move arrow (Character.myArrow)
/// is a plain Arrow: where it sticks, the character teleports. Other plain Arrows (the multiple
/// arrow's children) hurt what they hit; the five attack arrows override CollisionFunc and
/// OnCollisionEnter2D.
/// </summary>
public class Arrow : MonoBehaviour, IArrow
{
    /// <summary>
    /// Launch speed at full draw (shootPower 1, arrowPowerRatio 1); ParabolaTrajectory uses it too.
    /// </summary>
    public const float maxSpeed = 10f;

    [HideInInspector]
    public Rigidbody2D rigidbody2D = null;

    // The tip: where the character teleports to.
    public Transform edge = null;
    public int damage = 1;
    public float circleRadius = 0f;

    // Tier models the attack arrows turn on by level; any may be left empty.
    [SerializeField]
    protected Transform modelLevelTrans1 = null;
    [SerializeField]
    protected Transform modelLevelTrans2 = null;
    [SerializeField]
    protected Transform modelLevelTrans3 = null;
    [SerializeField]
    protected Transform modelLevelTrans4 = null;

    public float shootPower { get; set; }

    public GameObject myGameObject
    {
        get { return gameObject; }
    }

    private bool isFlying = false;

    public virtual void Awake()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnEnable()
    {
        StartCoroutine("FlyCoroutine");
    }

    /// <summary>
    /// In flight the arrow turns to face its velocity. One that leaves the screen by a side or the
    /// bottom without touching anything ends through CollisionFunc (above the top it can still
    /// fall back).
    /// </summary>
    IEnumerator FlyCoroutine()
    {
        while (true)
        {
            if (isFlying)
            {
                Vector2 velocity = rigidbody2D.velocity;
                float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(0f, 0f, angle);

                Vector3 screenPos = Camera.main.WorldToScreenPoint(transform.position);
                if (screenPos.x < 0f || screenPos.x > Camera.main.pixelWidth || screenPos.y < 0f)
                {
                    isFlying = false;
                    CollisionFunc();
                }
            }
            yield return null;
        }
    }

    // Stops the arrow where it is.
    public void Blocking()
    {
        isFlying = false;
        rigidbody2D.isKinematic = true;
        rigidbody2D.velocity = Vector2.zero;
    }

    // Held on the bow, still, until Shoot.
    public virtual void AimingStart()
    {
        Blocking();
    }

    /// <summary>
    /// Frees the arrow along its facing (the chest and bow joints have turned it); the speed grows
    /// with shootPower and is scaled by the character's arrowPowerRatio (poison puddle).
    /// </summary>
    public virtual void Shoot()
    {
        rigidbody2D.isKinematic = false;
        rigidbody2D.velocity = transform.right * (shootPower * maxSpeed * Character.Instance.arrowPowerRatio);
        isFlying = true;
    }

    // The move arrow stops and takes the character to where it is; a multiple arrow's child ends
    // the shot.
    public virtual void CollisionFunc()
    {
        Blocking();
        if (Character.Instance.myArrow == this)
        {
            Character.Instance.SetTargetPositionForMove(this);
            return;
        }

        Character.Instance.isShoot = false;
        Character.Instance.MotionIdle();
        gameObject.SetActive(false);
    }

    // A multiple arrow's child hurts the enemy it hits. Only the first touch of a flight counts.
    public virtual void OnCollisionEnter2D(Collision2D col)
    {
        if (!isFlying) return;
        if (Character.Instance.myArrow != this && col.gameObject.CompareTag("Enemy"))
        {
            col.gameObject.GetComponent<Enemy>().HurtDamage(damage);
        }
        CollisionFunc();
    }
}
