/*
 * Drives the menu's sign-in and register objects against a server started for each test, then
 * checks the UI messages, the login flags, the loaded profile and the server's store. The helpers
 * fill the input fields and call the component's own handler, so each test acts as a player typing
 * and pressing the button. Shown waits past the placeholder texts before reading a message. Some
 * tests point HttpClient.DefaultProxy at a closed local port so that requests fail.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Jobs 1, 2 and 11: sign in, register, log out and quit, on the menu's sign-in objects (examples/Menu).
    public class SignInTests : GameTest
    {
        /// <summary>
        /// The server's player records, used to check what the client changed on the server side,
        /// such as SignedIn and Password.
        /// </summary>
        readonly GameServer.Store store;
        readonly SignInScene scene;

        public SignInTests()
        {
            store = StartServer();
            scene = SignInScene.Build();
            Host.Run(1f);   // the lists arrive while the player types
        }

        string Shown(UnityEngine.UI.Text text)
        {
            // The empty text, "..." and the accented three-dot text count as pending, so the
            // unaccented four-dot success text ends the wait. After 10 seconds the current text is
            // returned anyway, and the assertion then reports what stayed shown.
            Host.RunUntil(() => text.text != "" && text.text != "..." && text.text != "Iniciando Sesión...", 10f);
            return text.text;
        }

        void SignIn(string user, string password)
        {
            scene.login.username.text = user;
            scene.login.password.text = password;
            // IniciaSesion reads the fields set just above, so they must be filled before the
            // call.
            scene.login.IniciaSesion();
        }

        [Fact]
        public void SignInLoadsTheProfileAndOpensMultiplayer()
        {
            SignIn("foca", "1234");
            Assert.Equal("Iniciando Sesion....", Shown(scene.login.Msj));
            Assert.True(scene.loginPanel.isloged && scene.control.isloged);
            Assert.True(scene.fondoMultiplayer.gameObject.activeSelf);
            // The weapon and accessory lists load after the sign-in succeeds, so both flags are
            // awaited separately.
            Assert.True(Host.RunUntil(() => scene.data.ArmasCargadas && scene.data.AccesoriosCargados, 5f));
            UserInfo u = scene.info;
            Assert.Equal(new[] { "1", "foca", "12", "20", "7", "2", "500", "U-Xplode", "Foca", "1" },
                new[] { u.id, u.username, u.conquistas, u.invasiones, u.derrotas, u.diamantes, u.oro, u.armaPreferida, u.personajePreferido, u.id_personajePref });
            Assert.True(scene.data.armasProobBool[2]);     // U-Xplode, bought
            Assert.False(scene.data.armasProobBool[3]);
            Assert.True(scene.data.boolAcc[4]);            // Cap
            Assert.True(store.ByName("foca").SignedIn);
            NoErrors();
        }

        [Fact]
        public void WrongPasswordIsRefusedAndAnEmptyFieldSendsNothing()
        {
            SignIn("foca", "4321");
            Assert.StartsWith("¡Ups!, algo salió mal", Shown(scene.login.Msj));
            Assert.False(scene.control.isloged);

            Host.Run(11f);
            SignIn("foca", "");
            Assert.Equal("Ingresa tus datos o regístrate para acceder!", Shown(scene.login.Msj));
            Assert.False(store.ByName("foca").SignedIn);
            // "-1" is the player id while no sign-in has succeeded.
            Assert.Equal("-1", scene.data.playerid);

            Host.Run(11f);
            // DefaultProxy is static, so every later request in this test goes to the closed port
            // and fails.
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");   // the server unreachable
            SignIn("foca", "1234");
            Assert.StartsWith("¡Ups!, algo salió mal", Shown(scene.login.Msj));
            Assert.False(scene.control.isloged);
            NoErrors();
        }

        void Register(string user, string email, string password, string again)
        {
            RegisterPlayer r = scene.register;
            r.usernameInput.text = user; r.emailInput.text = email; r.passwordInput.text = password; r.rePasswordInput.text = again;
            r.registrarPlayer();
        }

        [Fact]
        public void RegisterThenSignsTheNewPlayerIn()
        {
            // The slash, question mark and hash must reach the server unchanged, which the stored
            // name and password confirm below.
            Register("nuevo/2", "nuevo@correo.com", "c/la?ve#1", "c/la?ve#1");
            Assert.True(Host.RunUntil(() => scene.register.mensajeUser.text != "", 5f));
            Assert.Equal("Usuario Registrado con exito", scene.register.mensajeUser.text);
            Assert.True(Host.RunUntil(() => scene.info.username == "nuevo/2", 10f));
            Assert.True(scene.control.isloged);
            Assert.Equal("c/la?ve#1", store.ByName("nuevo/2").Password);
            NoErrors();
        }

        [Fact]
        public void RegisterRefusesTakenNamesAndBadFields()
        {
            // The count is taken before the refused attempts, so the final check proves that none
            // of them added a player.
            int players = store.Players.Count;
            (string user, string email, string pass, string again, string message)[] cases =
            {
                ("foca", "f@correo.com", "x", "x", "El Usuario ya Existe prueba con otro"),
                ("", "a@b.com", "x", "x", "Debes Completar todos los Campos"),
                ("otro", "sin-arroba.com", "x", "x", "Por gavor ingresa un correo electrónico válido"),
                ("otro", "otro@correo.com", "x", "y", "Contraseñas no Coinciden"),
            };
            foreach (var c in cases)
            {
                // Cleared so that the wait below only ends on this attempt's message.
                scene.register.mensajeUser.text = "";
                Register(c.user, c.email, c.pass, c.again);
                Host.RunUntil(() => scene.register.mensajeUser.text != "", 5f);
                Assert.Equal(c.message, scene.register.mensajeUser.text);
            }
            HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:1");   // the server unreachable
            scene.register.mensajeUser.text = "";
            Register("otro", "otro@correo.com", "x", "x");
            Host.RunUntil(() => scene.register.mensajeUser.text != "", 5f);
            // An unreachable server shows "Error" rather than one of the field messages.
            Assert.Equal("Error", scene.register.mensajeUser.text);
            Assert.Equal(players, store.Players.Count);
            Assert.False(scene.control.isloged);
            NoErrors();
        }

        [Fact]
        public void LogOutSignsOutAndQuitSavesTheSettings()
        {
            SignIn("foca", "1234");
            Host.RunUntil(() => scene.data.ArmasCargadas, 10f);
            // Index 1 is the music setting, which is why "musica" is expected to be saved as 0.
            scene.data.Settings[1] = false;
            Object.FindObjectOfType<SalirJuegoButton>().salir();
            Assert.True(Host.RunUntil(() => Host.QuitRequested, 5f));
            Assert.False(store.ByName("foca").SignedIn);
            // A key that was never saved reads as -1. The expected 1, 0, 1, 1 therefore shows that
            // all four keys were written on quit.
            Assert.Equal(new[] { 1, 0, 1, 1 }, new[] { "sonido", "musica", "intro", "fullscreen" }.Select(k => PlayerPrefs.GetInt(k, -1)));
            NoErrors();
        }
    }
}
