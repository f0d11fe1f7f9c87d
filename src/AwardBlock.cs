/*
 * Defines a block subclass that marks itself as an award block and skips the collided-stage
 * change. When a living snake destroys it, the snake speeds up and the device vibrates. On
 * destruction it plays a kill effect and launches pooled machine-part models from an emission
 * point.
 */
using UnityEngine;

public class AwardBlock : Block 
{
	public Transform MachineModelEmissionTS;
	public ParticleSystem awardCollidedPS;
	
	/// <summary>
	/// Reused for each launched part; its y is always 1 before normalizing, so parts fly mostly
	/// upward.
	/// </summary>
	private Vector3 forceDirection = Vector3.zero;
	
	protected override void Awake ()
	{
		base.Awake ();
		isAwardBlock = true;
	}
	
	protected override void ChangeCollidedStage ()
	{
	}
	
	protected override void OnBlockKilledBySnake (SnakeBody snakeBody)
	{
		base.OnBlockKilledBySnake (snakeBody);
		// Only a snake that is still alive gets the expedite and the vibration.
		if (!snakeBody.Snake.IsDeath)
		{
			snakeBody.Snake.StartExpedite();
			SingletonUnity<VibrateController>.Instance.HeavyVibrate();
		}
	}
	
	protected override void PlayDestroyFX (int value)
	{
		if (!QualityManager.IsBannedEffect(EffectType.BlockDestroyEffect))
		{
			SingletonUnity<FXManager>.Instance.PlayFX(FXType.KillDeathBlock, mTransform.position, -1);
		}
		if (!hasMachineModelFX)
		{
			return;
		}
		float force = 0.5f;
		float forceAmount = 0;
		MachinePartModel mpModel = null;
		int count = Pools<MachinePartModel, MachinePartModelCreator>.Instance.GetAwardBlockTypeCount();
		for (int i = 0; i < count; i++)
		{
			mpModel = Pools<MachinePartModel, MachinePartModelCreator>.Instance.CreateMachinePartAwardBlock(i);
			if (mpModel != null)
			{
				// With x and z in [-0.5, 0.5], e.g. (0.5, 1, -0.5), normalizing gives about (0.41,
				// 0.82, -0.41), and an amount of 4 makes an impulse of length 4.
				forceDirection.y = 1f;
				forceDirection.x = Random.Range(-force, force);
				forceDirection.z = Random.Range(-force, force);
				forceAmount = Random.Range(3f, 5f);
				mpModel.mRigidbody.MovePosition(MachineModelEmissionTS.position);
				mpModel.mRigidbody.AddForce(forceDirection.normalized * forceAmount, ForceMode.Impulse);
				mpModel = null;
			}
		}
	}
	
	protected override void PlayCollidedWithSnakeBodyFX (SnakeBody snakeBody, Vector3 contactPoint, 
	                                                     Vector3 contactNormal)
	{
		base.PlayCollidedWithSnakeBodyFX(snakeBody, contactPoint, contactNormal);
		if (awardCollidedPS != null && hasCollidedFX)
		{
			awardCollidedPS.Play();	
		}
	}
}
