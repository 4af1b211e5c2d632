// Jobs 3 to 10: the menu scene's shops, codes, customisation, ranking, settings, panels and intro, each
// driven from its buttons' handlers on the objects MenuScene builds, against the game server stand-in.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts a fresh server store and a
    /// fresh MenuScene. Tests build the shop and customisation parts they need before calling
    /// SignIn.
    /// </summary>
    public class MenuTests : GameTest
    {
        readonly GameServer.Store server;
        readonly MenuScene menu;

        public MenuTests()
        {
            // StartServer comes from GameTest; assertions on gold, diamonds and players read the
            // store it returns.
            server = StartServer();
            menu = new MenuScene();
        }

        /// <summary>
        /// Looked up by name on every use, so it shows the store's state after purchases and codes.
        /// </summary>
        GameServer.Player Foca => server.ByName("foca");

        // Job 3: open the shop and its weapons, slide the gallery, pick a weapon and buy it; the refusals.
        [Fact]
        public void WeaponShopSellsTheChosenWeapon()
        {
            MenuScene.WeaponShopUI shop = menu.WeaponShop();
            menu.SignIn("foca", "1234");
            // Calls both handlers the shop button would fire, Load's and then LoadTienda's; after
            // 1.1 the Tienda and TiendaProps parameters are expected set and the shop buttons
            // shown.
            shop.load.LoadTienda();
            shop.tienda.LoadTienda2();
            Host.Run(1.1f);
            Assert.True(shop.tienda.tiendaAnimator.parameters["Tienda"] is true && shop.tienda.tiendaAnimator.parameters["TiendaProps"] is true);
            Assert.True(shop.tienda.buttonsTienda.gameObject.activeSelf);
            shop.armas.InArmas();
            Host.Run(2.1f);
            Assert.True(shop.armas.ArmasTransform.gameObject.activeSelf);
            // The buy component starts on weapon 0, and the gold shown is the player's 500.
            Assert.Equal(0, shop.buy.indexArmaView);
            Assert.Equal("500", shop.buy.oro.text);

            // Local helpers: Shown means the button is active, and Page lists five consecutive
            // indexes. Owned compares the button's sprite with its arma sprite. Refused picks a
            // weapon, tries to open the buy panel, and expects the message in msj2 with the panel
            // left closed.
            bool Shown(int i) => shop.gallery[i].gameObject.activeSelf;
            int[] Page(int first) => Enumerable.Range(first, 5).ToArray();
            bool Owned(int i) => shop.gallery[i].GetComponent<Image>().sprite == shop.gallery[i].arma;
            void Refused(int weapon, string message)
            {
                shop.gallery[weapon].changeArma();
                shop.buy.ActiveComprarPanel();
                Assert.Equal(message, shop.buy.msj2.text);
                Assert.False(shop.buy.Panel.gameObject.activeSelf);
            }
            // At the start only the first page, buttons 0 to 4, is active.
            Assert.Equal(Page(0), Enumerable.Range(0, 25).Where(Shown));
            Assert.True(Owned(0) && Owned(1) && !Owned(2));   // XTR-5 free, U-Xplode bought
            Refused(1, "Comprar un arma que ya tienes no es posible. ¿Para qué la quieres 2 veces?");
            Refused(0, "Para que veas que somos buena gente, esta arma te la damos gratis");

            shop.gallery[3].changeArma();   // U-Surprise, 150
            Assert.Equal(3, shop.buy.indexArmaView);
            Assert.Same(shop.gallery[3].arma, shop.socket.sprite);
            shop.buy.ActiveComprarPanel();
            Assert.True(shop.buy.Panel.gameObject.activeSelf);
            // The buy panel's picture is the ArmasCompras sprite with the same index as the weapon
            // on view.
            Assert.Same(menu.data.ArmasCompras[3], shop.buy.ImageView.sprite);
            // Compra shows "Comprando..." at once. When the message turns to "¡Compra realizada!",
            // the store's gold has dropped from 500 to 350, the weapon's 150.
            shop.buy.Compra();
            Assert.Equal("Comprando...", shop.buy.msj.text);
            Assert.True(Host.RunUntil(() => shop.buy.msj.text == "¡Compra realizada!", 2));
            Assert.Equal(350, Foca.Gold);
            // After 10 more the message reads "Listo!", both the shown and the stored gold read
            // 350, the weapon counts as owned and the panel is closed.
            Host.Run(10);
            Assert.Equal("Listo!", shop.buy.msj.text);
            Assert.Equal("350", shop.buy.oro.text);
            Assert.Equal("350", menu.info.oro);
            Assert.True(Owned(3));
            Assert.False(shop.buy.Panel.gameObject.activeSelf);

            shop.arrows.toRight();
            Host.Run(0.5f);
            Assert.InRange(shop.slider.transform.localPosition.x, -12f, -1f);   // on its way to the next page, 12.5 on
            Host.Run(1.5f);
            // After 2 in total the slider has settled and buttons 5 to 9 are shown.
            Assert.Equal(Page(5), Enumerable.Range(0, 25).Where(Shown));
            Assert.True(Owned(8));   // Machete, free
            Refused(8, "Para que veas que somos buena gente, esta arma te la damos gratis");
            // One more step reaches page 10 to 14, where weapon 12 is refused as not yet
            // available.
            shop.arrows.toRight();
            Host.Run(2);
            Refused(12, "Arma Disponible Proximamente");
            // Two presses without waiting between them still move two pages, from 10 through 15 to
            // 20, so each press counts.
            shop.arrows.toRight();
            shop.arrows.toRight();
            Host.Run(2);
            Assert.Equal(Page(20), Enumerable.Range(0, 25).Where(Shown));
            Refused(24, "No puedes comprar este item. Búscalo durante las partidas, es gratis...");
            // toLeft goes back one page, from 20 to 15.
            shop.arrows.toLeft();
            Host.Run(2);
            Assert.Equal(Page(15), Enumerable.Range(0, 25).Where(Shown));
            Assert.Equal(350, Foca.Gold);
            // armasProobBool is offset by one, so weapon i is at index i + 1. The owned weapons
            // are 0, 1, 3 and 8, with 3 the one just bought.
            Assert.Equal(new[] { 0, 1, 3, 8 }, Enumerable.Range(0, 25).Where(i => menu.data.armasProobBool[i + 1]));
            // NoErrors comes from GameTest.
            NoErrors();
        }

        // Job 4: the owned accessories' buttons; open the accessory shop, pick an accessory and buy it; the refusals.
        [Fact]
        public void AccessoryShopSellsTheChosenAccessory()
        {
            MenuScene.CustomisationUI looks = menu.Customisation();
            MenuScene.AccessoryShopUI shop = menu.AccessoryShop(looks);
            menu.SignIn("foca", "1234");
            // One frame after sign-in the multiplayer row shows ownership: only Cap's button is
            // enabled and white, and the rest are grey (50, 50, 50).
            Host.Frame();
            Assert.Equal(new[] { "Cap" }, looks.buttons.Where(b => b.GetComponent<Button>().enabled).Select(b => b.name));
            Assert.All(looks.buttons, b => Assert.Equal(b.name == "Cap" ? new Color32(255, 255, 255, 255) : new Color32(50, 50, 50, 255), (Color32)b.GetComponent<Button>().image.color));

            shop.load.InAccesorios();
            Host.Run(2.1f);
            Assert.True(shop.load.AccTransform.gameObject.activeSelf && shop.load.AccesoriosAnim.enabled);
            // Opening the shop shows Foca, the character on view by default.
            Transform foca = looks.Character("Foca");
            Assert.True(foca.gameObject.activeSelf);
            Assert.Equal("500", shop.buy.oro.text);
            // With no accessory chosen, the buy panel refuses with this message.
            shop.buy.ActiveComprarPanel();
            Assert.Equal("Selecciona al menos un accesorio", shop.buy.msj2.text);
            shop.buttons[4].setActiveAccesorio(4);   // Cap, owned
            shop.buy.ActiveComprarPanel();
            Assert.Equal("Comer cabeza de pescado es bueno para la memoria... Ya cuentas con este accesorio en tu inventario.", shop.buy.msj2.text);
            Assert.False(shop.buy.Panel.gameObject.activeSelf);

            shop.buttons[0].setActiveAccesorio(0);   // Towdy, 100
            // Choosing Towdy shows it on Foca and hides Cap.
            Assert.True(looks.Accessory("Foca", "Towdy").gameObject.activeSelf && !looks.Accessory("Foca", "Cap").gameObject.activeSelf);
            shop.buy.ActiveComprarPanel();
            Assert.True(shop.buy.Panel.gameObject.activeSelf);
            Assert.Same(menu.data.AccesoriosCompras[0], shop.buy.ImageView.sprite);
            // Opening the buy panel hides the character, and the purchase shows it again once
            // done.
            Assert.False(foca.gameObject.activeSelf);
            shop.buy.Compra();
            Assert.Equal("Comprando...", shop.buy.msj.text);
            Assert.True(Host.RunUntil(() => shop.buy.msj.text == "¡Compra realizada!", 2));
            // Gold goes from 500 to 400. The store's list gains 1 for Towdy, which is index 0
            // here, while boolAcc is indexed from 0.
            Assert.Equal(400, Foca.Gold);
            Assert.Contains(1, Foca.Accessories);
            Host.Run(8);
            Assert.Equal("Listo!", shop.buy.msj.text);
            Assert.Equal("400", shop.buy.oro.text);
            Assert.True(menu.data.boolAcc[0]);
            Assert.False(shop.buy.Panel.gameObject.activeSelf);
            Assert.True(foca.gameObject.activeSelf);
            NoErrors();
        }

        // Job 5: codes in the weapon shop's buy panel and the accessory shop's code panel: new, used, empty.
        [Fact]
        public void CodesGiveADiamondOnce()
        {
            MenuScene.WeaponShopUI weapons = menu.WeaponShop();
            MenuScene.CustomisationUI looks = menu.Customisation();
            MenuScene.AccessoryShopUI accessories = menu.AccessoryShop(looks);
            menu.SignIn("foca", "1234");
            // Only LoadTienda2 is called here, not Load's LoadTienda, and the weapons panel still
            // opens.
            weapons.tienda.LoadTienda2();
            Host.Run(1);
            weapons.armas.InArmas();
            Host.Run(2.1f);
            Assert.Equal("2", weapons.buy.diamantes.text);
            weapons.gallery[3].changeArma();
            weapons.buy.ActiveComprarPanel();
            // A frame passes between typing the code and calling the handler, as it would between
            // typing and a click.
            weapons.buy.codigo.text = "DIAMANTE1";
            Host.Frame();
            weapons.buy.InsertarCodigo();
            // "Verificando..." shows at once in msj2, and the result then arrives in msj as
            // diamonds go from 2 to 3.
            Assert.Equal("Verificando...", weapons.buy.msj2.text);
            Assert.True(Host.RunUntil(() => weapons.buy.msj.text == "¡Felicidades!, ya tienes un diamante más.", 2));
            Assert.Equal(3, Foca.Diamonds);
            Assert.True(Host.RunUntil(() => weapons.buy.msj.text == "Listo!", 10));
            Assert.Equal("3", weapons.buy.diamantes.text);
            Assert.False(menu.data.armasProobBool[4]);   // the weapon on view is not given away

            accessories.load.InAccesorios();
            Host.Run(2);
            ComprarAccesorio shop = accessories.buy;
            // Opens the accessory shop's code panel; its messages go to msj3, not msj2.
            shop.ActiveIngresaPanelCodigo();
            Assert.True(shop.PanelCodigo.gameObject.activeSelf);
            // Types a code into codigo2, lets a frame pass, then runs the shop's InsertarCodigo.
            void Enter(string code)
            {
                shop.codigo2.text = code;
                Host.Frame();
                shop.InsertarCodigo();
            }
            // A code already used is refused with the "¡Ups!" message.
            Enter("USADO");
            Assert.True(Host.RunUntil(() => shop.msj3.text == "¡Ups!,este codigo ya fue utilizado o intenta ingresarlo nuevamente...", 2));
            // An empty code is refused at once, and the message is still there after 1.
            Enter("");
            Assert.Equal("No has Ingresado el codigo", shop.msj3.text);
            Host.Run(1);
            Assert.Equal("No has Ingresado el codigo", shop.msj3.text);
            Enter("DIAMANTE2?");   // sent as typed: a '?' does not cut the code short
            Assert.True(Host.RunUntil(() => shop.msj3.text.StartsWith("¡Ups!"), 2));
            // The diamonds stay at 3 after both refused codes.
            Assert.Equal(3, Foca.Diamonds);
            // The right code raises the diamonds from 3 to 4, and after 8 the shown count and the
            // "Listo!" message follow.
            Enter("DIAMANTE2");
            Assert.True(Host.RunUntil(() => shop.msj3.text == "¡Felicidades!, ya tienes un diamante más.", 2));
            Host.Run(8);
            Assert.Equal("4", shop.diamantes.text);
            Assert.Equal("Listo!", shop.msj3.text);
            Assert.Equal(4, Foca.Diamonds);
            NoErrors();
        }

        // Job 6: choose a character, an accessory and its colour, reset; the match set-up takes the choice.
        [Fact]
        public void CustomisationGoesIntoTheMatchSetUp()
        {
            MenuScene.CustomisationUI looks = menu.Customisation();
            menu.SignIn("foca", "1234");
            // After sign-in and 2.1, the socket holds Foca.
            Host.Run(2.1f);
            Assert.Same(looks.Character("Foca"), looks.socket.character);
            ChosenInfo chosen = looks.chosen;
            // Character indexes 0, 1 and 2 become ids 1, 2 and 3 in ChosenInfo: Taco gives 2,
            // Perro 3 and Foca 1. With nothing worn, the accessory name is empty.
            foreach (var (index, name, id) in new[] { (1, "Taco", 2), (2, "Perro", 3), (0, "Foca", 1) })
            {
                looks.characters.loadCharacter(index);
                Assert.Equal(new[] { name }, looks.characters.characters.Where(c => c.gameObject.activeSelf).Select(c => c.name));
                chosen.IniciarJuego();
                Assert.Equal((id, ""), (chosen.id_personaje, chosen.accesorieName));
            }
            Host.Frame();

            // Wears an accessory: chooses it, shows its edit button, opens its colour picker,
            // checks that the slider's Handle is active, then sets the hue through the slider,
            // whose listener calls setValue.
            void Wear(int accessory, float hue)
            {
                looks.buttons[accessory].setActiveAccesorio(accessory);
                looks.buttons[accessory].activeEditColorButton();
                Host.Frame();
                looks.ColorButton(MenuScene.Accessories[accessory]).activeSelectColor();
                Host.Frame();
                Assert.True(looks.slider.transform.GetChild(2).GetChild(0).gameObject.activeInHierarchy);
                looks.slider.value = hue;
                Host.Frame();
            }
            Wear(4, 200);   // Cap: its own saturation and value
            Accesorio cap = looks.Accessory("Foca", "Cap");
            Assert.True(cap.gameObject.activeSelf);
            Assert.Same(looks.buttons[4].titlesImages[4], looks.title.GetComponent<Image>().sprite);
            // For Cap the picker values are hue 200, 3 and 1.5, while Towdy below gets 1 and 1.
            Assert.Equal(new Vector3(200, 3, 1.5f), cap.ColorPickerValues);
            chosen.IniciarJuego();
            // The set-up also carries player id 1 along with character 1, Cap and its colour.
            Assert.Equal((1, 1, "Cap", new Vector3(200, 3, 1.5f)), (chosen.id_player, chosen.id_personaje, chosen.accesorieName, chosen.colorPickerInfo));

            // Reset hides Cap and the edit buttons, and the set-up's accessory name goes back to
            // empty.
            looks.reset.resetAccesorios();
            Assert.False(cap.gameObject.activeSelf || looks.editButtons.gameObject.activeSelf);
            chosen.IniciarJuego();
            Assert.Equal("", chosen.accesorieName);

            // Switches to Perro, index 2 and id 3, and puts Towdy on it with hue 120.
            looks.characters.loadCharacter(2);
            Host.Frame();
            Wear(0, 120);   // Towdy on Perro
            chosen.IniciarJuego();
            Assert.Equal((3, "Towdy", new Vector3(120, 1, 1)), (chosen.id_personaje, chosen.accesorieName, chosen.colorPickerInfo));
            Assert.True(chosen.armaBool[2] && !chosen.armaBool[3]);   // the owned weapons go along
            Assert.Same(menu.data.Settings, chosen.settings);          // and the settings boxes' options
            NoErrors();
        }

        // Job 7: the ranking panel shows the players the server ranks (ten at most), in its order.
        [Fact]
        public void RankingShowsTheTopTen()
        {
            // The ranking objects are built in the test itself, since MenuScene makes none.
            var ranking = MenuScene.UI<LoadRanking>("RankingButton", menu.canvas);
            ranking.RankingTransform = MenuScene.UI<Transform>("Ranking", menu.canvas, false);
            // Makes ten Texts with the given name prefix under the ranking panel.
            Text[] Texts(string name) => Enumerable.Range(0, 10).Select(i => MenuScene.UI<Text>(name + i, ranking.RankingTransform)).ToArray();
            (ranking.UsernameTexts, ranking.ConquistasTexts, ranking.DerrotasTexts) = (Texts("Usuario"), Texts("Conquistas"), Texts("Derrotas"));
            ranking.PersonImage = Enumerable.Range(0, 10).Select(i => MenuScene.UI<Image>("Personaje" + i, ranking.RankingTransform)).ToArray();
            ranking.PersoPrefImages = MenuScene.Sprites("personaje", 3);
            server.Players.RemoveAll(p => p.Conquests < 8);   // nine players: a reply of fewer than ten rows
            // Lets the host run until data.UserRanking is set, with a limit of 2.
            Assert.True(Host.RunUntil(() => menu.data.UserRanking, 2));

            ranking.RankingsIn();
            Assert.True(ranking.RankingTransform.gameObject.activeSelf);
            // The nine names appear in the store's order, and the tenth text stays empty.
            // Conquests go down from 40 to 8, with the matching defeats.
            Assert.Equal(new[] { "tako", "perro", "ana", "luis", "marta", "pedro", "foca", "sofia", "diego", "" }, ranking.UsernameTexts.Select(t => t.text));
            Assert.Equal(new[] { 40, 35, 30, 25, 20, 15, 12, 10, 8 }.Select(n => "Conquistas: " + n), ranking.ConquistasTexts.Take(9).Select(t => t.text));
            Assert.Equal(new[] { 10, 12, 9, 15, 11, 20, 7, 5, 22 }.Select(n => "Derrotas: " + n), ranking.DerrotasTexts.Take(9).Select(t => t.text));
            ranking.Rankingsout();
            Assert.False(ranking.RankingTransform.gameObject.activeSelf);
            NoErrors();
        }

        // Job 8: the scene's StartOptions opens the settings; each box toggles its setting, sprite, PlayerPrefs key (and the screen mode).
        [Fact]
        public void SettingsBoxesToggleTheirSettings()
        {
            var settings = MenuScene.UI<LoadSettings>("OpcionesButton", menu.canvas);
            settings.SettingsTransform = MenuScene.UI<Transform>("Opciones", menu.canvas, false);
            var click = MenuScene.UI<AudioSource>("SonidoOpciones", settings.SettingsTransform);
            // Four boxes, all checked at the start, in the order sound, music, intro, full screen;
            // they share one click AudioSource.
            CheckBox[] boxes = new[] { "SonidoButton", "MusicaButton", "IntroButton", "FullScreen" }.Select(name =>
            {
                var box = MenuScene.UI<Button>(name, settings.SettingsTransform).gameObject.AddComponent<CheckBox>();
                box.gameObject.AddComponent<Image>();
                (box.CheckboxChecked, box.CheckboxEmpty) = (new Sprite { name = "marcada" }, new Sprite { name = "vacia" });
                (box.CheckboxCheckedHover, box.CheckboxEmptyHover) = (new Sprite(), new Sprite());
                (box.ischecked, box.opcionesSound, box.sonidoCambio) = (true, click, new AudioClip());
                return box;
            }).ToArray();
            // StartOptions with SceneNumber 1 is expected to open the settings within one frame.
            var scene = new GameObject("Opciones escena").AddComponent<StartOptions>();
            (scene.opciones, scene.SceneNumber) = (settings.gameObject, 1);
            Host.Frame();
            Assert.True(settings.SettingsTransform.gameObject.activeSelf);
            Assert.All(boxes, b => Assert.Same(b.CheckboxChecked, b.GetComponent<Button>().image.sprite));
            // At the start all four Settings are true and the screen is not full screen.
            Assert.Equal(new[] { true, true, true, true }, menu.data.Settings);
            Assert.False(Screen.fullScreen);

            // The PlayerPrefs keys, in box order.
            string[] keys = { "sonido", "musica", "intro", "fullscreen" };
            for (int i = 0; i < 4; i++)
            {
                // Each cheked call clears a box: the sprite goes to empty, the highlight to
                // empty-hover and the setting to false, and the box's key is set to 1.
                boxes[i].cheked();
                Button b = boxes[i].GetComponent<Button>();
                Assert.Same(boxes[i].CheckboxEmpty, b.image.sprite);
                Assert.Same(boxes[i].CheckboxEmptyHover, b.spriteState.highlightedSprite);
                Assert.False(menu.data.Settings[i]);
                Assert.Equal(1, PlayerPrefs.GetInt(keys[i]));
            }
            Assert.True(Screen.fullScreen);   // a cleared "FullScreen" box goes full screen, as the code has it
            // Toggling the fourth box again restores its checked sprite and its setting and leaves
            // full screen.
            boxes[3].cheked();
            Assert.Equal(new[] { false, false, false, true }, menu.data.Settings);
            Assert.Same(boxes[3].CheckboxChecked, boxes[3].GetComponent<Button>().image.sprite);
            Assert.False(Screen.fullScreen);
            // Five cheked calls leave nine clips played on the shared click source, a count this
            // test holds to.
            Assert.Equal(9, click.played.Count);
            settings.SettingsOut();
            Assert.False(settings.SettingsTransform.gameObject.activeSelf);
            NoErrors();
        }

        // Job 9: the multiplayer panel (with the player's figures), the accessories, code, retos and credits panels.
        [Fact]
        public void MenuPanelsOpenAndClose()
        {
            MenuScene.CustomisationUI looks = menu.Customisation();
            MenuScene.AccessoryShopUI accessories = menu.AccessoryShop(looks);
            Transform canvas = menu.canvas;
            LoadMultiplayer multi = menu.control;
            (multi.AnimacionEntradaSalida, multi.ch, multi.AccesorieButtons) = (true, looks.characters, looks.buttons[0].transform.parent);
            // The multiplayer button's Image, whose alpha closeMultiplayer and LoadMultiplayer2
            // swap with the background's.
            multi.ButtonsImages.Add(MenuScene.UI<Image>("BotonMultijugador", canvas));
            // The labels are placed under fondoMultiplayer and read the player's data from
            // menu.info.
            var labels = MenuScene.UI<UpdateMultiplayerLabels>("Etiquetas", menu.fondoMultiplayer);
            Text Label(string name) => MenuScene.UI<Text>(name, labels.transform);
            (labels.username, labels.conquistas, labels.derrotas, labels.diamantes, labels.oro) = (Label("u"), Label("c"), Label("d"), Label("di"), Label("o"));
            (labels.armaFavorita, labels.personajeFavorito, labels.lgdu) = (Label("a"), Label("p"), menu.info);
            // Credits copy the labels' gold and diamonds into two texts of their own.
            var credits = MenuScene.UI<UpdateCredits>("Creditos", canvas);
            (credits.coinFrom, credits.diamondsFrom, credits.coinTo, credits.diamondsTo) = (labels.oro, labels.diamantes, MenuScene.UI<Text>("Oro", canvas), MenuScene.UI<Text>("Diamantes", canvas));
            menu.SignIn("foca", "1234");
            Host.Run(3);   // the sign-in opens the multiplayer panel
            Assert.True(menu.fondoMultiplayer.gameObject.activeSelf);
            // After sign-in the labels show the name, 12 conquests, 7 defeats, 2 diamonds and 500
            // gold, and the two favourites keep fixed text.
            Assert.Equal(new[] { "foca", "12 Conquistas!!!", "7 Derrotas!!!", "2", "500", "Arma Favorita", "Personaje Favorito" },
                new[] { labels.username, labels.conquistas, labels.derrotas, labels.diamantes, labels.oro, labels.armaFavorita, labels.personajeFavorito }.Select(t => t.text));
            Assert.Equal(("500", "2"), (credits.coinTo.text, credits.diamondsTo.text));

            MainMenu hosts = Camera.main.GetComponent<MainMenu>();
            // Reads the SpriteRenderer's alpha if there is one, otherwise the Image's.
            float Alpha(Component c) => c.GetComponent<SpriteRenderer>()?.color.a ?? c.GetComponent<Image>().color.a;
            var background = Object.FindObjectOfType<MultiplayerBackground>();
            // After closing and 1.2, the panel, Foca and the hosts list are hidden, the background
            // is transparent and the multiplayer button is opaque.
            multi.closeMultiplayer();
            Host.Run(1.2f);
            Assert.False(menu.fondoMultiplayer.gameObject.activeSelf || looks.Character("Foca").gameObject.activeSelf || hosts.canShow);
            Assert.Equal((0f, 1f), (Alpha(background), Alpha(multi.ButtonsImages[0])));
            // Reopening shows the panel, sets MultiplayerAnimIn and swaps the two alphas at once;
            // the character, the hosts and the accessory buttons follow after 2.1.
            multi.LoadMultiplayer2();
            Assert.True(menu.fondoMultiplayer.gameObject.activeSelf && multi.AnimacionMultiplayer.parameters["MultiplayerAnimIn"] is true);
            Assert.Equal((1f, 0f), (Alpha(background), Alpha(multi.ButtonsImages[0])));
            Host.Run(2.1f);
            Assert.True(hosts.canShow && looks.Character("Foca").gameObject.activeSelf && multi.AccesorieButtons.gameObject.activeSelf);

            LoadAccesorios shop = accessories.load;
            shop.InAccesorios();
            Host.Run(1.6f);
            Assert.True(shop.AccTransform.gameObject.activeSelf && shop.AccesoriosAnim.enabled);
            // Choosing an accessory enables the title image, and closing the shop disables it
            // again along with hiding Foca.
            looks.buttons[2].setActiveAccesorio(2);
            Host.Frame();
            Assert.True(looks.title.GetComponent<Image>().enabled);
            shop.OutAccesorios();
            Host.Run(1.6f);
            Assert.False(shop.AccTransform.gameObject.activeSelf || looks.Character("Foca").gameObject.activeSelf || looks.title.GetComponent<Image>().enabled);

            // The code panel is opened by ActivaPanel.active and closed by
            // ActivaCanvas.swicthActive, and Foca stays shown throughout.
            var codeButton = MenuScene.UI<ActivaPanel>("CodigoButton", canvas);
            codeButton.PanelCodigo = MenuScene.UI<Transform>("PanelCodigo", canvas, false);
            codeButton.active();
            Assert.True(codeButton.PanelCodigo.gameObject.activeSelf);
            var closer = MenuScene.UI<ActivaCanvas>("Cerrar", canvas);
            closer.Canvas = codeButton.PanelCodigo;
            closer.swicthActive();
            Assert.False(codeButton.PanelCodigo.gameObject.activeSelf);
            Assert.True(looks.Character("Foca").gameObject.activeSelf);

            var retos = MenuScene.UI<LoadMenuRetos>("RetosButton", canvas);
            (retos.retosTransform, retos.soundIn) = (MenuScene.UI<Transform>("Retos", canvas, false), new AudioClip());
            retos.loadRetos();
            Assert.True(retos.retosTransform.gameObject.activeSelf);
            // loadRetos plays its soundIn on menu.sounds, the camera's AudioSource.
            Assert.Same(retos.soundIn, menu.sounds.played.Last());
            // Set true first so the test can see closeRetos clear it.
            PlayerConfig.retosEnable = true;
            retos.closeRetos();
            Assert.False(retos.retosTransform.gameObject.activeSelf || PlayerConfig.retosEnable);

            var creditos = MenuScene.UI<LoadCreditos>("CreditosButton", canvas);
            creditos.CreditosTransform = MenuScene.UI<Transform>("PanelCreditos", canvas, false);
            (creditos.creditos, creditos.background) = (MenuScene.UI<Image>("Texto", creditos.CreditosTransform), MenuScene.UI<Image>("Fondo", creditos.CreditosTransform));
            creditos.CreditosIn();
            Assert.True(creditos.CreditosTransform.gameObject.activeSelf);
            // The credits text starts fully transparent and passes 0.8 alpha, with its background,
            // within 0.2.
            Assert.Equal(0f, creditos.creditos.color.a);
            Host.Run(0.2f);
            Assert.True(creditos.creditos.color.a > 0.8f && creditos.background.color.a > 0.8f);
            creditos.CreditosOut();
            Host.Run(0.2f);
            Assert.False(creditos.CreditosTransform.gameObject.activeSelf);
            NoErrors();
        }

        // Job 10: any key loads the menu; its intro plays, then shows the menu; a player back from a match gets the data again.
        [Fact]
        public void IntroShowsTheMenuAndReloadsAReturningPlayer()
        {
            MenuScene scene = null;
            PlayVideo intro = null;
            // The handler runs when the host loads "Menu"; it builds the scene and its intro at
            // that moment and keeps them in the locals the test reads.
            Host.OnSceneLoad = name => { if (name == "Menu") intro = (scene = new MenuScene()).Intro(); };
            Make("Splash", typeof(LoadMenu));
            // Three frames with no key pressed leave no scene loaded.
            Host.Frames(3);
            Assert.Equal("", Host.LoadedScene);
            // Holding Return for one frame loads Menu.
            Host.PressKey(KeyCode.Return);
            Host.Frame();
            Host.ReleaseKey(KeyCode.Return);
            Assert.Equal("Menu", Host.LoadedScene);

            Host.Frame();
            // One frame in, the video image is enabled, the clouds are shown, the menu is hidden
            // and only the "intro" clip has played.
            Assert.True(intro.GetComponent<RawImage>().enabled && intro.nubes.gameObject.activeSelf && !intro.other.gameObject.activeSelf);
            Assert.Equal(new[] { "intro" }, intro.GetComponent<AudioSource>().played.Select(c => c.name).Distinct());
            Assert.True(intro.GetComponent<AudioSource>().isPlaying);
            // After 1 the video is off and the menu is shown, while the player is still signed
            // out.
            Host.Run(1);
            Assert.True(!intro.GetComponent<RawImage>().enabled && intro.other.gameObject.activeSelf);
            Assert.False(scene.control.isloged);

            scene.SignIn("foca", "1234");
            var chosen = Add<ChosenInfo>("Info");   // the match set-up, as MainMenu makes it
            chosen.IniciarJuego();
            // The match set-up is kept in PlayerConfig's instance before Menu is loaded again.
            PlayerConfig.getIns().info = chosen;
            Host.LoadScene("Menu");                 // back from the match
            Host.Frame();
            // After the reload the menu starts hidden, the music plays once, and both login
            // objects report signed in without a new SignIn.
            Assert.False(intro.other.gameObject.activeSelf);
            Assert.Equal(new[] { "musica" }, intro.canvasGeneralAudio.played.Select(c => c.name));
            Assert.True(scene.loginPanel.isloged && scene.control.isloged);
            Assert.True(Host.RunUntil(() => scene.data.ArmasCargadas && scene.data.AccesoriosCargados, 5), string.Join("\n", Host.Errors));
            // The reloaded data gives id 1 and gold 500, with weapon 1 (index 2) and Cap (index 4)
            // owned, and the menu shows after 1.
            Assert.Equal(("1", "foca", "500"), (scene.info.id, scene.info.username, scene.info.oro));
            Assert.True(scene.data.armasProobBool[2] && scene.data.boolAcc[4]);
            Host.Run(1);
            Assert.True(intro.other.gameObject.activeSelf);
            NoErrors();
        }
    }
}
