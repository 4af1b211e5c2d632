using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The shared level scene: the game's own start runs on it.
    public class LevelSmokeTests : GameTest
    {
        [Fact]
        public void ChallengeLevelSpawnsItsPlayerOnTheTerrain()
        {
            Level level = Level.Build(reto: 0);
            level.Scene.enabled = false;   // the challenge's own course (HUD, teddies) is the challenges' part
            Host.Run(2f);

            PlayerController foca = Assert.Single(Level.Players);
            Assert.Equal(PlayerAvatar.Foca, foca.playerType);
            Assert.True(foca.enabled && foca.isControlled);
            Assert.Same(foca, level.Scene.jugador);
            Assert.Equal("U-Xplode", foca.equippedWeapon);

            // Spawned at y -1.5, it fell onto the ground and stays there.
            float feet = foca.transform.FindChild("lowLim").position.y;
            Assert.InRange(feet, level.Ground - 0.2f, level.Ground);
            Assert.True(level.SolidAt(foca.transform.FindChild("lowLim").position));
            Host.Run(1f);
            Assert.Equal(feet, foca.transform.FindChild("lowLim").position.y, 3);
            NoErrors();
        }
    }
}
