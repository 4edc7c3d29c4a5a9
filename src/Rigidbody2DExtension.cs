using UnityEngine;

/// <summary>
/// Every method assigns rather than combines, so the last call replaces all earlier constraints.
/// </summary>
public static class Rigidbody2DExtension
{
    /// <summary>
    /// X轴型固定
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_X(this Rigidbody2D rigidbody)
    {
        // ~ clears only the FreezePositionX bit and sets all others, so X stays free while Y and
        // rotation are frozen.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionX;
    }

    /// <summary>
    /// X轴型固定
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void ConstraintsX(this Rigidbody2D rigidbody)
    {
        // Freezes only X. Y and rotation become free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX;
    }
    /// <summary>
    /// Y轴型固定
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_Y(this Rigidbody2D rigidbody)
    {
        // Clears only the FreezePositionY bit, so Y stays free while X and rotation are frozen.
        rigidbody.constraints = ~RigidbodyConstraints2D.FreezePositionY;
    }
    /// <summary>
    /// Y轴型固定
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void ConstraintsY(this Rigidbody2D rigidbody)
    {
        // Freezes only Y. X and rotation become free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionY;
    }

    /// <summary>
    /// 固定XY轴
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_XY(this Rigidbody2D rigidbody)
    {
        // Rotation is left free.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY;
    }
    /// <summary>
    /// 固定旋转轴
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_Rotation(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }
    /// <summary>
    /// 锁定所有轴向
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_All(this Rigidbody2D rigidbody)
    {
        // Sets the same bits as FreezeAll.
        rigidbody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }
    /// <summary>
    /// 解锁所有轴向
    /// </summary>
    /// <param name="rigidbody"></param>
    public static void Constraints_NoAll(this Rigidbody2D rigidbody)
    {
        rigidbody.constraints = RigidbodyConstraints2D.None;
    }
}
