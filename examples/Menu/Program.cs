// The start: builds the menu's sign-in, signs in with the user name and password given as arguments
// (through the game's own Login button handler), runs frames until the answer and prints the message
// shown and the profile that UserInfo holds. Point the game's server URLs at a server with http_proxy.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length != 2) { Console.Error.WriteLine("usage: Menu <user> <password>"); return 2; }
        Host.Reset();
        SignInScene scene = SignInScene.Build();
        Host.Frame();
        scene.login.username.text = args[0];
        scene.login.password.text = args[1];
        scene.login.IniciaSesion();

        string[] placeholders = { "", "...", "Iniciando Sesión..." };
        bool answered = Host.RunUntil(() => Array.IndexOf(placeholders, scene.login.Msj.text) < 0, 10f);
        Console.WriteLine("Mensaje: " + scene.login.Msj.text);
        if (!answered || !scene.control.isloged) return 1;
        Host.RunUntil(() => scene.data.ArmasCargadas && scene.data.AccesoriosCargados, 10f);
        UserInfo u = scene.info;
        Console.WriteLine($"Usuario: {u.username} (id {u.id})");
        Console.WriteLine($"Conquistas: {u.conquistas}  Invasiones: {u.invasiones}  Derrotas: {u.derrotas}");
        Console.WriteLine($"Diamantes: {u.diamantes}  Oro: {u.oro}");
        Console.WriteLine($"Arma preferida: {u.armaPreferida}  Personaje preferido: {u.personajePreferido}");
        return 0;
    }
}
