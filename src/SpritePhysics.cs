/*
 * Moves a sprite with its own kinematic physics instead of a rigidbody. Start places eight raycast
 * origins from the object's scale and collider. Each FixedUpdate first calls checkCollision, which
 * casts short rays from those origins, snaps the position against hits on "Platform"-tagged
 * objects and updates isGround and velocity. FixedUpdate then applies drag, gravity and the speed
 * caps and moves the transform. isGround, velocity and the freeze and reverse-gravity flags are
 * public, so other components can read or set them between steps.
 */
using UnityEngine;


public class SpritePhysics : MonoBehaviour
{

	// FPS画像調整
	public int	rivisionIsGroundFpsCount = 0;

	// 地面にいるかどうかの判定
	public	bool	isGround = false;
	
	// 動いているかどうか
	public	bool	isMoving = false;

	// 停止　可不可
	public	bool	freezX = false;
	public	bool	freezY = false;

	// 重力反転：天井が地面になる
	public	bool	isReverseGravity = false;


	/// <summary>
	/// Velocity is in units per 1/60 second, because FixedUpdate multiplies it by 60 *
	/// Time.deltaTime; with a 0.02 s step, velocity.x = 0.14 moves 0.14 * 60 * 0.02 = 0.168 units.
	/// </summary>
	public	Vector2		velocity	= new Vector2(0, 0);
	public	Vector2		maxVelocity = new Vector2(0.14f, 0.25f);
	/// <summary>
	/// Only drag.x is read; it is a per-second amount removed from velocity.x while not moving.
	/// </summary>
	public	Vector2		drag		= new Vector2(8, 0);
	public	float		gravity		= Physics.gravity.y;
	
	// RayCastの補助
	float rayDistance;
	Vector3 startLeftFloorRay;
	Vector3 startRightFloorRay;
	Vector3 startLeftCeilRay;
	Vector3 startRightCeilRay;
	Vector3 startLeftDownWallRay;
	Vector3 startLeftTopWallRay;
	Vector3 startRightDownWallRay;
	Vector3 startRightTopWallRay;

	GameObject	leftFloorCollider = null;
	GameObject	leftCeilCollider = null;

	GameObject	rightFloorCollider = null;
	GameObject	rightCeilCollider = null;

	GameObject	leftDownWallCollider = null;
	GameObject	leftTopWallCollider = null;

	GameObject	rightDownWallCollider = null;
	GameObject	rightTopWallCollider = null;
	
	
	
	// 初期化
	void Start()
    {
		// Example: a collider 1 unit tall gives rayDistance 0.25; at scale 1 the floor rays start
		// at y -0.26 and reach -0.51, 0.01 past the bottom edge, while the ceiling rays end
		// exactly at the top edge.
		rayDistance			= collider.bounds.extents.y / 2;
		// The ±0.45 inset keeps floor and ceiling rays just inside the side edges so they don't
		// catch a wall the body is touching.
		startLeftFloorRay	= new Vector3 (-0.45f * this.transform.localScale.x, -0.5f * this.transform.localScale.y + rayDistance - 0.01f, 0);
		startRightFloorRay	= new Vector3 ( 0.45f * this.transform.localScale.x, -0.5f * this.transform.localScale.y + rayDistance - 0.01f, 0);
		startLeftCeilRay	= new Vector3 (-0.45f * this.transform.localScale.x,  0.5f * this.transform.localScale.y - rayDistance, 0);
		startRightCeilRay	= new Vector3 ( 0.45f * this.transform.localScale.x,  0.5f * this.transform.localScale.y - rayDistance, 0);
		
		// Wall rays are inset 0.1 from top and bottom so they don't hit the floor or ceiling the
		// body rests against.
		startLeftDownWallRay = new Vector3 (-0.5f * this.transform.localScale.x + rayDistance - 0.01f, -0.5f * this.transform.localScale.y + 0.1f, 0);
		startLeftTopWallRay  = new Vector3 (-0.5f * this.transform.localScale.x + rayDistance - 0.01f,  0.5f * this.transform.localScale.y - 0.1f, 0);
		startRightDownWallRay = new Vector3 ( 0.5f * this.transform.localScale.x - rayDistance + 0.01f, -0.5f * this.transform.localScale.y + 0.1f, 0);
		startRightTopWallRay  = new Vector3 ( 0.5f * this.transform.localScale.x - rayDistance + 0.01f,  0.5f * this.transform.localScale.y - 0.1f, 0);
		
	}


	// 更新
	void Update()
    {
		
	}
	
	/// <summary>
	/// Collisions run before drag and gravity, so a landing detected this step zeroes velocity.y
	/// and sets isGround before gravity is considered.
	/// </summary>
	void FixedUpdate()
    {
		// 地面・壁接触判定
		checkCollision ();
		
		// 移動していない場合 or 楕円体の動きなし　→　減速
		if (!isMoving && !freezX)
        {
			// Any speed below one step of drag snaps to zero: with drag 8 and a 0.02 s step,
			// velocity.x 0.1 would overshoot by 0.16, so neither branch applies and it becomes 0.
			if (velocity.x - drag.x * Time.deltaTime > 0)
            {
				velocity.x -= drag.x * Time.deltaTime;
			}
			else
            if (velocity.x + drag.x * Time.deltaTime < 0)
            {
				velocity.x += drag.x * Time.deltaTime;
			}
			else
            {
				velocity.x = 0;
			}
		}
		
		// 地面にいない場合 or 楕円体の動きなし　→　落ちる
		if (!isGround && !freezY)
        {
			// Reversed gravity negates the sign, so velocity grows upward.
			velocity.y += (isReverseGravity ? -gravity : gravity) * Time.deltaTime;
		}
		
		
		// 最大速度値を超えている場合は修正
		if (velocity.x > maxVelocity.x)
        {
			velocity.x = maxVelocity.x;
		}
		else
        if (velocity.x < -maxVelocity.x)
        {
			velocity.x = -maxVelocity.x;
		}
		
		// Only speed in the direction gravity pulls is capped; speed away from it is not limited
		// here.
		if (!isReverseGravity && velocity.y < -maxVelocity.y)
        {
			velocity.y = -maxVelocity.y;
		}
		else
		if (isReverseGravity && maxVelocity.y < velocity.y)
		{
			velocity.y = maxVelocity.y;
		}
		
		
		// 移動先
		float x = freezX ? this.transform.position.x : this.transform.position.x + velocity.x * 60 * Time.deltaTime;
		float y = freezY ? this.transform.position.y : this.transform.position.y + velocity.y * 60 * Time.deltaTime;
		
		// 移動
		this.transform.position = new Vector3(x, y, 0);
	}

	// 床や壁との当たり判定
	private void checkCollision()
    {
		// Offsets were fixed in Start, so later changes to localScale or the collider don't move
		// the rays.
		Ray	leftFloorRay	= new Ray (this.transform.position + startLeftFloorRay	, Vector3.down);
		Ray rightFloorRay	= new Ray (this.transform.position + startRightFloorRay	, Vector3.down);
		Ray leftCeilRay		= new Ray (this.transform.position + startLeftCeilRay	, Vector3.up);
		Ray rightCeilRay	= new Ray (this.transform.position + startRightCeilRay	, Vector3.up);
		
		Ray leftDownWallRay  = new Ray (this.transform.position + startLeftDownWallRay	, Vector3.left);
		Ray leftTopWallRay   = new Ray (this.transform.position + startLeftTopWallRay	, Vector3.left);
		Ray rightDownWallRay = new Ray (this.transform.position + startRightDownWallRay	, Vector3.right);
		Ray rightTopWallRay  = new Ray (this.transform.position + startRightTopWallRay	, Vector3.right);
		
		// Ray描画
		Debug.DrawLine (leftFloorRay.origin	, new Vector3 (leftFloorRay.origin.x, leftFloorRay.origin.y - rayDistance, leftFloorRay.origin.z));
		Debug.DrawLine (rightFloorRay.origin, new Vector3 (rightFloorRay.origin.x, rightFloorRay.origin.y - rayDistance, rightFloorRay.origin.z));

		Debug.DrawLine (leftCeilRay.origin	, new Vector3 (leftCeilRay.origin.x, leftCeilRay.origin.y + rayDistance, leftCeilRay.origin.z));
		Debug.DrawLine (rightCeilRay.origin , new Vector3 (rightCeilRay.origin.x, rightCeilRay.origin.y + rayDistance, rightCeilRay.origin.z));
		
		
		Debug.DrawLine (leftDownWallRay.origin	, new Vector3 (leftDownWallRay.origin.x - rayDistance	, leftDownWallRay.origin.y , leftDownWallRay.origin.z));
		Debug.DrawLine (leftTopWallRay.origin 	, new Vector3 (leftTopWallRay.origin.x - rayDistance	, leftTopWallRay.origin.y , leftTopWallRay.origin.z));
		
		Debug.DrawLine (rightDownWallRay.origin	, new Vector3 (rightDownWallRay.origin.x + rayDistance	, rightDownWallRay.origin.y , rightDownWallRay.origin.z));
		Debug.DrawLine (rightTopWallRay.origin 	, new Vector3 (rightTopWallRay.origin.x + rayDistance	, rightTopWallRay.origin.y , rightTopWallRay.origin.z));
		
		
		
		// 判定
		RaycastHit	hit;
		bool isCollisionFloor	= false;
		bool isCollisionCeil	= false;
		bool isCollisionLeft	= false;
		bool isCollisionRight	= false;
		
		// Yは現在値を初期値に
		float y = this.transform.position.y;
		// If only the second ray of a pair hits, Max or Min against the current position means the
		// body can be pushed out of a surface but never pulled toward one.
		float x = this.transform.position.x;
		
		// 落ち中
		if (isReverseGravity ? velocity.y < 0 : velocity.y <= 0)
        {
			// 左足元衝突判定
			if (Physics.Raycast (leftFloorRay, out hit, rayDistance) && this.isCollisionPlatform( hit ))
            {
				y = hit.point.y + (0.5f * this.transform.localScale.x);
				isCollisionFloor = true;
			}

			if (Physics.Raycast(rightFloorRay, out hit, rayDistance) && this.isCollisionPlatform(hit))
            {
				// Of two floor hits the higher wins, so the body rests on the higher ledge; the
				// ceiling pair uses Min to pick the lower surface.
				y = Mathf.Max (y, (hit.point.y + (0.5f * this.transform.localScale.x)));
				isCollisionFloor = true;
			}
		}
	
		// 浮いてる
		if (isReverseGravity ? 0 <= velocity.y : 0 < velocity.y)
        {
			// 左頭上衝突判定
			if (Physics.Raycast(leftCeilRay, out hit, rayDistance) && this.isCollisionPlatform(hit))
            {
				y = hit.point.y - (0.5f * this.transform.localScale.x);
				isCollisionCeil = true;
			}
			
			if (Physics.Raycast (rightCeilRay, out hit, rayDistance) && this.isCollisionPlatform( hit ))
            {
				y = Mathf.Min (y, (hit.point.y - (0.5f * this.transform.localScale.x)));
				isCollisionCeil = true;
			}
		}
	
		// 左に向かう
		if (velocity.x < 0)
        {
			// 左足下衝突判定
			if (Physics.Raycast (leftDownWallRay, out hit, rayDistance) && this.isCollisionPlatform( hit ))
            {
				x = hit.point.x + (0.5f * this.transform.localScale.x);
				isCollisionLeft = true;
			}
			if (Physics.Raycast (leftTopWallRay, out hit, rayDistance) && this.isCollisionPlatform( hit ))
            {
				x = Mathf.Max (x, (hit.point.x + (0.5f * this.transform.localScale.x)));
				isCollisionLeft = true;
			}
		}
	
		// 右に向かう
		else
		if (0 < velocity.x)
        {
			// 右足下衝突判定
			if (Physics.Raycast (rightDownWallRay, out hit, rayDistance) && this.isCollisionPlatform( hit ))
            {
				x = hit.point.x - (0.5f * this.transform.localScale.x);
				isCollisionRight = true;
			}
			if (Physics.Raycast (rightTopWallRay, out hit, rayDistance) && this.isCollisionPlatform(hit))
            {
				x = Mathf.Min (x, (hit.point.x - (0.5f * this.transform.localScale.x)));
				isCollisionRight = true;
			}
		}
		
		
		
		// 重力反転中は天井が床
		if (isReverseGravity)
		{
			// After the swap "floor" means the surface gravity pulls toward; y already holds the
			// snapped coordinate either way.
			bool isCollisionTemp = isCollisionFloor;
			isCollisionFloor = isCollisionCeil;
			isCollisionCeil = isCollisionTemp;
		}

		// エッジで落下
		if (isCollisionFloor)
        {
			// Landing happens only on the first contact while moving toward the floor; later steps
			// just keep snapping the position.
			if (!isGround && (isReverseGravity ? 0 <= velocity.y : velocity.y <= 0))
            {
				isGround = true;
				velocity.y = 0;
				rivisionIsGroundFpsCount = 0;
			}
			
			if (!freezY)
			{
				this.transform.position = new Vector3 (this.transform.position.x, y, this.transform.position.z);
			}

		}else
        {
			// Example: walking off an edge, the counter reaches 11 on the eleventh step without a
			// floor hit and isGround clears; gravity is skipped until then because FixedUpdate
			// applies it only when not grounded.
			rivisionIsGroundFpsCount++;
			
			if ( 10 < rivisionIsGroundFpsCount ){
				rivisionIsGroundFpsCount = 0;
				isGround = false;
			}
		}
		
		
		// エッジで浮遊
		if (isCollisionCeil)
        {
			// Hitting the ceiling stops upward motion so the body starts falling on the next
			// gravity step.
			if (!isGround && (isReverseGravity ? velocity.y < 0 : 0 < velocity.y))
            {
				velocity.y = 0;
			}
			if (!freezY)
			{
				this.transform.position = new Vector3 (this.transform.position.x, y, this.transform.position.z);
			}
		}

		// エッジで左壁
		if (isCollisionLeft)
        {
			// A wall hit zeroes horizontal speed even when freezX is set; only the position snap
			// is skipped.
			velocity.x = 0;
			if (!freezX)
			{
				this.transform.position = new Vector3 (x, this.transform.position.y, this.transform.position.z);
			}
		}
		
		// エッジで右壁
		if (isCollisionRight)
        {
			velocity.x = 0;
			if (!freezX)
			{
				this.transform.position = new Vector3 (x, this.transform.position.y, this.transform.position.z);
			}
		}
		
	}

	// Tag判定
	private bool isCollisionPlatform( RaycastHit hit ){
		// Physics.Raycast reports only the nearest collider, so a non-Platform object in front of
		// a platform hides it and no collision is registered.
		if (hit.collider.gameObject.tag.Equals ("Platform")){
			return true;
		}else{
			return false;
		}
	} 





	private void setGround(bool flag, Vector3 pos){
	}

}
