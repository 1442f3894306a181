// Jobs on a stage: loading, walking, the hero's weapons, pause, the menu, items, doors, saving.
using Xunit;

namespace Game.Tests
{
	public class StageTests
	{
		[Fact]
		public void LoadStageShowsLoadingThenPlaysAtNamedPoint()
		{
			if (Sandbox.Run(this)) return;
			TestStage.Register("Stage_A", s => s.Point("Door", new UnityEngine.Vector3(3, 0, 4)));
			var game = new Host.GameHost();
			game.Frames(2);
			Main.Instance.StartMainGame("Stage_A", "Door");
			game.Frames(10);
			Assert.True(UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled);
			game.Frames(90);
			Assert.False(UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled);
			Assert.Equal(new UnityEngine.Vector3(3, 0, 4), TestStage.Hero.playerEntity.transform.position);
			Assert.Equal("Stage_A", GameProgressManager.Instance.GetStageNameFromEnvironmentData());
			Main.Instance.StartMainGame("Stage_A", "Nowhere"); // an unknown point still reaches play
			game.Frames(100);
			Assert.False(UIBase<UI_Loading>.Instance.GetComponent<UIPanel>().enabled);
			Assert.True(UIBase<UI_InGame>.Instance.GetComponent<UIPanel>().enabled);
		}
	}
}
