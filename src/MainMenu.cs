/*
 * Runs the multiplayer lobby on Unity's legacy networking: it points the master server and NAT
 * facilitator at IP, lists games of type MelroRex, and either joins or hosts one. Joining goes
 * from the button in OnGUI to OnConnectedToServer and Connect; hosting goes from create through
 * Wait5s to Create, with OnServerInitialized following once the server is up. Both paths need
 * LoginGetDataUser's ArmasCargadas and AccesoriosCargados flags, store player data in
 * PlayerConfig, and end in the Loading scene, where the action string set here selects the level.
 */
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour 
{
    public GUISkin skin;
    public ChosenInfo info;
    /// <summary>
    /// Set by Showbutton 1.5 s after showButton2; until then OnGUI draws nothing.
    /// </summary>
    public bool canShow;
    Vector2 scrollPosition;
    float screenRatio;
    /// <summary>
    /// Host character chosen at the join click, kept until Connect reads it.
    /// </summary>
    string oponentChar = string.Empty;
    public string IP;
    // Use this for initialization
    void Start()
    {
        // Master server and facilitator share one address but use ports 23466 and 50005.
        MasterServer.ipAddress = IP;

        MasterServer.port = 23466;

        Network.natFacilitatorIP = IP;
        Network.natFacilitatorPort = 50005;
    }
    // Update is called once per frame
    void Update()
    {}

    void OnGUI()
    {
        GUI.skin = skin;
        if (canShow)
        {
            GUILayout.BeginArea(new Rect(Screen.width * 0.6f, Screen.height * 0.33f, Screen.width * 0.4f, Screen.height * 0.5f));
            scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Width((Screen.width * 0.35f)), GUILayout.Height(Screen.height * 0.5f));
            // Once hosting or connected, the list is neither requested nor drawn.
            if (!Network.isServer && !Network.isClient)
            {
                // Requested on every OnGUI call; PollHostList returns whatever has arrived so far.
                MasterServer.RequestHostList("MelroRex");
                foreach (HostData hd in MasterServer.PollHostList())
                {
                    // Games with free slots get a join row; full ones get a grey "jugando ahora!"
                    // label.
                    if (hd.connectedPlayers != hd.playerLimit)
                    {
                        GUILayout.BeginHorizontal();
                        // Color holds 0 to 1 floats, so the 0 to 255 values are divided by 255: 81
                        // becomes about 0.32.
                        GUI.backgroundColor = new Color(81, 125, 155, 255) / 255;
                        GUILayout.Label(hd.gameName, GUILayout.Width(Screen.width * 0.16f));
                        GUI.backgroundColor = Color.white;

                        GUILayout.Space(5);

                        // The host's comment holds its character name, set by RegisterHost in
                        // Create; the join button keeps the joined game's in the field oponentChar,
                        // read later in Connect.
                        string oponentChar = hd.comment;
                        switch (oponentChar)
                        {
                            case "Tako":
                                GUI.backgroundColor = new Color(219, 170, 104, 255) /255;
                                break;
                            case "Perro":
                                GUI.backgroundColor = new Color(211, 125, 112, 255) / 255;
                                break;
                            case "Foca":
                                GUI.backgroundColor = new Color(81, 125, 155, 255)/255;
                                break;
                        }
                        GUILayout.Label(oponentChar, GUILayout.Width(Screen.width * 0.06f));
                        GUI.backgroundColor = Color.white;
                        GUILayout.Space(5);
                        
                        if (GUILayout.Button("", GUILayout.Width(Screen.width * 0.085f), GUILayout.Height(Screen.height * 0.055f)))
                        {
                            // For a joiner, usuarioNombre holds the host's game name and
                            // usuarioVsNombre the player's own, the reverse of Create, which puts
                            // the own name in usuarioNombre.
                            PlayerConfig.getIns().usuarioNombre = hd.gameName.ToString();
                            PlayerConfig.getIns().usuarioVsNombre = FindObjectOfType<LoginGetDataUser>().getUsername();
                            // Until both data flags are true, a click only prints a message.
                            if(FindObjectOfType<LoginGetDataUser>().ArmasCargadas && FindObjectOfType<LoginGetDataUser>().AccesoriosCargados){
                                ServerLogic.vsNombre = FindObjectOfType<LoginGetDataUser>().getUsername();
                                this.oponentChar = oponentChar;
                                // Connecting is asynchronous; success arrives later in
                                // OnConnectedToServer.
                                Network.Connect(hd.guid);
                                GameObject.Find("Socket").GetComponent<ChosenCharacter>().character.gameObject.SetActive(false);
                                GameObject.Find("Multiplayer").transform.FindChild("loading").gameObject.SetActive(true);
                             }else{
                                print("No se han cargado aun los datos de usuario");
                            }
                        }
                        GUILayout.EndHorizontal();


                    }
                    else
                    {
                        GUILayout.BeginHorizontal();
                        GUI.backgroundColor = new Color(81, 125, 155, 255) / 255;
                        GUILayout.Label(hd.gameName, GUILayout.Width(Screen.width * 0.16f));
                        GUI.backgroundColor = Color.white;

                        GUILayout.Space(5);
                        GUI.backgroundColor = new Color(172, 172, 172, 255) / 255;
                        GUILayout.Label("jugando ahora!", GUILayout.Width(Screen.width * 0.16f));
                        GUILayout.EndHorizontal();

                    }
                }
            }
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }
        
    }

    public void showButton2()
    {
        StartCoroutine(Showbutton());
    }

    public IEnumerator Showbutton()
    {
        yield return new WaitForSeconds(1.5f);
        canShow = true;
    }

    void OnServerInitialized()
    {
        // Unity calls this once the server is up; LoadingLevel sees Create and picks the level by
        // selectedPlayer.
        PlayerConfig.getIns().action = "Create";
        Application.LoadLevel("Loading");
    }

    void OnConnectedToServer()
    {
        StartCoroutine(Connect());
    }


    IEnumerator Connect()
    {
        // Pauses handling of incoming network messages while the scenes change.
        Network.isMessageQueueRunning = false;
        // LoadingLevel finds the level by the avatar name in this string: "Connect Foca" loads
        // Atlantis.
        PlayerConfig.getIns().action = "Connect " + oponentChar;
        info.IniciarJuego();
        PlayerConfig.getIns().info = info;

        PlayerConfig.getIns().consecutiveWins = 0;
        PlayerConfig.getIns().consecutiveLooses = 0;

        yield return new WaitForSeconds(2f);

        // usarPer must finish before info.id_personaje is read below.
        yield return StartCoroutine(PlayerConfig.getIns().usarPer());

        // Ids 1, 2 and 3 map to Foca, Tako and Perro; any other id leaves selectedPlayer
        // unchanged.
        switch (info.id_personaje)
        {
            case 1:
                PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Foca;
                break;
            case 2:
                PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Tako;
                break;
            case 3:
                PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Perro;
                break;
        }

        Application.LoadLevel("Loading");
    }

    public void create()
    {
        // The character is hidden and the loading panel shown at once; hosting starts after the 5
        // s delay.
        GameObject.Find("Socket").GetComponent<ChosenCharacter>().character.gameObject.SetActive(false);
        GameObject.Find("Multiplayer").transform.FindChild("loading").gameObject.SetActive(true);
        StartCoroutine(Wait5s());
    }
    
    /// <summary>
    /// Waits 5 seconds, then starts Create.
    /// </summary>
    private IEnumerator Wait5s(){
        yield return new WaitForSeconds(5f);
        StartCoroutine(Create());
    }
    
    private IEnumerator Create(){
        while (!(FindObjectOfType<LoginGetDataUser>().ArmasCargadas && FindObjectOfType<LoginGetDataUser>().AccesoriosCargados)) yield return null;
        // The loop above has already waited for both flags, so this check always passes.
        if(FindObjectOfType<LoginGetDataUser>().ArmasCargadas && FindObjectOfType<LoginGetDataUser>().AccesoriosCargados){
            info.IniciarJuego();
            PlayerConfig.getIns().info = info;
            
            PlayerConfig.getIns().consecutiveWins = 0;
            PlayerConfig.getIns().consecutiveLooses = 0;

            PlayerConfig.getIns().usuarioNombre = FindObjectOfType<LoginGetDataUser>().getUsername();
            yield return StartCoroutine(PlayerConfig.getIns().usarPer());
            // Allows one incoming connection on port 25002, using NAT punch-through when the
            // machine has no public address.
            var error = Network.InitializeServer(1, 25002, !Network.HavePublicAddress());
            
            // On any error no host is registered and the routine ends.
            if (error == NetworkConnectionError.NoError)
            {
                string pers = string.Empty;
                switch (info.id_personaje)
                {
                    case 1:
                        pers = "Foca";
                        PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Foca;
                        break;
                    case 2:
                        pers = "Tako";
                        PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Tako;
                        break;
                    case 3:
                        pers = "Perro";
                        PlayerConfig.getIns().selectedPlayer = PlayerAvatar.Perro;
                        break;
                }
                // The username becomes the game name and pers the comment that OnGUI shows as the
                // host's character; pers stays empty for an unmapped id.
                MasterServer.RegisterHost("MelroRex", FindObjectOfType<LoginGetDataUser>().getUsername(), pers);
            }
        }
    }
}
