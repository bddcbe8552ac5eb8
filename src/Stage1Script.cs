/*
 * Stage script that throws confetti whenever a boss dies. It subscribes to the boss controller's
 * death delegate in Start and removes the handler in OnDestroy. Each kill makes every listed
 * particle system emit 20, then 15, then 10 particles, the bursts 1.1 s and then 1.2 s apart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Stage1Script : StageScript
{
  public List<ParticleSystem> confettiParticles;
  
  public override void Start()
	{
		base.Start();
		
		Singleton<BossController>.instance.bossDeathDelegate += OnBossKill;
	}
    
  public void OnDestroy()
    {
        Singleton<BossController>.instance.bossDeathDelegate -= OnBossKill;
    }
    
	/// <summary>
	/// The kill details are ignored, so every boss death gives the same confetti.
	/// </summary>
	private void OnBossKill(string iOwnerID, bool iIsDramaticKill, WeaponID iWeaponID, BodyPart iBodyPart, bool iHadCrown)
	{
    StartCoroutine(ThrowConfetti());
	}
	
	private IEnumerator ThrowConfetti()
	{
    foreach(ParticleSystem confetti in confettiParticles)
    {
      confetti.Emit(20);
    }
    
    yield return new WaitForSeconds(0.2f);
    
    yield return new WaitForSeconds(0.9f);
		
    foreach(ParticleSystem confetti in confettiParticles)
    {
      confetti.Emit(15);
    }
    
    yield return new WaitForSeconds(0.3f);
    
    yield return new WaitForSeconds(0.9f);
		
    foreach(ParticleSystem confetti in confettiParticles)
    {
      confetti.Emit(10);
    }
    
    yield return new WaitForSeconds(0.15f);
  }
}
