using System.Linq;
using Xunit;

/// <summary>
/// The game's jobs, run on the example's scene. The game's state is static, so these tests are
/// kept in one class, which xunit runs one test at a time.
/// </summary>
public class GameTests
{
    [Fact]
    public void StartDealsTheFirstRowAndLeavesNineteenFaceDownCards()
    {
        GameScene scene = GameScene.Round(false);
        scene.Start();
        GameHolder holder = scene.holder;

        Assert.Equal(19, holder.backups.Count(card => card.transform.eulerAngles.y == 180f && card.tag == "Untagged"));
        Assert.All(holder.placedCards.Take(5), card => Assert.NotNull(card));
        Assert.All(holder.placedCards.Skip(5), card => Assert.Null(card));
        Assert.Equal(1, holder.rows);
        Assert.Equal("20", holder.cardCountMesh.text);
    }
}
