/*
 * Holds the current player's choices and match data in one lazily created shared instance, and
 * offers coroutines that report match outcomes and character use to a game server by HTTP GET.
 */
using UnityEngine;
using System.Collections;

public class PlayerConfig {
	public PlayerAvatar selectedPlayer = PlayerAvatar.Perro;
	public string accesorio = string.Empty;
    public string action = string.Empty;
	public string usuarioNombre = string.Empty;
    public string usuarioVsNombre = string.Empty;
    public ChosenInfo info;
    public RetosController rControl;

    public int consecutiveWins;
    public int consecutiveLooses;
    public static bool retosEnable;

    private static PlayerConfig conf = null;

    /// <summary>
    /// The instance is created on the first call and returned unchanged afterwards, so every caller
    /// shares the same fields.
    /// </summary>
    public static PlayerConfig getIns() {

        if (conf == null) {

            conf = new PlayerConfig();
        }

        return conf;
    }

    /// <summary>
    /// PlayerConfig is not a MonoBehaviour, so a component must run these with StartCoroutine; info
    /// must be set first, and each waits for the response, which is not read, then pauses one
    /// second.
    /// </summary>
    public IEnumerator invasion() {
        WWW w = new WWW("http://game-server.example:8080/invadir/" + info.id_player + "?format=json");
        yield return w;
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator conquista() {
        WWW w = new WWW("http://game-server.example:8080/conquistar/" + info.id_player + "?format=json");
        yield return w;
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator derrota() {
        WWW w = new WWW("http://game-server.example:8080/derrota/" + info.id_player + "?format=json");
        yield return w;
        yield return new WaitForSeconds(1f);
    }

    public IEnumerator usarPer() {
        WWW w = new WWW("http://game-server.example:8080/usarPersonaje/" + info.id_player + "/" + info.id_personaje + "?format=json");
        yield return w;
        yield return new WaitForSeconds(1f);
    }

    
}
