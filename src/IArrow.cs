using UnityEngine;

/// <summary>
/// What Character needs of an attack arrow: an Arrow, or the multiple and ultimate arrows that
/// carry child arrows.
/// </summary>
public interface IArrow
{
    Transform transform { get; }
    GameObject myGameObject { get; }
    float shootPower { set; }

    void Blocking();
    void AimingStart();
    void Shoot();
}
