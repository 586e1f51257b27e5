// One short test a job of shared/JOBS.md, played in the player as a user would.
using Xunit;

public class JobTests {
	[Fact]
	public void Job01_StartShowsTitleAndAds() {
		string o = Support.Play("wait 1.5", "show");
		Assert.Contains("scene: TitleScene", o);
		Assert.Contains("MoPub: createBanner", o);
		Assert.Contains("ChartBoost: cacheInterstitial", o);
		Assert.Contains("music: menu (playing)", o);
	}
}
