// The host's part for the menu scene: builds the objects that the sign-in part of the menu holds
// (the scene itself is not in the project).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the components Build creates, so the caller can fill the input fields, call the sign-in
/// and read the results after frames run. Build sets each component's fields by hand, where a scene
/// would have them set already.
/// </summary>
public class SignInScene
{
    public Login login;
    public LoginGetDataUser data;
    public UserInfo info;
    public LoadMultiplayer loginPanel, control;
    public RegisterPlayer register;
    public LoadRegistro registro;
    public Transform fondoLogin, fondoMultiplayer;

    public static SignInScene Build()
    {
        var s = new SignInScene();
        var camera = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera" };
        new GameObject("Fondo", typeof(SpriteRenderer), typeof(MultiplayerBackground));
        new GameObject("EventSystem", typeof(UnityEngine.EventSystems.EventSystem));
        s.fondoLogin = new GameObject("FondoLogin").transform;
        s.fondoMultiplayer = new GameObject("FondoMultiplayer").transform;
        // The multiplayer background starts inactive, so only the login background is active when
        // the menu turns on.
        s.fondoMultiplayer.gameObject.SetActive(false);
        var animator = new GameObject("MultiplayerAnim", typeof(Animator)).GetComponent<Animator>();

        // Disabled until every reference is set, as a scene arrives whole before its Start runs.
        var menu = new GameObject("Menu");
        menu.SetActive(false);
        s.data = menu.AddComponent<LoginGetDataUser>();
        // Only named sprites are added, with no images: 30 weapon silhouettes (arma0 to arma29)
        // and three character silhouettes.
        s.data.armasSiluetaPref.AddRange(Enumerable.Range(0, 30).Select(i => new Sprite { name = "arma" + i }));
        s.data.personajeSiluetaPref.AddRange(new[] { "Foca", "Perrote", "Tako" }.Select(n => new Sprite { name = n }));
        s.info = Child<UserInfo>(menu, "UserInfo");
        // UserInfo and LoginGetDataUser hold references to each other, and both are set while the
        // menu is still inactive.
        s.info.user = s.data;
        s.info.Armasilueta = Child<Image>(menu, "ArmaSilueta");
        s.info.PersonajeSilueta = Child<Image>(menu, "PersonajeSilueta");
        s.data.uf = s.info;

        GameObject loginObject = new GameObject("Login");
        loginObject.transform.SetParent(menu.transform);
        s.loginPanel = loginObject.AddComponent<LoadMultiplayer>();
        s.login = loginObject.AddComponent<Login>();
        s.control = Child<LoadMultiplayer>(menu, "Multiplayer");
        // Both LoadMultiplayer components share the same two backgrounds and one animator.
        foreach (LoadMultiplayer m in new[] { s.loginPanel, s.control })
        {
            m.FondoLogin = s.fondoLogin;
            m.FondoMultiplayer = s.fondoMultiplayer;
            m.AnimacionMultiplayer = animator;
        }
        // The Login reads the separate Multiplayer child as its control, not the LoadMultiplayer
        // on its own object.
        s.login.control = s.control;
        s.login.username = Child<InputField>(menu, "Usuario");
        s.login.password = Child<InputField>(menu, "Password");
        s.login.Msj = Child<Text>(menu, "Msj");
        s.data.login = s.login;

        GameObject registerObject = new GameObject("Registro");
        registerObject.transform.SetParent(menu.transform);
        s.register = registerObject.AddComponent<RegisterPlayer>();
        s.registro = registerObject.AddComponent<LoadRegistro>();
        s.registro.RegistroTransform = registerObject.transform;
        s.registro.LoginTransform = s.fondoLogin;
        // The register panel goes back through loginPanel, the LoadMultiplayer on the Login
        // object.
        s.registro.lm = s.loginPanel;
        s.register.emailInput = Child<InputField>(menu, "Email");
        s.register.usernameInput = Child<InputField>(menu, "NuevoUsuario");
        s.register.passwordInput = Child<InputField>(menu, "NuevoPassword");
        s.register.rePasswordInput = Child<InputField>(menu, "RePassword");
        s.register.mensajeUser = Child<Text>(menu, "MensajeRegistro");
        menu.AddComponent<SalirJuegoButton>();
        // Activating the root runs Awake and OnEnable of every component added above with all
        // fields set. Their Start runs before their first Update, during the Host.Frame that
        // Program calls after Build.
        menu.SetActive(true);
        return s;
    }

    /// <summary>
    /// Each call makes a new child object, so two calls with one name give two separate children.
    /// Passing false to SetParent keeps the child's local transform values.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component
    {
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }
}
