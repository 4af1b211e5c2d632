// Jobs 19, 20, 22, 23 and 24: playing a turn. An online match on the server side (TurnScene): the game's
// own start hands the turn out and GameManager, ServerLogic and the HUD run as in a match; the test presses
// the HUD's buttons (the handlers ButtonInventory's UI calls) and plays the other peer's RPCs.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TurnTests : GameTest
    {
        // Job 19: walk on the terrain's pixels, climb a step, stop at a wall, jump, fall where it was carved, Tab.
        [Fact]
        public void HudButtonsWalkClimbStopJumpAndFallAndTabPassesTheTurn()
        {
            var scene = new TurnScene();
            PlayerController me = scene.Player;
            ButtonInventory hud = TurnScene.Hud;
            float x0 = me.transform.position.x, g = scene.Level.Ground;
            scene.Level.Fill(new Rect(x0 + 0.75f, g - 1, 2, 1.5f));   // a step 0.5 high, then a wall
            scene.Level.Fill(new Rect(x0 + 2.75f, g - 1, 1, 5));
            Assert.InRange(TurnScene.Feet(me), g - 0.2f, g);

            hud.ToRight();
            Host.Run(5f);
            Assert.InRange(TurnScene.Feet(me), g + 0.3f, g + 0.5f);    // up on the step
            Host.Run(5f);
            Assert.Equal(x0 + 2.75f - 0.45f, me.transform.position.x, 1);   // its front probe touches the wall
            float stopped = me.transform.position.x;
            Host.Run(1f);
            Assert.Equal(stopped, me.transform.position.x);
            hud.stopRight();

            hud.ToLeft(); Host.Frame(Time.fixedDeltaTime); hud.stopLeft();   // turn round
            hud.ToJump(); Host.Frame(Time.fixedDeltaTime); hud.stopJump();
            float top = TurnScene.Feet(me);
            Host.RunUntil(() => { top = Math.Max(top, TurnScene.Feet(me)); return me.speed == Vector2.zero; }, 3);
            Assert.True(top > g + 1.2f, "jumped to " + top);
            Assert.InRange(TurnScene.Feet(me), g - 0.2f, g);           // back on the ground, left of the step
            Assert.True(me.transform.position.x < x0 + 0.75f - 0.45f);

            Vector2 feet = me.transform.FindChild("lowLim").position;   // the peer's shot carves a crater here
            Host.DeliverRPC(scene.View, "destroyLevel", feet.x, g, (feet.x + Level.Width / 2) / Level.Width, (g + Level.Height / 2) / Level.Height, 60);
            Host.Run(1.5f);
            Assert.InRange(TurnScene.Feet(me), g - 1.35f, g - 1.05f);   // at the bottom of the 1.2-unit crater

            TurnScene.Tab();
            Assert.False(me.isControlled);
            Assert.Same(GameManager.remotePlayers[0], scene.Active);
            Assert.Equal(new object[] { 2, 0 }, Sent("controlledPlayer").Last().args);
            NoErrors();
        }

        // Job 20: the inventory lists the owned weapons, one is chosen, aimed with the up button, loaded and fired.
        [Fact]
        public void InventoryEquipsAWeaponAndTheShotLeavesTheMuzzleWithTheAimedPower()
        {
            var scene = new TurnScene(owned: new[] { "XTR-5", "U-Xplode", "Machete" }, locked: new[] { "Mrpina" });
            PlayerController me = scene.Player;
            ButtonInventory hud = TurnScene.Hud;
            InventorySystemAndroid inventory = TurnScene.Inventory;
            Assert.Equal("XTR-5", me.equippedWeapon);                    // every turn starts with it

            Assert.True(hud.HUDTransforms[6].gameObject.activeSelf);   // the pad, hidden while the inventory is open
            hud.pulsar(); Host.Frame(Time.fixedDeltaTime); hud.noPulsar();
            Assert.True(inventory.GetComponent<Canvas>().enabled);
            Assert.False(hud.HUDTransforms[6].gameObject.activeSelf);
            inventory.OpenClose2();                                      // the Android close; the button opens it again
            hud.pulsar(); Host.Frame(Time.fixedDeltaTime); hud.noPulsar();
            Assert.True(inventory.GetComponent<Canvas>().enabled);
            Assert.Equal(new[] { "Machete", "Mrpina_Black", "U-Xplode", "XTR-5" },
                inventory.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name).OrderBy(n => n, StringComparer.Ordinal));
            inventory.setWeapon(inventory.transform.FindChild("U-Xplode").gameObject);
            Host.Frame();
            Assert.Equal("U-Xplode", me.equippedWeapon);
            Assert.False(inventory.GetComponent<Canvas>().enabled);
            Assert.True(hud.HUDTransforms[6].gameObject.activeSelf, "the pad is back");

            hud.ToUp(); Host.Run(0.5f); hud.stopUp();                    // a degree a step, from the bone's lower limit 10
            float angle = me.GetComponent<SkeletonAnimation>().skeleton.FindBone("pecho_apuntar").Rotation;
            Assert.InRange(angle, 30, 45);
            Transform reticle = me.transform.FindChild("reticle");
            Assert.True(reticle.gameObject.activeSelf);
            Assert.True(Vector3.Distance(me.transform.position + Quaternion.Euler(0, 0, angle) * Vector3.right * 3.5f, reticle.position) < 1e-3f);

            Spine.Bone muzzle = me.GetComponent<SkeletonAnimation>().skeleton.FindBone("Punta_U-Xplode");
            muzzle.WorldX = 0.6f; muzzle.WorldY = 0.2f;                   // where the skeleton puts the gun's mouth
            Vector3 mouth = me.transform.TransformPoint(new Vector3(0.6f, 0.2f)), aim = reticle.position;
            hud.touchFireScreen(); Host.Run(1f);                         // 50 steps of 0.025; the bar shows the power a step behind
            Assert.Equal(49 * 0.025f / 3.5f, me.transform.FindChild("PowerLoad").GetComponent<SpriteRenderer>().material.GetFloat("_CutOff"), 3);
            hud.upTouchFireScreen(); Host.Frame(Time.fixedDeltaTime);
            GameObject shot = GameObject.Find("U-Xplode(Clone)");
            Vector2 v = shot.GetComponent<Rigidbody2D>().velocity - Physics2D.gravity * Time.fixedDeltaTime;   // before its first step
            Assert.True(Vector2.Distance((Vector2)(aim - mouth).normalized * 50 * 0.025f * 5, v) < 1e-3f, v.ToString());   // power * 5 toward the reticle
            Assert.True(Vector3.Distance(mouth + (Vector3)shot.GetComponent<Rigidbody2D>().velocity * Time.fixedDeltaTime, shot.transform.position) < 1e-3f);
            Assert.True(me.hasFired);
            Assert.False(reticle.gameObject.activeSelf);
            Assert.Equal("U-Xplode", Sent("insBullet").Single().args[0]);
            NoErrors();
        }

        // Job 20: what each WeaponType does when this side's player in turn fires it (the Projectile is above).
        [Fact]
        public void EachWeaponTypeFiresAsTheCodeSetsIt()
        {
            var scene = new TurnScene();
            ButtonInventory hud = TurnScene.Hud;
            PlayerController Fire(string weapon, Action press, float hold = 1f)
            {
                PlayerController me = scene.OwnTurn();
                Host.ClearOutbox();
                me.setWeapon(weapon);
                Host.Run(0.5f);
                press();
                Host.Frame(Time.fixedDeltaTime);
                Host.Run(hold);
                hud.upTouchFireScreen();
                Host.MouseButton(0, false);
                Host.Run(0.5f);
                Assert.True(me.hasFired, weapon);
                return me;
            }
            void Settle()                                              // the shots' own aftermath, then the turn goes
            {
                Host.Run(1f);
                if (scene.Active.tag == "Player") TurnScene.Tab();
                Host.Run(6f);
            }
            int[] Ids(string weapon) => Sent("insBulletID").Where(r => (string)r.args[0] == weapon).Select(r => (int)r.args[1]).ToArray();
            int Shots(string weapon) => Sent("insBullet").Count(r => (string)r.args[0] == weapon);

            Fire("XTR-5", hud.touchFireScreen);                          // Automatic: autoShotCount shots 0.18 s apart
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, Ids("XTR-5"));
            Settle();
            Fire("FuzzRifle", hud.touchFireScreen);                      // Semi_Automatic: a shot a step, semiShotCount of them
            Assert.Equal(3, Shots("FuzzRifle"));
            Settle();
            Fire("Bambi", hud.touchFireScreen, 1.5f);                    // Burst: bursts of burstShots up to semiShotCount
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, Ids("Bambi"));
            Settle();
            Fire("Machete", () =>              // Melee: the peer's player within meleeRange, not the one beyond
            {
                TurnScene.PeerAt(0, scene.Player.transform.position + Vector3.right);
                TurnScene.PeerAt(1, scene.Player.transform.position + Vector3.right * 3);
                hud.touchFireScreen();
            });
            Assert.Equal(new object[] { 0 }, Sent("setConfusedRPC").Single().args);
            Settle();
            Vector3 target = Vector3.zero;
            PlayerController aimer = Fire("Hades", () =>                 // Aimed: the point under the pointer
            {
                target = scene.Player.transform.position + new Vector3(-3, -1);
                WeaponScene.PointAt(target);
                hud.touchFireScreen();
            });
            Assert.Equal(1, Shots("Hades"));
            Assert.Equal(target.x, aimer.transform.FindChild("reticle").position.x, 3);
            Assert.Single(Sent("stopTimerNow"));
            Settle();
            PlayerController dropper = Fire("EggTimer", hud.touchFireScreen);   // Drop: the egg when the pull-out animation ends
            Assert.Equal(1, Shots("EggTimer"));
            Assert.Equal(dropper.transform.position.x + 0.5f, GameObject.Find("EggTimer(Clone)").transform.position.x, 3);
            Settle();
            Fire("Wash", hud.touchFireScreen);                           // Screen: the peer's screen drips
            Assert.Single(Sent("screenDropsRPC"));
            Settle();
            Fire("Proton", hud.touchFireScreen);                         // Static: the beam at the muzzle, the way the player faces
            Assert.Equal(1, Shots("Proton"));
            Assert.Equal(true, Sent("fireProtonRPC").Single().args[2]);
            Settle();
            Fire("Combo", () =>                                          // Combo: the wheel shows; a click fires when its animation ends
            {
                Assert.True(scene.Player.transform.FindChild("Combo").GetComponent<Renderer>().enabled);
                Assert.False(scene.Player.GetComponent<Renderer>().enabled);
                Host.MouseButton(0, true);
            });
            Assert.Equal(1, Shots("Combo"));
            NoErrors();
        }

        // Job 22: the crater this side's shot cuts in the level texture, and where the peer is told it is.
        [Fact]
        public void ShotCutsACraterIntoTheLevel()
        {
            var scene = new TurnScene();
            PlayerController me = scene.Player;
            ButtonInventory hud = TurnScene.Hud;
            Vector2 Uv(float x, float y) => new Vector2((x + Level.Width / 2) / Level.Width, (y + Level.Height / 2) / Level.Height);

            me.setWeapon("U-Xplode");                                    // aimed level, power 1.25: it lands ahead
            float x = me.transform.position.x;
            hud.touchFireScreen(); Host.Run(1f); hud.upTouchFireScreen();
            Host.RunUntil(() => Sent("destroyLevel").Count > 0, 3);
            object[] cut = Sent("destroyLevel").Single().args;   // the peer is told where, the uv and the radius
            Vector2 at = new Vector2((float)cut[0], (float)cut[1]);
            Assert.Equal(Uv(at.x, at.y), new Vector2((float)cut[2], (float)cut[3]));
            Assert.Equal(60, cut[4]);
            Assert.InRange(at.x, x + 1.5f, x + 2.5f);
            Assert.False(scene.Level.SolidAt(at));
            Assert.False(scene.Level.SolidAt(at + new Vector2(0, -1.1f)));                 // 60 px = 1.2 units
            Assert.True(scene.Level.SolidAt(at + new Vector2(0, -1.3f)));
            Assert.True(scene.Level.SolidAt(at + new Vector2(1.3f, -0.1f)));
            Assert.NotNull(GameObject.Find("Blast(Clone)"));

            Host.Frame();
            NoErrors();
        }

        // Job 23: damage counts down on the life text; at zero the Profe takes the player out of the queue; so does leaving the map.
        [Fact]
        public void DamageShowsOnTheLifeTextAndTheDeadLeaveTheTurnQueue()
        {
            var scene = new TurnScene();
            PlayerController mate = Level.Players[3], other = Level.Players[0];
            Vector3 at = mate.transform.position;
            WeaponController.weapons["Mrpina"].damage = 40;
            Host.DeliverRPC(scene.View, "updateExplosion", at.x, at.y, 70, 10, "Mrpina(Clone)");   // the peer's blast
            Host.Frames(10);
            Assert.Equal("90", mate.lifeText.text);                      // a point a frame
            Host.Run(1f);
            Assert.Equal("60", mate.lifeText.text);
            Assert.Equal(new object[] { 60, 3 }, Sent("sendVida").Last().args);

            WeaponController.weapons["Mrpina"].damage = 70;
            Host.DeliverRPC(scene.View, "updateExplosion", at.x, at.y, 70, 10, "Mrpina(Clone)");
            Assert.True(Host.RunUntil(() => GameObject.Find("Profe(Clone)"), 2));
            Assert.Equal("0", mate.lifeText.text);                       // it comes as the count reaches zero
            Assert.Equal(new object[] { 3 }, Sent("insProfeRPC").Single().args);
            SkeletonAnimation profe = GameObject.Find("Profe(Clone)").GetComponent<SkeletonAnimation>();
            Assert.True(Host.RunUntil(() => profe.AnimationName == "Jefe_despachando", 3));   // down by the player
            profe.state.FireEvent(0, "despachar");
            Assert.False(mate.gameObject.activeSelf);
            Assert.Equal(new object[] { 3 }, Sent("removePLayerRPC").Single().args);
            Host.DeliverRPC(scene.View, "restartTimerNow");             // the shot's own pass comes first (the peer's shell, 5 s after its blast)
            Assert.True(Host.RunUntil(() => !profe, 6));                // up and away, without passing the turn again
            Assert.Equal(new object[] { 2, 0 }, Sent("controlledPlayer").Last().args);

            // In the peer's turn its shell kills player 1 and the Profe leaves first: the pass is left to the peer.
            Host.ClearOutbox();
            PlayerController next = Level.Players[1];
            WeaponController.weapons["Mrpina"].damage = 150;
            Host.DeliverRPC(scene.View, "updateExplosion", next.transform.position.x, next.transform.position.y, 70, 10, "Mrpina(Clone)");
            Assert.True(TurnScene.ProfeTakesThePlayer());
            Assert.Empty(Sent("controlledPlayer"));
            Host.DeliverRPC(scene.View, "restartTimerNow");
            Assert.Single(Sent("controlledPlayer"));

            WeaponController.weapons["Phyton"].blastForce = 16;          // the peer's blast flings player 0 off the right edge
            Host.DeliverRPC(scene.View, "updateExplosion", other.transform.position.x - 0.5f, other.transform.position.y, 60, 8, "Phyton(Clone)");
            Assert.True(Host.RunUntil(() => !other.gameObject.activeSelf, 3));
            Assert.True(other.transform.position.x >= 22);
            Assert.Equal(new object[] { 0 }, Sent("removePLayerRPC").Last().args);

            Host.ClearOutbox();
            for (int i = 0; i < 8; i++) Host.DeliverRPC(scene.View, "restartTimerNow");
            Assert.Equal(new[] { 2 }, Sent("controlledPlayer").Where(r => (int)r.args[0] == 1).Select(r => (int)r.args[1]).Distinct().OrderBy(i => i));
            NoErrors();
        }

        // Jobs 19 and 23: a death belongs to the turn in which the life reached 0. The Profe of a turn that is over
        // neither stops the next player's countdown nor passes its turn; one Tab press passes one turn.
        [Fact]
        public void TheProfePassesOnlyTheTurnOfTheDeathAndOneTabPassesOne()
        {
            var scene = new TurnScene();
            HUDController hud = MatchScene.Hud;
            Assert.True(Host.RunUntil(() => hud.running, 12));          // the match's intro is over
            TurnScene.Tab();                                             // our 0 passes to the peer's 0

            // In the peer's turn its blast kills our 3, and its pass comes before our 3 is down: our 1 keeps the turn.
            Host.ClearOutbox();
            PlayerController dead = Level.Players[3];
            WeaponController.weapons["Mrpina"].damage = 150;
            Host.DeliverRPC(scene.View, "updateExplosion", dead.transform.position.x, dead.transform.position.y, 70, 10, "Mrpina(Clone)");
            Host.DeliverRPC(scene.View, "restartTimerNow");
            Assert.True(TurnScene.ProfeTakesThePlayer());
            Assert.Equal(new object[] { 1, 1 }, Sent("controlledPlayer").Single().args);
            Assert.Empty(Sent("stopTimerNow"));
            Assert.True(hud.running);

            // The peer has lost its 1, so our 1 and 2 follow each other. The peer's 2 dies in our 1's turn, our 1
            // passes with Tab, and the peer's Profe for its 2 comes after: our 2 keeps the turn.
            foreach (string rpc in new[] { "removePLayerLogicRPC", "removePLayerRPC" }) Host.DeliverRPC(scene.View, rpc, 1);
            Host.ClearOutbox();
            foreach (int life in new[] { 50, 0 }) Host.DeliverRPC(GameManager.remotePlayers[2].GetComponent<NetworkView>(), "sendVida", life, 2);
            TurnScene.Tab();
            Assert.Equal(new object[] { 1, 2 }, Sent("controlledPlayer").Single().args);   // one press, one pass
            Host.DeliverRPC(scene.View, "insProfeRPC", 2);
            foreach (string rpc in new[] { "removePLayerLogicRPC", "removePLayerRPC" }) Host.DeliverRPC(scene.View, rpc, 2);
            Assert.True(Host.RunUntil(() => !GameObject.Find("Profe(Clone)"), 8));
            Assert.Single(Sent("controlledPlayer"));
            Assert.Same(Level.Players[2].gameObject, scene.Active);

            // Our 2 passes to the peer's 3, whose blast kills our 0, next in the queue; its pass hands the turn to our
            // dead 0, and the Profe stops the countdown and passes that turn to the peer's team as it leaves.
            TurnScene.Tab();
            Host.ClearOutbox();
            dead = Level.Players[0];
            Host.DeliverRPC(scene.View, "updateExplosion", dead.transform.position.x, dead.transform.position.y, 70, 10, "Mrpina(Clone)");
            Host.DeliverRPC(scene.View, "restartTimerNow");
            Assert.Same(dead.gameObject, scene.Active);
            Assert.True(TurnScene.ProfeTakesThePlayer());
            Assert.NotEmpty(Sent("stopTimerNow"));
            Assert.Equal(2, Sent("controlledPlayer").Last().args[0]);
            Assert.Equal(2, Sent("controlledPlayer").Count());
            NoErrors();
        }

        // Job 23 in a challenge: UIHealthUpdater, the challenge HUD's label, shows the player's health.
        [Fact]
        public void ChallengeHealthLabelFollowsThePlayersLife()
        {
            TurnScene.Props();
            Level level = Level.Build(reto: 0);
            level.Scene.enabled = false;                                 // the challenge's own course is the challenges' part
            Text label = Add<Text>("Vida");
            label.gameObject.AddComponent<UIHealthUpdater>();
            Host.Run(6f);                                                // it takes the player 5.3 s in
            PlayerController foca = Assert.Single(Level.Players);
            Assert.Equal(0f, foca.lifeText.color.a);                     // the player's own label and pen are hidden
            Assert.Equal(0f, foca.UI.transform.FindChild("LifePen").GetComponent<SpriteRenderer>().color.a);
            Assert.Equal("100", label.text);
            foca.doDamage(30);
            Host.Run(1f);
            Assert.Equal("70", label.text);
            foca.doDamage(80);
            Host.Run(2f);
            Assert.Equal("X_X", label.text);
            Assert.NotNull(GameObject.Find("Profe(Clone)"));
            NoErrors();
        }

        // Job 24: the camera goes to the player whose turn it is, follows it, shakes on a blast and keeps inside
        // the Limit objects; SoundManager plays the jump, draw, explosion, nausea and fall.
        [Fact]
        public void CameraFollowsTheTurnShakesAndKeepsInsideWhileTheEffectsSound()
        {
            var scene = new TurnScene();
            PlayerController me = scene.Player;
            ButtonInventory hud = TurnScene.Hud;
            TurnScene.PeerAt(0, new Vector3(19, -3.5f));                  // the peer's player, near the right edge
            Transform cam = scene.Level.Camera.transform;
            CameraController camera = scene.Level.Camera.GetComponent<CameraController>();
            int Played(string clip) => scene.Sounds.Count(n => n == clip);
            Host.Run(1f);                                                // eased over to where the player was as the turn began
            Assert.True(Vector2.Distance(new Vector2(me.transform.position.x, scene.Level.Ground + 2), cam.position) < 0.05f, cam.position.ToString());
            Assert.Equal(camera.maxZoom + 1, Camera.main.orthographicSize, 1);

            float x = cam.position.x;
            hud.ToLeft(); Host.Run(3f); hud.stopLeft();                  // walking: it follows, a little behind
            Assert.InRange(cam.position.x, me.transform.position.x, x - 0.4f);
            hud.ToJump(); Host.Frame(Time.fixedDeltaTime); hud.stopJump();
            Assert.Equal(1, Played("salto"));
            Host.Run(2f);
            me.setWeapon("U-Xplode");
            Assert.Equal(1, Played("sacar2"));                           // drawing a weapon
            x = me.transform.position.x;
            hud.touchFireScreen(); Host.Run(1f); hud.upTouchFireScreen();
            Vector3 still = cam.position;
            Assert.True(Host.RunUntil(() => { if (!camera.Shaking) still = cam.position; return camera.Shaking; }, 3));   // the blast
            Assert.True((float)Sent("destroyLevel").Single().args[0] < x - 1.2f);   // ahead: after the jump the fire area still loads
            Assert.Equal(1, Played("exp"));
            var shaken = Enumerable.Range(0, 10).Select(_ => { Host.Frame(); return cam.position; }).ToList();
            Assert.True(shaken.All(p => Vector3.Distance(p, still) <= 0.35f) && shaken.Distinct().Count() > 5);
            Host.Frames(20);
            Assert.False(camera.Shaking);
            Assert.Equal(still, cam.position);                           // put back

            Assert.True(Host.RunUntil(() => scene.Active.tag == "RemotePlayer", 4));   // the shot passes the turn
            Host.Run(2f);
            float halfWidth = Camera.main.orthographicSize * Screen.width / Screen.height;
            Assert.Equal(Level.Width / 2 - halfWidth, cam.position.x, 2);   // LimitRight less half the view
            Assert.Equal(-3.5f, cam.position.y, 1);

            Host.DeliverRPC(scene.View, "setStinkyRPC", 1);              // the peer's EggTimer gas on player 1
            Assert.Equal(1, Played("nauseaFOCA"));
            Vector2 under = Level.Players[3].transform.position;        // the peer's Hades strip under player 3: it falls
            Host.DeliverRPC(scene.View, "destroyLevelLaserVertical", (under.x + Level.Width / 2) / Level.Width, 0.5f);
            Host.Run(2f);
            Assert.Equal(1, Played("fallFoca"));
            hud.ToDisplaceScreen(); Host.Frame(); hud.stopDisplaceScreen();   // the drag area pressed with no finger down (a mouse)
            NoErrors();
        }
    }
}
