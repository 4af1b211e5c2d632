// The host's part for the menu scene (the scene is not in the project): on top of the sign-in part that
// examples/Menu builds, the objects the menu holds for jobs 3 to 10 (the shops, the character
// customisation, the intro), wired as the scene's inspector fields and buttons would be.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Builds the menu's objects on top of the SignInScene and hands them to tests. Each builder
    /// (WeaponShop, Customisation, AccessoryShop, Intro) makes new GameObjects under canvas every
    /// time it is called, so a second call makes a second set. AccessoryShop takes the
    /// CustomisationUI, so Customisation has to be built first.
    /// </summary>
    public class MenuScene
    {
        /// <summary>
        /// These are the accessory names in catalogue order. Index i is the value ChangeAccesories
        /// shows and its AccesorioViewIndex, the name of each character's Accesorio child, and the
        /// name inside each "Edit" + name colour group, so reordering this list shifts all of them
        /// together. The tests rely on index 0 being Towdy and index 4 being Cap.
        /// </summary>
        public static readonly string[] Accessories = { "Towdy", "Mechahed", "Chullo", "Bompier", "Cap", "Afrojackson", "Spartan", "Roshis", "Charles", "Kenyans" };

        /// <summary>
        /// Set to data's transform, so every UI object built here hangs under the
        /// LoginGetDataUser's object.
        /// </summary>
        public readonly Transform canvas;
        public readonly AudioSource sounds;   // the first AudioSource: the one the menu's buttons click on
        public readonly LoginGetDataUser data;
        public readonly UserInfo info;
        public readonly Login login;
        public readonly LoadMultiplayer loginPanel, control;
        public readonly Transform fondoMultiplayer;

        /// <summary>The menu's sign-in part (the example's SignInScene), with the shops' pictures and the camera's host list.</summary>
        public MenuScene()
        {
            // SignInScene.Build makes the sign-in objects; the tuple copies its fields so the
            // readonly fields are all set in one step.
            SignInScene s = SignInScene.Build();
            (data, info, login, loginPanel, control, fondoMultiplayer) = (s.data, s.info, s.login, s.loginPanel, s.control, s.fondoMultiplayer);
            canvas = data.transform;
            // Looked up on Camera.main rather than added, so it is null if the main camera carries
            // no AudioSource after Build.
            sounds = Camera.main.GetComponent<AudioSource>();
            // MainMenu goes on the camera so tests can fetch it later with
            // Camera.main.GetComponent<MainMenu>().
            Camera.main.gameObject.AddComponent<MainMenu>();
            // Adds 25 purchase sprites, compraArma0 to compraArma24, one for each of the 25
            // gallery buttons WeaponShop makes; picking weapon 3 shows ArmasCompras[3].
            data.ArmasCompras.AddRange(Sprites("compraArma", 25));
            // Adds ten accessory purchase sprites, one for each Accessories entry in the same
            // order.
            data.AccesoriosCompras.AddRange(Sprites("compraAcc", 10));
        }

        /// <summary>Signs the player in through the game's own Login button, once the catalogues have arrived.</summary>
        public MenuScene SignIn(string user, string password)
        {
            // Lets the host run until both catalogues have entries, with a limit of 5, so the
            // login starts only after they are in; on a timeout the assertion message lists the
            // host's errors.
            Assert.True(Host.RunUntil(() => data.armas.Count > 0 && data.accesorios.Count > 0, 5), string.Join("\n", Host.Errors));
            login.username.text = user;
            login.password.text = password;
            // IniciaSesion is the handler the Login button would call, and it reads the two input
            // fields set just above.
            login.IniciaSesion();
            // Then waits, with a limit of 10, for the player's weapons and accessories to load and
            // for control to report signed in; returning this lets a test chain further calls.
            Assert.True(Host.RunUntil(() => data.ArmasCargadas && data.AccesoriosCargados && control.isloged, 10), string.Join("\n", Host.Errors));
            return this;
        }

        /// <summary>
        /// Handles to the weapon shop's pieces, filled in only by WeaponShop so tests can drive and
        /// inspect them.
        /// </summary>
        public class WeaponShopUI
        {
            public Load load;
            public LoadTienda tienda;
            public LoadArmas armas;
            public ArmasSlider slider;
            public ButtonSlider arrows;
            public ArmaSelec[] gallery;
            public ComprarArma buy;
            public Image socket;
        }

        /// <summary>The shop (closed) and its weapons panel (closed): a gallery button per catalogue weapon, the arrows, the buy and code panels.</summary>
        public WeaponShopUI WeaponShop()
        {
            var s = new WeaponShopUI();
            // The Animator sits on the "Tienda" object, and Load and LoadTienda are both added to
            // that same object and pointed at it, so the Tienda and TiendaProps parameters the
            // test reads are on this one animator.
            var animator = UI<Animator>("Tienda", canvas);
            s.load = animator.gameObject.AddComponent<Load>();
            s.load.tiendaAnimator = animator;
            s.tienda = animator.gameObject.AddComponent<LoadTienda>();
            s.tienda.tiendaAnimator = animator;
            s.tienda.loadmulti = control;
            s.tienda.imageD = UI<Image>("FondoTienda", canvas);
            // The shop's background image starts disabled.
            s.tienda.imageD.enabled = false;
            // BotonesTienda starts inactive; opening the shop is expected to activate it.
            s.tienda.buttonsTienda = UI<Transform>("BotonesTienda", canvas, false);
            s.tienda.inSound = new AudioClip();
            s.tienda.outSound = new AudioClip();

            // The weapons button is built inside the shop's inactive buttons, so it is not active
            // in the hierarchy until they are shown.
            s.armas = UI<LoadArmas>("ArmasButton", s.tienda.buttonsTienda);
            // The Armas panel starts inactive, and everything from here to the arrows is built
            // under it.
            s.armas.ArmasTransform = UI<Transform>("Armas", canvas, false);
            Transform panel = s.armas.ArmasTransform;
            s.armas.ArmasAnim = panel.gameObject.AddComponent<Animator>();
            s.armas.imageD = UI<Image>("FondoArmas", canvas);
            s.armas.Buttons = UI<Transform>("BotonesArmas", panel);
            // Load01 and load02 link the weapons panel back to the shop's two components on the
            // Tienda object.
            s.armas.Load01 = s.load;
            s.armas.load02 = s.tienda;

            var gif = UI<SpriteChanging>("ArmaGif", panel);
            gif.ArmGif = gif.gameObject.AddComponent<Image>();
            gif.blank = new Sprite { name = "blank" };
            gif.placegHelp = gif.gameObject.AddComponent<ScalePosControl>();
            s.socket = UI<Image>("ArmaGrande", panel);
            Image title = UI<Image>("TituloArma", panel), back = UI<Image>("FondoArma", panel);
            back.sprite = new Sprite { name = "fondo" };

            s.buy = UI<ComprarArma>("Comprar", panel);
            // An empty suffix gives the weapon shop's panels the names PanelCompra and
            // PanelCodigo; the accessory shop passes "Acc".
            BuyPanels(s.buy, panel, "");

            s.slider = UI<ArmasSlider>("Galeria", panel);
            var galleryAnimator = s.slider.gameObject.AddComponent<Animator>();
            // Makes 25 gallery buttons, one per weapon. Each starts showing its "bloqueada" sprite
            // and keeps its own "arma" sprite, so a weapon counts as owned once its Image sprite
            // equals arma. All buttons share the big socket, title, background, gallery animator
            // and buy component.
            s.gallery = Enumerable.Range(0, 25).Select(i =>
            {
                var b = UI<ArmaSelec>("Arma" + i, s.slider.transform);
                // The buttons are spaced 2.5 apart starting at -5: button 0 sits at -5, button 4
                // at 5 and button 5 at 7.5, so five buttons span the slider's 12.5 displacement.
                b.transform.localPosition = new Vector3(-5 + 2.5f * i, 0, 0);
                b.gameObject.AddComponent<Image>().sprite = new Sprite { name = "bloqueada" + i };
                b.gameObject.AddComponent<Button>();
                b.gameObject.AddComponent<ScalePosControl>();
                b.arma = new Sprite { name = "arma" + i };
                b.armaTitle = new Sprite { name = "titulo" + i };
                b.armaScale = b.backScale = Vector2.one;
                (b.socket, b.socketTitle, b.backImage) = (s.socket.transform, title.transform, back.transform);
                (b.Animacion, b.ca, b.ArmaViewIndex) = (galleryAnimator, s.buy, i);
                return b;
            }).ToArray();
            // armList is the slider's view of the same buttons, in index order.
            s.slider.armList = s.gallery.Select(b => b.transform).ToArray();
            s.slider.displacement = 12.5f;   // a page of five
            s.arrows = UI<ButtonSlider>("Flechas", panel);
            // The arrows move the same slider and play the same animator as the gallery buttons.
            s.arrows.armslider = s.slider;
            s.arrows.armAnim = galleryAnimator;
            return s;
        }

        public class CustomisationUI
        {
            public ChosenCharacter socket;
            public ChangeCharacters characters;
            public ChangeAccesories[] buttons;
            public Transform editButtons;
            public Slider slider;
            public ReplaceTitle title;
            public ResetButton reset;
            public ChosenInfo chosen;
            /// <summary>
            /// First throws if no character has this name; the names Customisation builds are Foca,
            /// Taco and Perro.
            /// </summary>
            public Transform Character(string name) => characters.characters.First(c => c.name == name);
            /// <summary>
            /// Finds the Accesorio named name among that character's accesories list; like
            /// Character, it throws when nothing matches.
            /// </summary>
            public Accesorio Accessory(string character, string name) =>
                Character(character).GetComponent<AccesoriesOnChange>().accesories.Select(a => a.GetComponent<Accesorio>()).First(a => a.name == name);
            /// <summary>
            /// Takes the first child of the "Edit" + accessory group, which Customisation builds as
            /// the colour Button carrying EditColor, with the "Etiqueta" Text as the second child.
            /// </summary>
            public EditColor ColorButton(string accessory) => editButtons.Find("Edit" + accessory).GetChild(0).GetComponent<EditColor>();
        }

        /// <summary>The characters (each wearing the catalogue's accessories), the Socket, the multiplayer panel's accessory buttons, the colour edit buttons and slider, the title, Reset, ChosenInfo.</summary>
        public CustomisationUI Customisation()
        {
            var c = new CustomisationUI();
            c.socket = new GameObject("Socket").AddComponent<ChosenCharacter>();
            c.characters = new GameObject("Personajes").AddComponent<ChangeCharacters>();
            c.characters.Socket = c.socket.transform;
            // Makes three characters, all inactive, in the order Foca, Taco, Perro, matching the
            // indexes 0, 1 and 2 that loadCharacter takes in the tests. Each gets its own copy of
            // all ten accessories.
            foreach (string name in new[] { "Foca", "Taco", "Perro" })
            {
                var character = new GameObject(name).AddComponent<AccesoriesOnChange>();
                character.gameObject.SetActive(false);
                foreach (string acc in Accessories)
                {
                    // Each accessory is created with a SpriteRenderer, starts inactive, points its
                    // owner back at its character and joins the accesories list in Accessories
                    // order.
                    var a = new GameObject(acc, typeof(SpriteRenderer)).AddComponent<Accesorio>();
                    a.name = acc;
                    a.owner = character.gameObject;
                    a.transform.SetParent(character.transform);
                    a.gameObject.SetActive(false);
                    character.accesories.Add(a.transform);
                }
                c.characters.characters.Add(character.transform);
            }

            c.editButtons = UI<Transform>("EditButtons", canvas);
            foreach (string acc in Accessories)
            {
                // Each Edit group starts inactive, and the colour button made next becomes its
                // first child, which ColorButton relies on.
                var group = UI<Transform>("Edit" + acc, c.editButtons, false);
                UI<Button>(acc + "ColorButton", group).gameObject.AddComponent<EditColor>();
                UI<Text>("Etiqueta", group);
            }
            c.slider = UI<Slider>("ColorSlider", canvas);
            var hue = c.slider.gameObject.AddComponent<SliderChangeHUe>();
            // Changing the slider's value calls the hue component's setValue, so a test that sets
            // slider.value runs it.
            c.slider.onValueChanged.AddListener(_ => hue.setValue());
            // The three children are made in the order Background, Fill Area, Handle Slide Area.
            // GetChild(1) and GetChild(2) below depend on this order, and the job-6 test checks
            // that the Handle under child 2 is active.
            foreach (string part in new[] { "Background", "Fill Area", "Handle Slide Area" })
                UI<Transform>(part, c.slider.transform).gameObject.AddComponent<Image>();
            UI<Image>("Fill", c.slider.transform.GetChild(1));
            UI<Image>("Handle", c.slider.transform.GetChild(2));
            c.title = UI<Image>("Titulo", canvas).gameObject.AddComponent<ReplaceTitle>();

            Transform row = UI<Transform>("BotonesAccesoriosMultijugador", canvas);
            // The multiplayer panel's row of buttons gets a null shop, since these buttons belong
            // to no shop.
            c.buttons = AccessoryButtons(row, c, null);
            row.gameObject.AddComponent<ActivaButtonAccesorios>().accesorios = c.buttons.Select(b => b.GetComponent<Button>()).ToArray();
            c.reset = UI<ResetButton>("Reset", canvas);
            // Reset works through the first accessory button, and its chosenInfo is the Socket's
            // ChosenCharacter.
            c.reset.change = c.buttons[0];
            c.reset.chosenInfo = c.socket;
            c.chosen = new GameObject("Info").AddComponent<ChosenInfo>();
            return c;
        }

        /// <summary>A button per catalogue accessory, named as ChangeAccesories expects; value i shows accessory i.</summary>
        ChangeAccesories[] AccessoryButtons(Transform row, CustomisationUI c, ComprarAccesorio shop) =>
            Enumerable.Range(0, Accessories.Length).Select(i =>
            {
                var b = UI<Button>(Accessories[i], row).gameObject.AddComponent<ChangeAccesories>();
                b.gameObject.AddComponent<Image>();
                (b.Socket, b.EditButtons, b.ca, b.AccesorioViewIndex) = (c.socket.transform, c.editButtons, shop, i);
                b.titles = true;
                // Each button gets its own list of ten title sprites; for accessory 4 the title
                // shown is titlesImages[4].
                b.titlesImages = Sprites("tituloAcc", Accessories.Length);
                b.SoundPressed = new AudioClip();
                return b;
            }).ToArray();

        public class AccessoryShopUI
        {
            public LoadAccesorios load;
            public ComprarAccesorio buy;
            public ChangeAccesories[] buttons;
        }

        /// <summary>The accessory shop (closed): its accessory buttons, the buy and code panels.</summary>
        public AccessoryShopUI AccessoryShop(CustomisationUI c)
        {
            var s = new AccessoryShopUI();
            // The shop button is built directly under canvas. ch and lm link it to the characters
            // and the signed-in control.
            s.load = UI<LoadAccesorios>("AccesoriosButton", canvas);
            s.load.AccTransform = UI<Transform>("Accesorios", canvas, false);
            Transform panel = s.load.AccTransform;
            s.load.AccesoriosAnim = panel.gameObject.AddComponent<Animator>();
            s.load.imageD = UI<Image>("FondoAccesorios", canvas);
            s.load.Buttons = UI<Transform>("BotonesAccesorios", panel);
            (s.load.ch, s.load.lm) = (c.characters, control);

            s.buy = UI<ComprarAccesorio>("ComprarAcc", panel);
            BuyPanels(s.buy, panel, "Acc");
            // The shop's buttons are made under its BotonesAccesorios and carry its
            // ComprarAccesorio, unlike the multiplayer row's buttons.
            s.buttons = AccessoryButtons(s.load.Buttons, c, s.buy);
            return s;
        }

        /// <summary>The intro object: the video's RawImage and sound, the clouds and the menu it reveals, the menu's music.</summary>
        public PlayVideo Intro()
        {
            var intro = UI<PlayVideo>("Intro", canvas);
            intro.gameObject.AddComponent<RawImage>();
            intro.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "intro" };
            // Nubes and MenuPrincipal start inactive; the job-10 test expects the clouds shown one
            // frame after the Menu loads and MenuPrincipal shown one unit later.
            intro.nubes = UI<Transform>("Nubes", canvas, false);
            intro.other = UI<Transform>("MenuPrincipal", canvas, false);
            intro.canvasGeneralAudio = UI<AudioSource>("Musica", canvas);
            intro.canvasGeneralAudio.clip = new AudioClip { name = "musica" };
            (intro.lm, intro.lm2) = (loginPanel, control);
            return intro;
        }

        /// <summary>A UI object (RectTransform) under parent with a component T (T may be Transform).</summary>
        /// <summary>A shop's buy and code panels: ComprarArma and ComprarAccesorio hold the same fields under the same names.</summary>
        static void BuyPanels(dynamic buy, Transform panel, string suffix)
        {
            // buy is dynamic so one method can fill both ComprarArma and ComprarAccesorio; a field
            // name either type lacks only fails at run time, as a RuntimeBinderException. The buy
            // panel starts inactive and holds the first code field.
            Transform compra = buy.Panel = UI<Transform>("PanelCompra" + suffix, panel, false);
            Transform codes = buy.PanelCodigo = UI<Transform>("PanelCodigo" + suffix, panel, false);
            buy.codigo = UI<InputField>("Codigo", compra);
            buy.codigo2 = UI<InputField>("Codigo2", codes);
            buy.ImageView = UI<Image>("VistaCompra", compra);
            (buy.msj, buy.msj2, buy.msj3) = (UI<Text>("Msj", panel), UI<Text>("Msj2", panel), UI<Text>("Msj3", codes));
            (buy.oro, buy.diamantes) = (UI<Text>("Oro", panel), UI<Text>("Diamantes", panel));
            ((Component)buy).gameObject.AddComponent<ActivaCanvas>().Canvas = compra;
        }

        /// <summary>
        /// Makes a new object with a RectTransform and parents it without keeping world position.
        /// It returns the T already on the object, which covers Transform and RectTransform, and
        /// otherwise adds a new T.
        /// </summary>
        public static T UI<T>(string name, Transform parent, bool active = true) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            // Deactivating before the component is added keeps Unity from calling that component's
            // Awake until the object is activated.
            go.SetActive(active);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }

        /// <summary>
        /// Gives n sprites named prefix0 to prefix(n-1); with n = 0 the list is empty.
        /// </summary>
        public static List<Sprite> Sprites(string prefix, int n) => Enumerable.Range(0, n).Select(i => new Sprite { name = prefix + i }).ToList();
    }
}
