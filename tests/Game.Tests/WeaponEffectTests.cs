using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Job 21, weapons' effects, on the server side of an online match (the test plays the client peer):
    // each round the player whose turn it is fires through PlayerController and the HUD's fire area, at
    // the next player of its side (effects on this side's players show here, on the peer's go as RPCs).
    public class WeaponEffectTests : GameTest
    {
        static string Track(Component p, int track) => p.GetComponent<SkeletonAnimation>().state.GetCurrent(track)?.Animation.Name;
        static int Damage(string weapon) => WeaponController.weapons[weapon].damage;

        [Fact]
        public void ShellsBlastAndThrowThePlayersInReachThenTheTurnPasses()
        {
            var s = WeaponScene.Match();
            float x = -16;
            foreach (string weapon in new[] { "U-Xplode", "Mrpina", "Phyton", "Combo" })
            {
                var (shooter, mate) = s.Stage(x += 6, 2);
                if (weapon == "Combo")   // its own rig: the wheel aims ahead, a click fires
                {
                    shooter.setWeapon("Combo");
                    shooter.transform.FindChild("Combo").GetComponent<SkeletonAnimation>().skeleton.FindBone("bone13").WorldX = 1;
                    s.Run(0.5f);
                    Host.MouseButton(0, true); Host.Frame(0.02f); Host.MouseButton(0, false);
                }
                else s.Fire(shooter, weapon, 1f);

                Assert.True(s.Run(3, () => mate.targetVida < 100), weapon);
                Assert.Equal(100 - Damage(weapon), mate.targetVida);
                if (weapon == "U-Xplode")   // thrown at the screen (then dropped back from above)
                    Assert.Equal(("Hit_U-Xplode", 20, s.Level.Camera.transform.position.x), (Track(mate, 2), mate.GetComponent<Renderer>().sortingOrder, mate.transform.position.x));
                else if (weapon == "Mrpina")
                    Assert.Equal("Hit_Mrpina", Track(mate, 50));
                else
                    Assert.True(mate.speed.y > 0, weapon + " throws");
                Assert.Contains(Sent("updateExplosion"), r => (string)r.args[4] == weapon + "(Clone)");
                Assert.Equal(weapon == "U-Xplode" || weapon == "Mrpina", !s.Level.SolidAt(new Vector2(x + 2, s.Level.Ground - 0.2f)));   // a crater
                if (weapon == "Phyton") Assert.Equal(10, WeaponScene.Count("SplashPantalla(Clone)"));
                // The shell passes the turn a while after bursting; the Combo leaves it to the timer.
                Assert.True(weapon == "Combo" ? !Sent("stopTimerNow").Any() : s.Run(6, () => !shooter.isControlled), weapon);
            }

            // The health power-up the server drops now and then heals the player who touches it.
            PlayerController hurt = s.Team.OrderBy(p => p.targetVida).First();
            GameManager.insPowerUp();
            GameObject powerUp = GameObject.Find("PowerUp(Clone)");
            Assert.True(s.Run(5, () => powerUp.GetComponent<Rigidbody2D>().velocity == Vector2.zero));
            s.Place(hurt.gameObject, powerUp.transform.position.x);
            Host.Collide(powerUp, hurt.gameObject);
            Host.Frame();
            Assert.Equal(100, hurt.targetVida);
            Assert.False(powerUp);
            Assert.Single(Sent("insPowerUpRPC"));

            // A kill, or a throw off the map, passes the turn once: the U-Xplode's shell passes before the
            // mate it kills drops back for the Profe; the Phyton's passes after the mate it throws is out.
            WeaponController.weapons["U-Xplode"].damage = 150;
            var (killer, dead) = s.Stage(-4, 2);
            s.Fire(killer, "U-Xplode", 1f);
            Assert.True(s.Run(12, () => !dead.gameObject.activeSelf && !Object.FindObjectOfType<ProfeController>()));
            s.Run(1);
            Assert.Single(Sent("controlledPlayer"));
            WeaponController.weapons["Phyton"].blastForce = 12;
            var (thrower, thrown) = s.Stage(-20.2f, 2);
            s.Fire(thrower, "Phyton", 1.2f);
            Assert.True(s.Run(3, () => !thrown.gameObject.activeSelf));
            Assert.True(thrown.transform.position.x <= -22);
            s.Run(3);
            Assert.Single(Sent("controlledPlayer"));
            NoErrors();
        }

        [Fact]
        public void StatusShotsMakeThePlayersInReachDanceBeEatenGoBlindAndStink()
        {
            var s = WeaponScene.Match();
            float x = -16;
            foreach (string weapon in new[] { "U-Surprise", "U-Plant", "BumbaGun", "EggTimer" })
            {
                // U-Plant's shot lands at the mate's feet: it eats the ground and touches the mate in one step.
                var (shooter, mate) = weapon == "U-Plant" ? s.Stage(x += 6, 2.3f) : s.Stage(x += 6, weapon == "BumbaGun" ? -1 : 1, 1.3f);
                if (weapon == "BumbaGun") { s.Hud.ToLeft(); Host.Frame(Time.fixedDeltaTime); s.Hud.stopLeft(); }   // fired facing left, at the mate behind
                s.Run(0.3f);   // standing, aiming: the one blinded last round has no reticle
                Assert.Equal(weapon != "EggTimer", shooter.transform.FindChild("reticle").gameObject.activeSelf);
                s.Fire(shooter, weapon, weapon.StartsWith("U-") ? 1f : 0.1f);
                if (weapon == "EggTimer")   // the egg is dropped, rests, and its cap pops (a Spine event)
                {
                    Assert.True(s.Run(4, () => GameObject.Find("EggTimer(Clone)") is GameObject egg && Track(egg.transform, 0) == "animation"));
                    GameObject.Find("EggTimer(Clone)").GetComponent<SkeletonAnimation>().state.FireEvent(0, "PopCap");
                }
                Assert.True(s.Run(4, () => mate.targetVida < 100), weapon);
                switch (weapon)
                {
                    case "U-Surprise":   // dancing, and a crater
                        Assert.Equal((100 - Damage(weapon), "Hit_U-Surprise"), (mate.targetVida, Track(mate, 0)));
                        Assert.Equal((1, 1), (Sent("setDancingRPC").Count, Sent("destroyLevel").Count));
                        var at = Sent("updateBulletPos").TakeLast(2).Select(r => new Vector3((float)r.args[0], (float)r.args[1], (float)r.args[4])).ToList();
                        Assert.InRange((at[1].z - Mathf.Atan2(at[1].y - at[0].y, at[1].x - at[0].x) * Mathf.Rad2Deg + 540) % 360 - 180, -3, 3);   // it heads along its flight
                        break;
                    case "U-Plant":   // swallowed: hidden in the plant until it spits the player out
                        Assert.Equal((100 - Damage(weapon), false), (mate.targetVida, mate.GetComponent<Renderer>().enabled));
                        Assert.Single(Sent("insPlant"));
                        s.Run(0.5f);
                        GameObject.Find("U-Plant Piso(Clone)").GetComponent<SkeletonAnimation>().state.FireEvent(2, "escupir");
                        Assert.True(mate.GetComponent<Renderer>().enabled);
                        break;
                    case "BumbaGun":   // the hit and the dust that blinds
                        Assert.Equal(100 - Damage(weapon) - Damage("MasterDuster"), mate.targetVida);
                        Assert.Equal(1, WeaponScene.Count("Polvo(Clone)"));
                        Assert.Equal("Hit_BumbaGun", Track(mate, 100));
                        break;
                    case "EggTimer":   // stinks, flies around it, and the peer's player in reach too
                        Assert.Equal((100 - Damage(weapon), "Hit_EggTimer"), (mate.targetVida, Track(mate, 20)));
                        s.Run(0.1f);
                        Assert.Contains(Object.FindObjectsOfType<MoscasController>(), m => (Vector2)m.transform.position == (Vector2)mate.transform.position);
                        Assert.Single(Sent("setStinkyRPC"));
                        break;
                }
                // The turn passes once (the egg leaves it to the timer).
                Assert.True(weapon == "EggTimer" ? !Sent("stopTimerNow").Any() : s.Run(8, () => !shooter.isControlled), weapon);
                s.Run(0.5f);
                Assert.True(weapon == "EggTimer" || Sent("controlledPlayer").Count == 1, weapon);
            }

            PlayerController stinky = s.Team[0];   // the egg's: it stinks on each of the next two turns
            int vida = stinky.targetVida;
            // U-Plant with the peer's player nearer than the mate, both in reach: the nearest is eaten.
            var (planter, spared) = s.Stage(-16, 1.4f, 0.8f);
            s.Fire(planter, "U-Plant", 1f);
            Assert.True(s.Run(5, () => !planter.isControlled));
            Assert.Equal(new object[] { 0 }, Sent("updatePlantRPC").Single().args);
            Assert.True(spared.GetComponent<Renderer>().enabled);

            // The BumbaRifle's gum costs the player it hits its next turn.
            var (gunner, stuck) = s.Stage(-10, 2);
            gunner.GetComponent<SkeletonAnimation>().skeleton.FindBone("Punta_BumbaRifle").WorldX = 0.5f;
            s.Fire(gunner, "BumbaRifle", 0.1f);
            Assert.Single(Sent("insChicleRPC"));
            Assert.False(s.TurnOf(stuck));
            Assert.True(s.TurnOf(stuck));
            Assert.Equal(vida - 2 * Damage("EggTimer"), stinky.targetVida);
            NoErrors();
        }

        [Fact]
        public void MeleeWeaponsConfuseKickBlindAndAbsorbThePlayersInRange()
        {
            var s = WeaponScene.Match();
            float x = -16;
            foreach (string weapon in new[] { "Machete", "SpartanKick", "MasterDuster", "UltraMasterDuster" })
            {
                var (shooter, mate) = s.Stage(x += 6, 1, 1.3f);
                if (weapon == "SpartanKick")   // the confused one walks the other way
                {
                    s.Hud.ToLeft(); s.Run(0.3f); s.Hud.stopLeft();
                    Assert.True(shooter.transform.position.x > x);
                    s.Place(shooter.gameObject, x);
                }
                s.Fire(shooter, weapon, 0.1f);
                s.Run(0.1f);
                switch (weapon)
                {
                    case "Machete":
                        Assert.Equal((100 - Damage(weapon), "Hit_XTR-5"), (mate.targetVida, Track(mate, 0)));
                        Assert.Single(Sent("setConfusedRPC"));
                        break;
                    case "SpartanKick":   // kicked up and away
                        Assert.Equal((100 - Damage(weapon), true), (mate.targetVida, mate.speed.x > 0 && mate.speed.y > 0));
                        Assert.Single(Sent("updateMelee"));
                        break;
                    case "MasterDuster":
                        Assert.Equal((100 - Damage(weapon), 2), (mate.targetVida, WeaponScene.Count("Polvo(Clone)")));
                        Assert.Single(Sent("setBlindRPC"));
                        break;
                    case "UltraMasterDuster":   // sucked in (held at the nozzle, hidden), spat out on the next press
                        Assert.Equal((100 - Damage(weapon), x + 3), (mate.targetVida, mate.transform.position.x));
                        s.Run(1.2f);
                        Assert.False(mate.GetComponent<Renderer>().enabled);
                        s.Hud.touchFireScreen(); s.Run(0.1f); s.Hud.upTouchFireScreen(); s.Run(0.1f);
                        Assert.Equal((100 - Damage(weapon) - Damage("SpartanKick"), true), (mate.targetVida, mate.GetComponent<Renderer>().enabled));
                        Assert.InRange(mate.transform.position.x, x + 0.1f, x + 3);   // thrown out along the aim
                        break;
                }
                Assert.True(shooter.hasFired);
                Assert.Empty(Sent("stopTimerNow"));   // the timer (or the pass button) ends the turn
            }

            // Still held when the turn ends: spat out once, and the turns go on.
            var (duster, held) = s.Stage(-16);
            s.Fire(duster, "UltraMasterDuster", 0.1f);
            s.Run(1.2f);
            int vida = held.targetVida;
            s.Hud.NextTurn();
            Assert.Equal((vida - Damage("SpartanKick"), true), (held.targetVida, held.GetComponent<Renderer>().enabled));
            s.Stage(-10);
            s.Hud.NextTurn();
            NoErrors();
        }

        [Fact]
        public void TowersAndBoltsElectrifyScareAndStrikeThenTheTurnPasses()
        {
            var s = WeaponScene.Match();

            // Tesla: dropped where aimed (clear sky), the tower arms, then strikes every one of the peer's players.
            var (shooter, mate) = s.Stage(-10);
            s.Fire(shooter, "Tesla", 0.1f, new Vector3(-7, 0));
            Assert.True(s.Run(3, () => Object.FindObjectOfType<TeslaBehaviour>()));
            TeslaBehaviour tesla = Object.FindObjectOfType<TeslaBehaviour>();
            Assert.True(s.Run(2, () => Sent("teslaRPC").Any()));
            Assert.Equal((4, "Tesla Op", true), (WeaponScene.Count("Rayo Vertical(Clone)"), Track(tesla, 1), tesla.transform.GetChild(0).gameObject.activeSelf));
            Host.DeliverRPC(s.View, "teslaRPC");   // and the peer's Tesla zaps this side
            Assert.All(s.Team, p => Assert.Equal((100 - Damage("Tesla"), "Hit_Proton"), (p.targetVida, Track(p, 40))));
            Assert.True(s.Run(6, () => !tesla));
            Assert.Single(Sent("destroyTeslaRPC"));
            Assert.Empty(Sent("stopTimerNow"));   // the timer ends this turn

            // Thaitan: its waves scare the peer's players around it away (on the peer), then the turn passes.
            (shooter, mate) = s.Stage(-4, 6, 1);
            s.Place(s.Foes[1], -6);
            s.Fire(shooter, "Thaitan", 0.1f, new Vector3(-3.5f, 0));
            Assert.True(s.Run(4, () => Sent("updateBluff").Count == 2));
            Assert.Equal(new[] { (0, 1), (1, -1) }, Sent("updateBluff").Select(r => ((int)r.args[0], (int)r.args[1])).OrderBy(a => a.Item1));
            Assert.True(s.Run(9, () => !shooter.isControlled));
            Assert.Single(Sent("destroyThaitanRPC"));
            Host.DeliverRPC(s.View, "updateBluff", s.Team.IndexOf(mate), -1, 1f);   // the peer's Thaitan scares one here
            s.Run(1);
            Assert.True(mate.transform.position.x < 2);

            // Hades: the bolt climbs, strikes the aimed player's column, the player falls through, back two turns later.
            (shooter, mate) = s.Stage(4, 3);
            int vida = mate.targetVida;
            s.Fire(shooter, "Hades", 0.1f, new Vector3(7, s.Level.Ground + 0.45f));
            Assert.True(s.Run(4, () => mate.targetVida < vida));
            Assert.Equal((vida - Damage("Hades"), "Hit_Hades"), (mate.targetVida, Track(mate, 100)));
            Assert.False(s.Level.SolidAt(new Vector2(7, s.Level.Ground - 3)));
            Assert.True(s.Run(6, () => !shooter.isControlled));
            s.Run(1);
            Assert.Single(Sent("controlledPlayer"));   // passed once, on a hit too
            PlayerController struck = mate;
            Assert.True(struck.transform.position.y < s.Level.Ground - 2);
            Host.DeliverRPC(s.View, "restartTimerNow");   // the peer ends its turn: two turns on, the struck one is back on the map, on the ground
            Assert.True(s.Run(4, () => struck.speed == Vector2.zero && s.Level.SolidAt(struck.transform.FindChild("lowLim").position)));

            // Proton: a laser along the ground, through the terrain's top and the players ahead; it kills the
            // mate, and the turn passes once, by the laser after the Profe has left.
            WeaponController.weapons["Tesla"].damage = 150;
            (shooter, mate) = s.Stage(-16, 2, 3);
            vida = mate.targetVida;
            s.Fire(shooter, "Proton", 0.1f);
            Assert.True(s.Run(2, () => mate.targetVida < vida));
            Assert.Equal((vida - Damage("Tesla"), "Hit_Proton"), (mate.targetVida, Track(mate, 40)));
            Assert.Equal(4, Sent("protonElectRPC").Count);   // the peer's players along the line
            Assert.Equal((false, true), (s.Level.SolidAt(new Vector2(-12, s.Level.Ground - 0.1f)), s.Level.SolidAt(new Vector2(-12, s.Level.Ground - 1))));
            Assert.True(s.Run(6, () => !shooter.isControlled));
            s.Run(2);
            Assert.Equal((false, 1), (mate.gameObject.activeSelf, Sent("controlledPlayer").Count));
            NoErrors();
        }

        [Fact]
        public void DirectShotsHitThePlayerInTheirWayThenTheTurnPasses()
        {
            var s = WeaponScene.Match();
            float x = -17;
            // weapon, presses of the fire area, shots that hit the player in the way
            foreach (var (weapon, presses, hits) in new[] { ("XTR-5", 1, 5), ("FuzzRifle", 1, 3), ("Bambi", 2, 6), ("BumbaRifle", 1, 1), ("Splash", 1, 1) })
            {
                var (shooter, mate) = s.Stage(x += 5, weapon == "Splash" ? 0.8f : 2);
                shooter.GetComponent<SkeletonAnimation>().skeleton.FindBone("Punta_" + weapon).WorldX = 0.5f;   // the muzzle, clear of the body
                int vida = mate.targetVida;
                s.Fire(shooter, weapon, weapon == "Splash" ? 0.5f : 0.1f);
                Assert.True(s.Run(2, () => mate.targetVida < vida), weapon);
                Assert.Equal(weapon == "XTR-5" || weapon == "Splash" ? "Hit_XTR-5" : "Hit_" + weapon, Track(mate, weapon == "XTR-5" ? 110 : 100));
                if (presses == 2) { s.Run(3.5f); s.Fire(shooter, weapon, 0.1f); }   // as late as the player can: before the first burst's hits pass the turn
                s.Run(1.5f);
                Assert.Equal(vida - hits * Damage(weapon), mate.targetVida);
                if (weapon == "BumbaRifle") Assert.Single(Sent("insChicleRPC"));   // stuck with gum
                Assert.True(s.Run(8, () => !shooter.isControlled), weapon);
                s.Run(4);
                Assert.Single(Sent("controlledPlayer"));
            }

            // Splash on the ground: a splash where it lands, and the turn passes.
            var (splasher, _) = s.Stage(-18, 5);
            s.Fire(splasher, "Splash", 0.5f);
            Assert.True(s.Run(4, () => !splasher.isControlled));
            Assert.Equal(2, WeaponScene.Count("SplashPantalla(Clone)"));

            // Shots that leave the field (fired facing left, by the edge) go: FuzzRifle's and Bambi's cost no pass, a
            // shell's passes once, though slow frames run two physics steps before it goes.
            foreach (string weapon in new[] { "FuzzRifle", "Bambi", "U-Xplode" })
            {
                var (rifler, _) = s.Stage(-19);
                s.Hud.ToLeft(); Host.Frame(Time.fixedDeltaTime); s.Hud.stopLeft();
                s.Fire(rifler, weapon, weapon == "U-Xplode" ? 1 : 0.1f);
                for (int i = 0; i < 25; i++) Host.Frame(0.04f);
                int passes = weapon == "U-Xplode" ? 1 : 0;
                Assert.Equal((passes == 0, passes, 0), (rifler.isControlled, Sent("controlledPlayer").Count, WeaponScene.Count(weapon + "(Clone)")));
            }
            NoErrors();
        }
    }
}
