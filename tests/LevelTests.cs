/*
 * Unlocking a level marks it unlocked and in progress; winning keeps it unlocked, sets it passed
 * and clears in progress. The config test reads three levels and ten levels per chapter from the
 * built scene.
 */
using QuariRen.Example;
using QuariRen.Stick;
using Xunit;

namespace QuariRen.Tests
{
    public class LevelTests : GameTest
    {
        [Fact]
        public void AWonLevelStaysUnlockedAndLeavesProgress()
        {
            var level = new Level { id = 0 };
            level.Unlock();
            Assert.True(level.unlocked && level.inProgress && !level.passed);
            level.Win();
            Assert.True(level.unlocked && level.passed && !level.inProgress);
        }

        [Fact]
        public void TheGameConfigComesFromItsPrefabAndDataFile()
        {
            Scene.Build();
            GameConfig config = GameConfigManager.Instance.GameConfig;
            Assert.Equal(3, config.levelCount);
            Assert.Equal(10, config.levelPerChapter);
            Assert.Equal(1, GameManager.instance.GetStageIndex(2, 1));
        }
    }
}
