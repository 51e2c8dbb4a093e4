/*
 * Moves a two-legged body from the Q/W keys or from screen touches. Holding an input swings one
 * leg up and stores a force value. Releasing it tweens the leg back to -50 degrees. 发力 turns the
 * stored force into an impulse on the Rigidbody2D. PressDown and PressUp drive the same paths as
 * the keys through the Touch flags, and Update reads those flags each frame. FixedUpdate stops the
 * game and loads "第二关" once the body passes DataBase.GC.终点.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
public class Player : MonoBehaviour
{
    Sequence RightUpLeg;
    Sequence RightDownLeg;
    Sequence LeftUpLeg;
    Sequence LeftDownLeg;
    public bool Leftup;
    public bool Rightup;
    public bool leftpower;
    public bool rightpower;
    public float force;
    bool TouchLeftpress;
    bool TouchRightpress;
    bool TouchLeftUp;
    bool TouchRightUp;
    void Start()
    {
    }
    private void RightLegUp()
	{
        // Raising stops once the inspector angle reaches 120, so each press can only swing the leg
        // that far.
        if (MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(1)).z<120)
        {
            rightpower = true;
            // Force tracks the current angle: for example z = 70 gives force 120, which 发力 turns
            // into (600, 2040).
            force = MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(1)).z+50;
            // Kills any return tween still running, so it does not fight the manual rotation
            // below.
            RightUpLeg.Kill();
            RightDownLeg.Kill();
            // The upper leg turns at 720 degrees per second. The lower segment turns the other
            // way, slowing to 100 degrees per second while the upper angle is still below zero.
            this.transform.GetChild(1).transform.Rotate(new Vector3(0, 0, Time.deltaTime * 720));
            float a = 720;
            if (MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(1)).z < 0)
            {
                a = 100;
            }
            this.transform.GetChild(1).GetChild(0).GetChild(0).transform.Rotate(new Vector3(0, 0, -Time.deltaTime* a));
        }
    }
    private void RightLegDown()
	{
        rightpower = false;
        RightUpLeg = DOTween.Sequence();
        RightDownLeg = DOTween.Sequence();
        // Both segments bounce back over 0.3 s. The -50 target is the same resting angle that
        // LeftLegDown uses.
        RightUpLeg.Append(this.transform.GetChild(1).DORotate(new Vector3(0, 0, -50), 0.3f).SetEase(Ease.OutBounce));//初始角度为-50
        RightDownLeg.Append(this.transform.GetChild(1).GetChild(0).GetChild(0).DORotate(new Vector3(0, 0, -50), 0.3f).SetEase(Ease.OutBounce));
    }
    private void LeftLegUp()
	{
        if (MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(2)).z < 120)
        {
            leftpower = true;
            force = MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(2)).z+50;
            LeftUpLeg.Kill();
            LeftDownLeg.Kill();
            this.transform.GetChild(2).transform.Rotate(new Vector3(0, 0, Time.deltaTime * 720));
            float a = 720;
            if (MyTools.GetInspectorRotationValueMethod(this.transform.GetChild(2)).z < 0)
            {
                a = 100;
            }
            this.transform.GetChild(2).GetChild(0).GetChild(0).transform.Rotate(new Vector3(0, 0, -Time.deltaTime* a));
        }
    }
    private void LeftLegDown()
	{
        leftpower = false;
        LeftUpLeg = DOTween.Sequence();
        LeftDownLeg = DOTween.Sequence();
        LeftUpLeg.Append(this.transform.GetChild(2).DORotate(new Vector3(0, 0, -50), 0.3f).SetEase(Ease.OutBounce));//初始角度为-50
        LeftDownLeg.Append(this.transform.GetChild(2).GetChild(0).GetChild(0).DORotate(new Vector3(0, 0, -50), 0.3f).SetEase(Ease.OutBounce));
    }
    public void 发力()
	{
        // The vertical factor is 17 and the horizontal factor 5, so a force of 100 pushes by (500,
        // 1700).
        this.GetComponent<Rigidbody2D>().AddForce(new Vector2(force*5, force*17));//起跳方式,垂直方向比较大
    }
    void Update()
    {
        // A held touch keeps TouchRightpress true, so this branch and RightLegUp run on every
        // frame until PressUp.
        if(Input.GetKeyDown(KeyCode.Q) || TouchRightpress)
		{
            Rightup = true;
		}
        if (Input.GetKeyDown(KeyCode.W) || TouchLeftpress)
        {
            Leftup = true;
        }
        if (Input.GetKey(KeyCode.Q) || TouchRightpress)
		{
            RightLegUp();
		}
        // TouchRightUp is cleared here once it has been used, so a single touch release lowers the
        // leg only once.
        if(Input.GetKeyUp(KeyCode.Q) || TouchRightUp)
		{
            TouchRightUp = false;
            RightLegDown();
		}
        if (Input.GetKey(KeyCode.W) || TouchLeftpress)
        {
            LeftLegUp();
        }
        if (Input.GetKeyUp(KeyCode.W) || TouchLeftUp)
        {
            TouchLeftUp = false;
            LeftLegDown();
        }
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        // Zeroing the velocity on any contact cancels the leftover jump momentum.
        this.GetComponent<Rigidbody2D>().velocity = Vector2.zero;//停止初速度，再减速
    }
	private void FixedUpdate()
	{
        // Crossing the finish object's x position ends play and jumps straight to the "第二关" scene.
        if (this.transform.position.x - DataBase.GC.终点.transform.position.x > 0)
        {
            DataBase.GC.GameStop = true;
            SceneManager.LoadScene("第二关");
        }
    }
	public void PressDown(Vector2 pos)
	{
        // The screen is split at x = 585: touches left of it drive the left leg (child 2), and the
        // rest drive the right leg (child 1).
        if (pos.x < 585)
        {
            TouchLeftUp = false;
            TouchLeftpress = true;
        }
        else
        {
            TouchRightUp = false;
            TouchRightpress = true;
        }
    }
    public void PressUp(Vector2 pos)
    {
        if (pos.x < 585)
        {
            TouchLeftpress = false;
            TouchLeftUp = true;
            // The release flag is also cleared after one fixed timestep, in case Update has not
            // consumed it by then.
            Sequence s = DOTween.Sequence();
            s.AppendInterval(Time.fixedDeltaTime);
            s.AppendCallback(()=> { TouchLeftUp = false; });
        }
        else
        {
            TouchRightpress = false;
            TouchRightUp = true;
            Sequence s = DOTween.Sequence();
            s.AppendInterval(Time.fixedDeltaTime);
            s.AppendCallback(() => { TouchRightUp = false; });
        }
    }
}
