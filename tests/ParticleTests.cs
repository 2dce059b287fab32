/*
 * An auto-destroying particle handler counts its 0.5-second lifetime in scaled time: a frozen
 * second keeps it, 0.4 seconds keeps it and 0.6 seconds removes it.
 */
using UnityEngine;
using Xunit;

public class ParticleTests : GameTest
{
	[Fact]
	public void AutoDestroyRemovesTheEffectAfterItsLifeTimeInScaledTime()
	{
		GameObject fx = null;
		Engine.BuildScene(() =>
		{
			fx = new GameObject("fx");
			SParticleHandler handler = fx.AddComponent<SParticleHandler>();
			handler.particleLifeTime = 0.5f;
			handler.autoDestroy = true;
		});
		Time.timeScale = 0f;
		Engine.Run(1f);
		Assert.True(fx);
		Time.timeScale = 1f;
		Engine.Run(0.4f);
		Assert.True(fx);
		Engine.Run(0.2f);
		Assert.False(fx);
	}
}
