using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The challenges: the menu (job 25) and playing each challenge (job 26), on the scenes RetosScene builds.
    public class RetosTests : GameTest
    {
        // Job 25: the menu reads each challenge's level, shows its stars on hover, opens a challenge (through
        // "LoadingRetos" or straight by the button's name) and resets one.
        [Fact]
        public void MenuShowsStarsOpensChallengesAndResetsOne()
        {
            PlayerPrefs.SetInt("nivelReto0", 2);
            PlayerPrefs.SetInt("nivelReto1", 1);
            RetosMenu menu = null;
            RetosController opened = null;
            Host.OnSceneLoad = RetosScene.Loads(n => opened = RetosScene.Make("Retos", null, Vector3.zero, typeof(RetosController)).GetComponent<RetosController>(), m => menu = m);
            Host.LoadScene("Retos");
            Host.Frame();
            Assert.Equal(new[] { 2, 1, 0, 0 }, menu.Retos.niveles);

            ButtonRetosController reto1 = menu.Buttons[0];
            Text title = reto1.transform.FindChild("Title").GetComponent<Text>();
            reto1.hover();
            Assert.Equal(1f, title.color.a);
            Assert.Equal(new[] { 0f, 0f, 1f }, menu.Covers(0));   // two stars reached, the third still covered
            Host.Run(0.3f);
            Assert.InRange(menu.Covers(0)[2], 0.1f, 0.9f);        // and shining
            reto1.noHover();
            Host.Run(2.5f);
            Assert.Equal(0f, title.color.a);
            Assert.Equal(new[] { 0f, 0f, 1f }, menu.Covers(0));

            menu.Buttons[1].IngresaReto2();
            Assert.True(menu.Loading.activeSelf);
            Host.Frames(3);
            Assert.Equal(new[] { "Retos", "LoadingRetos", "Reto2" }, Host.ScenesLoaded);
            Assert.Equal(1, opened.numReto);

            Host.LoadScene("Retos");
            menu.Buttons[2].IngresaReto();   // "Reto3Button" opens "Reto3" itself
            Host.Frame();
            Assert.Equal("Reto3", Host.LoadedScene);
            Assert.Equal(2, opened.numReto);

            Host.LoadScene("Retos");
            Host.Frame();
            menu.Retos.ResetNivel(0);
            Assert.True(PlayerConfig.retosEnable);
            Host.Frames(2);
            Assert.Equal("Retos", Host.LoadedScene);
            Assert.Equal(new[] { 0, 1, 0, 0 }, menu.Retos.niveles);
            menu.Buttons[0].hover();
            Assert.Equal(new[] { 1f, 1f, 1f }, menu.Covers(0));
            NoErrors();
        }

        // Job 26: the teddies challenge is won (progress saved, back to the menu), then lost on time at its next
        // level, and the plants challenge is lost when its time runs out; hits after the loss win nothing;
        // retrying reloads it.
        [Fact]
        public void TeddiesAreWonThenLostAndPlantsLostOnTime()
        {
            RetosScene s = null;
            Host.OnSceneLoad = RetosScene.Loads(n => s = RetosScene.Build(n));
            Host.LoadScene("Reto1");
            Host.Frame();
            Assert.True(s.Panel.gameObject.activeSelf);
            Assert.Same(s.Scene.Intruccs[0], s.Panel.FindChild("ImagenInicio").GetComponent<Image>().sprite);
            Assert.Equal("Nivel 1\n5", Message(s));
            Assert.Equal(PlayerAvatar.Foca, s.Player.playerType);
            Assert.False(s.Player.enabled);                      // held during the intro
            Host.Run(1.1f);
            Assert.Equal(("2:30", "Teddies: 0/3"), (s.Clock.text, s.Value.text));
            TeddyController[] teddies = Object.FindObjectsOfType<TeddyController>();
            Transform column = Assert.Single(Object.FindObjectsOfType<ColumnController>()).transform;
            Assert.Equal(3, teddies.Length);
            Assert.True(Host.RunUntil(() => s.Hud.startTime, 6));
            Host.Frame();
            Assert.True(s.Player.enabled && !s.Panel.gameObject.activeSelf);
            Assert.True(column.position.y > s.Level.Ground + 0.5f);

            GameObject shot = Shoot(1);
            foreach (TeddyController teddy in teddies) Host.Collide(teddy.gameObject, shot);   // the shot goes through the three balloons
            Assert.Equal("Teddies: 3/3", s.Value.text);
            Assert.Equal("Teddy_Cayendo", teddies[0].GetComponent<SkeletonAnimation>().AnimationName);
            Host.Frames(2);
            Assert.True(s.Scene.win && !s.Scene.lose && s.Panel.FindChild("Winner").gameObject.activeSelf);
            Assert.Equal("win", s.Hud.GetComponent<AudioSource>().clip.name);
            Assert.Equal(1, PlayerPrefs.GetInt("nivelReto0"));
            Host.Run(2.9f);
            Assert.DoesNotContain(teddies, t => t);             // they fell off the bottom
            Assert.True(Host.RunUntil(() => Host.LoadedScene == "Retos", 0.2f));

            Host.LoadScene("Reto1");                             // level 2: its time runs out with a shot still flying
            Assert.True(Host.RunUntil(() => s.Clock.text == "0:01", 160));
            shot = Shoot(0.5f);
            Assert.True(Host.RunUntil(() => s.Hud.endtime, 2));
            Host.Run(4);
            Assert.False(s.Player.enabled);
            foreach (TeddyController teddy in Object.FindObjectsOfType<TeddyController>()) Host.Collide(teddy.gameObject, shot);
            Host.Frames(2);
            Assert.Equal("Teddies: 4/4", s.Value.text);
            Assert.True(s.Panel.FindChild("Losser").gameObject.activeSelf && !s.Panel.FindChild("Winner").gameObject.activeSelf);
            Assert.Equal(1, PlayerPrefs.GetInt("nivelReto0"));   // still lost

            Host.LoadScene("Reto2");
            Host.Frame();
            PlayerController perro = s.Player;
            Assert.Equal(PlayerAvatar.Perro, perro.playerType);
            Assert.True(perro.enabled && perro.hasFired);        // free to move, not to shoot
            Assert.Equal(2f, Camera.main.orthographicSize);
            Assert.True(Host.RunUntil(() => GameObject.Find("Planta(Clone)"), 9));
            GameObject up = GameObject.Find("Planta(Clone)");
            Assert.Equal(s.Boss.ShootPosition.position.x, up.transform.position.x);
            Assert.True(Host.RunUntil(() => up.transform.position.y > s.Top.transform.position.y - 0.5f, 10));
            Host.Trigger(s.Top, up.GetComponent<Collider>());
            Assert.True(Host.RunUntil(() => GameObject.Find("PlantaCaida(Clone)"), 5));
            GameObject down = GameObject.Find("PlantaCaida(Clone)");
            Assert.Contains(down.transform.position.x, Enumerable.Range(5, 10).Select(i => GameObject.Find("SapwnPoint" + i).transform.position.x));
            Assert.False(up);
            Assert.True(Host.RunUntil(() => down.transform.position.y <= s.Ground.transform.position.y + 0.5f, 6));
            Host.Collide(down, s.Ground);
            Host.Frame();
            Assert.False(down);
            Assert.NotNull(GameObject.Find("Boom(Clone)"));
            Assert.True(Host.RunUntil(() => Camera.main.orthographicSize > 10, 5));
            Assert.Equal(new[] { "voz0", "voz1" }, s.Sounds.GetComponent<AudioSource>().played.Select(c => c.name));

            Assert.True(Host.RunUntil(() => !perro.hasFired, 80));   // at 0:15 the weapon comes
            Assert.Equal(("U-Xplode", "0:15"), (perro.equippedWeapon, s.Clock.text));
            int plants = Object.FindObjectsOfType<PlanMovement>().Length;
            shot = Shoot(0.5f);
            Host.Collide(shot, s.Ground);
            Host.Frame();
            Assert.False(shot);
            Assert.True(perro.hasFired);
            Host.Run(2.1f);
            Assert.False(perro.hasFired);                        // the ground gives the shot back
            Assert.Equal(plants, Object.FindObjectsOfType<PlanMovement>().Length);
            Assert.Equal(new[] { "voz0", "voz1", "voz2", "voz3" }, s.Sounds.GetComponent<AudioSource>().played.Select(c => c.name));

            Assert.True(Host.RunUntil(() => s.Hud.endtime, 16));
            Assert.True(s.Scene.lose && s.Panel.FindChild("Losser").gameObject.activeSelf && !s.Panel.FindChild("Winner").gameObject.activeSelf);
            Assert.Equal(("0:00", "lose"), (s.Clock.text, s.Hud.GetComponent<AudioSource>().clip.name));
            shot = Shoot(0.5f);                                  // a late hit on Charles Winston
            Host.Trigger(s.Boss.gameObject, shot.GetComponent<Collider2D>());
            Host.Run(3);
            Assert.False(s.Panel.FindChild("Winner").gameObject.activeSelf);
            Assert.Equal(0, PlayerPrefs.GetInt("nivelReto1"));
            Object.FindObjectOfType<Reto2Manager>().ResetLEvel();   // played again in place: the close-up widens once more
            Assert.Equal(2f, Camera.main.orthographicSize);
            Assert.True(Host.RunUntil(() => Camera.main.orthographicSize > 10, 16));
            Host.OnSceneLoad = null;
            s.Hud.reintentar();
            Host.Frame();
            Assert.Equal("Reto2", Host.LoadedScene);
            NoErrors();
        }

        // Job 26, the other two challenges' own pieces: at the plants' last level the plants fall around the dog
        // and the last seconds' weapon hits Charles Winston (won, nothing more to save); on the raft the takos
        // are saved, a shark breaks it, the tide lifts it off to count them and it comes back for a second trip
        // and after drifting off; quitting goes back to the menu.
        [Fact]
        public void BossIsHitAndTakosAreRescuedOnTheRaft()
        {
            PlayerPrefs.SetInt("nivelReto1", 2);
            RetosScene s = null;
            Host.OnSceneLoad = RetosScene.Loads(n => s = RetosScene.Build(n));
            Host.LoadScene("Reto2");
            Host.Frame();
            Assert.Equal("Nivel 3\n5", Message(s));
            PlayerController perro = s.Player;
            Assert.True(Host.RunUntil(() => GameObject.Find("PlantaCaida(Clone)"), 13));
            Assert.InRange(GameObject.Find("PlantaCaida(Clone)").transform.position.x, perro.transform.position.x - 3, perro.transform.position.x + 3);
            Assert.True(Host.RunUntil(() => !perro.hasFired, 60));
            GameObject shot = Shoot(0.5f);
            Host.Trigger(s.Boss.gameObject, shot.GetComponent<Collider2D>());
            Host.Frame();
            Assert.False(shot);
            Assert.True(s.Scene.win && !s.Scene.lose);
            Host.Run(1.1f);
            string clock = s.Clock.text;
            Host.Run(1.4f);
            Assert.Equal(clock, s.Clock.text);                  // the time stopped
            Assert.True(s.Panel.FindChild("Winner").gameObject.activeSelf && !s.Boss.gameObject.activeSelf && s.BossDestroyed.activeSelf);
            Assert.Equal(2, PlayerPrefs.GetInt("nivelReto1"));
            Assert.True(Host.RunUntil(() => Host.LoadedScene == "Retos", 1));

            Host.LoadScene("Reto3");
            Host.Frame();
            Host.Run(1.7f);
            PlayerController tako = s.Player;
            Assert.Equal(("UltraMasterDuster", 0.105f), (tako.equippedWeapon, tako.transform.localScale.x));
            Assert.Equal("Takos: 0/10", s.Value.text);
            Assert.False(s.Value.transform.parent.FindChild("Health").gameObject.activeSelf);
            PlayerController[] takos = Object.FindObjectsOfType<PlayerController>().Where(p => p.name == "Takito(Clone)").ToArray();
            Assert.Equal(3, takos.Length);
            Assert.Equal("Asustado", takos[0].GetComponent<SkeletonAnimation>().AnimationName);
            Transform geiser = s.Geiser.transform, spawn = GameObject.Find("SpawnGeiser0").transform;
            Assert.True(Host.RunUntil(() => geiser.position.y > spawn.position.y + 0.9f, 12));
            Assert.Equal(spawn.position.x, geiser.position.x);
            Assert.InRange(geiser.FindChild("GeiserBody").localScale.x, 0.49f, 1.01f);   // its body swells and shrinks back to its start

            Transform raft = s.Raft.transform, target = raft.FindChild("Target");
            Assert.True(Host.RunUntil(() => !raft.GetComponent<Rigidbody2D>().isKinematic, 5));   // it came in at its start
            Assert.Equal(-7f, raft.position.x);
            void Board()
            {
                for (int i = 0; i < takos.Length; i++)
                {
                    Host.Collide(s.Raft.gameObject, takos[i].gameObject);
                    Assert.Same(target, takos[i].transform.parent);
                    Assert.Equal(raft.FindChild("point" + i).position, takos[i].transform.position);
                    Assert.False(takos[i].enabled || takos[i].GetComponent<Collider2D>().enabled);
                }
            }
            Board();
            Assert.True(Host.RunUntil(() => GameObject.Find("Shark(Clone)"), 35));
            Transform shark = GameObject.Find("Shark(Clone)").transform;
            Assert.True(Host.RunUntil(() => Vector3.Distance(shark.position, target.position) < 1, 3));
            Host.Collide(shark.gameObject, s.Raft.gameObject);
            Assert.All(takos, t => Assert.True(t.transform.parent == null && t.enabled && t.GetComponent<Collider2D>().enabled));
            Host.Run(0.6f);
            Assert.Equal((-30f, 0f), (raft.position.x, raft.GetComponent<SpriteRenderer>().color.a));
            Assert.True(Host.RunUntil(() => raft.GetComponent<Collider2D>().enabled && raft.position.x == -7f, 5));

            Transform water = s.Atlantis.frontier.transform;
            void Trip(int saved)
            {
                Board();
                s.Scene.OnkeyShift();
                Assert.True(Host.RunUntil(() => (raft.position = new Vector3(raft.position.x, water.position.y + 0.3f)).y >= 8.56f, 10));   // afloat on the rising water (once the ebb has run out)
                s.Scene.OnkeyUpShift();
                Assert.InRange(s.Atlantis.playableGround.GetComponent<Renderer>().material.GetFloat("_YCutOff"), 0.9f, 0.92f);
                Assert.True(Host.RunUntil(() => s.Raft.takitosSalvados == saved, 1));
                Assert.Equal("Takos: " + saved + "/10", s.Value.text);
                Host.Frame();
                Assert.DoesNotContain(takos, t => t);
                Host.Run(2);
                Assert.True(water.position.y < 8 && !s.Scene.lose);   // the tide goes back down
            }
            Trip(3);
            Assert.True(Host.RunUntil(() => !raft.GetComponent<Rigidbody2D>().isKinematic, 8));
            Host.Run(1);
            Assert.Equal(-7f, raft.position.x);                  // back at its start for the next trip
            takos = Object.FindObjectsOfType<PlayerController>().Where(p => p.name == "Takito(Clone)").ToArray();
            Trip(6);                                             // the three that fell meanwhile, counted with the first three
            Assert.True(Host.RunUntil(() => !raft.GetComponent<Rigidbody2D>().isKinematic, 8));
            raft.position = new Vector3(25, raft.position.y);   // drifted off to the right: it comes back again
            Assert.True(Host.RunUntil(() => raft.position.x == -7f, 6));

            s.Hud.meDoy();
            Assert.Equal(("Menu", true), (PlayerConfig.getIns().action, PlayerConfig.retosEnable));
            Host.Run(1.1f);
            Assert.Equal(new[] { "Loading", "Retos" }, Host.ScenesLoaded.TakeLast(2));
            NoErrors();
        }

        static string Message(RetosScene s) => s.Panel.FindChild("Message").GetComponent<Text>().text;

        /// <summary>The player shoots through the HUD's fire area, holding it for some seconds; the shot it fires.</summary>
        static GameObject Shoot(float hold)
        {
            var pad = GameObject.Find("HUD(Clone)").GetComponent<ButtonInventory>();
            pad.touchFireScreen();
            Host.Run(hold);
            pad.upTouchFireScreen();
            Host.Frames(2);
            return GameObject.Find("U-Xplode(Clone)");
        }
    }
}
