/*
 * Owns one ball instance created from a prefab, plus a pooled shield effect that follows the ball.
 * The constructor places the ball at the root's origin and borrows the shield from UnitManager, so
 * the shield effect has to be registered there first. Animation states switch between hoop, idle
 * and break, and Delete returns the shield to the pool before destroying the ball object.
 */
using UnityEngine;

///
///一个球的相关单位
///
public class uBall : uUnit
{
    public uBall(GameObject pfbBall, Transform root)
    {
        mTrans = root;
        mBallTrans = GameObject.Instantiate(pfbBall).transform;
        // The animator is on the child named "hoopball00", not on the prefab root. If that child
        // is missing, Find returns null and the next line throws.
        mBallAnimTrans = mBallTrans.Find("hoopball00");
        mBallAnim = mBallAnimTrans.GetComponent<Animator>();
        mBallAnim.speed = GameConst.BALL_ANIM_SPEED_BASE;
        mBallTrans.parent = root;
        mBallTrans.localPosition = Vector3.zero;
        mBallTrans.localRotation = GameConst.ROTATION_ZERO;

        // Runs after mBallTrans is set, because the shield is reset against the ball's transform.
        CreateShieldEffect();
        Reset();
    }

    /// <summary>
    /// Uses the animated child's world position, so the shield follows the animation rather than
    /// the ball's local offset.
    /// </summary>
    public override void OnUpdate(float dt)
    {
        mShield.SetPosition(mBallAnimTrans.position);
    }

    public void Reset()
    {
        mBallTrans.localPosition = Vector3.zero;
        ReleaseBall();
    }

    public void StartBreak()
    {
        mBallTrans.localPosition = Vector3.zero;
        mBallAnim.Play("break");
    }

    public bool UpdateBreak(float dt)
    {
        return false;
    }

    /// <summary>
    /// The shield is returned to the pool before the ball is destroyed, so it survives the ball for
    /// reuse.
    /// </summary>
    public void Delete()
    {
        DeleteShieldEffect();
        mBallTrans.parent = null;
        GameObject.Destroy(mBallTrans.gameObject,0);
    }

    public void HoldBall()
    {
        mBallAnim.Play("idle");
    }

    public void ReleaseBall()
    {
        mBallAnim.Play("hoop");
    }

    public Transform GetBallTrans()
    {
        return mBallTrans;
    }

    public override void SetLocalPosition(float x, float y, float z)
    {
        mBallTrans.localPosition = new Vector3(x, y, z);
    }

    /// <summary>
    /// Also resets x and z to 0, unlike SetLocalPosition.
    /// </summary>
    public override void SetLocalPositionY(float y)
    {
        mBallTrans.localPosition = new Vector3(0f, y, 0f);
    }

    private void CreateShieldEffect()
    {
        mShield = UnitManager.GetInstance().EffectPop(GameConst.EFFECT_NAME_BALL_SHIELD);
        mShield.Reset(mBallTrans);
        mShield.Hide();
    }
    private void DeleteShieldEffect()
    {
        UnitManager.GetInstance().EffectPush(mShield);
    }
    public void ShowShield()
    {
        mShield.Show();
    }
    public void HideShield()
    {
        mShield.Hide();
    }
    private Transform mBallTrans;
    private Transform mBallAnimTrans;
    private Animator mBallAnim;
    private uEffect mShield;
}
