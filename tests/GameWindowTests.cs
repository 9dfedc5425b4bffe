/*
 * Checks that the window opens on the start scene at the screen origin and that the exit button
 * stops the engine.
 */
using System.Drawing;
using Ixdaren.War;
using Ixdaren.War.Scenes;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EggKillYou.Tests
{
    public class GameWindowTests
    {
        [Fact]
        public void StartSceneShowsAndExitButtonEndsTheEngine()
        {
            bool sawStartScene = false;
            GameRunner.Run(new UserData(), game =>
            {
                Assert.Equal(new Rectangle(0, 0, 800, 600), game.Window.RectangleToScreen(game.Window.ClientRectangle));
                sawStartScene = game.Engine.CurrentScene is WaitStartScene;
                game.Click(630, 470); // 退出游戏
                // Click waits on the window's thread, so the engine has already stopped here.
                Assert.False(game.Engine.IsRunning);
            });
            Assert.True(sawStartScene);
        }
    }
}
