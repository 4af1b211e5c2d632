/*
 * Holds the logged-in player's data and the shop catalogs, filled from plain-text server replies
 * split on '|' and '-'. Start fetches the weapon, accessory and ranking lists. loadSesion stores
 * the player id on success and calls getData, whose parsed reply starts the ownership checks and
 * notifies UserInfo. Each ownership check waits until its catalog list is non-empty, because the
 * flag list is sized from it. Each then sets ArmasCargadas or AccesoriosCargados, so later getData
 * calls skip it, while comproArma and comproAcc update a single flag after a purchase.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class LoginGetDataUser : MonoBehaviour {
	public String json;
	public Login login;
	public UserInfo uf;
	/// <summary>
	/// Stays "-1" until a login succeeds; "-1" is also the reply LoadingSesion treats as refusal.
	/// </summary>
	public String playerid = "-1";
	
	
	
	String username;
	String conquistas;
	String invasiones;
	String derrotas;
	String diamantes;
	String oro;
    String armaPreferida;
    String id_armaPref;
    String personajePreferido;
    String id_personajePref;
    public bool ArmasCargadas;
    public bool AccesoriosCargados;
    public bool UserRanking;
    public List<String> armas;
    public List<String> accesorios;
    public List<bool> boolAcc;
    public List<String> armasProob;
    public List<bool> armasProobBool;
    public List<Sprite> armasSiluetaPref;
    public List<Sprite> personajeSiluetaPref;
    public List<Sprite> ArmasCompras;
    public List<Sprite> AccesoriosCompras;
    public List<String> UsersRankingData;
	public LoadTienda ltienda;
    /// <summary>
    /// Four flags, all set true in Start; SalirJuegoButton saves them by position as sonido,
    /// musica, intro and fullscreen.
    /// </summary>
    public List<bool> Settings;

    // Use this for initialization
    void Start () {
        StartCoroutine(getDBArmList());
        StartCoroutine(getDBAccList());
        StartCoroutine(getDataRanking());
        Settings.Add(true);
        Settings.Add(true);
        Settings.Add(true);
        Settings.Add(true);
    }
    // Update is called once per frame
    void Update () {
	}
    IEnumerator getDBAccList()
    {
        WWW w = new WWW("http://game-server.example:8080/ListAcc?format=json");
        yield return w;
        yield return new WaitForSeconds(0.5f);
        // The first and last pieces are dropped, so "a|b|c|d" adds b and c. The list is appended
        // to, never cleared.
        char[] sep = { '|' };
        string[] acctemp = w.text.Split(sep);
        for (int i = 1; i < acctemp.Length - 1; i++)
        {
            accesorios.Add(acctemp[i]);
        }
    }
    IEnumerator getDBArmList()
    {
        WWW w = new WWW("http://game-server.example:8080/ListArmas?format=json");
        yield return w;
        yield return new WaitForSeconds(0.5f);
        char[] sep = { '|' };
        string[] armastemp = w.text.Split(sep);
        // Same trimming as the accessory list: "a|b|c|d" yields b and c.
        for (int i = 1; i < armastemp.Length - 1; i++)
        {
            armas.Add(armastemp[i]);
        }
    }


    IEnumerator getDataRanking()
    {
        WWW w = new WWW("http://game-server.example:8080/getRankingData/?format=json");
        yield return w;
        yield return new WaitForSeconds(0.5f);
        // Split on '-'; at most 11 entries are kept and the last piece is always dropped, so a
        // 5-piece reply keeps 4. UserRanking becomes true even if nothing was added.
        char[] sep = { '-' };
        string[] userDatatemp = w.text.Split(sep);
        for (int i = 0; i < 11 && i < userDatatemp.Length - 1; i++)
        {
            UsersRankingData.Add(userDatatemp[i]);
        }
        UserRanking = true;
    }

    public IEnumerator loadSesion(String username, String password){
		WWW w = new WWW("http://game-server.example:8080/LorritiaLogin/"+Uri.EscapeDataString(username)+"/"+Uri.EscapeDataString(password) + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.01f);
		// A network error and a "-1" reply (checked in LoadingSesion) both end in login.refused.
		if (w.isDone && string.IsNullOrEmpty(w.error)) {
			LoadingSesion (w.text);
		} else {
			login.refused();
		}
	}
	public IEnumerator getData(string playerId){
		WWW w = new WWW ("http://game-server.example:8080/getUserData/" + playerId + "?format=json");
		yield return w;
		yield return new WaitForSeconds (0.01f);
        // The reply text is parsed without an error check.
        if (w.isDone)
        {
            getDataUser(w.text);
        }
	}
    IEnumerator comprobarAccesorio()
    {
        // Cleared before the request so the flags are rebuilt from scratch.
        boolAcc.Clear();
        WWW w = new WWW("http://game-server.example:8080/comprobarAccesorios/" + playerid + "?format=json");
        yield return w;
        while (accesorios.Count == 0) yield return null;
        char[] sep = { '-' };
        char[] sep2 = { '|' };
        string[] accdata = w.text.Split(sep);
        foreach (string accvalue in accesorios)
        {
            boolAcc.Add(false);
        }
        foreach (string item in accdata)
        {
            // Pieces containing a double quote are skipped; the rest are read as a|n with n a
            // 1-based accessory number, so a|3 sets boolAcc[2].
            if (!item.Contains('"'.ToString()))
            {
                String[] boolAccData = item.Split(sep2);
                boolAcc[Convert.ToInt32(boolAccData[1]) - 1] = true;

            }
        }
        this.AccesoriosCargados = true;
    }


    public IEnumerator comprobarArmas()
    {
        armasProob.Clear();
        armasProobBool.Clear();
        WWW w = new WWW("http://game-server.example:8080/comprobarArmas/" + playerid + "?format=json");
        yield return w;
        while (armas.Count == 0) yield return null;
        char[] sep = { '-' };
        string[] armadata = w.text.Split(sep);
        foreach (string item in armadata)
        {
            if (!item.Contains('"'.ToString()))
            {
                armasProob.Add(item);
            }
        }

        // The <= makes the flag list one longer than armas, so it can be indexed by weapon numbers
        // from 0 to armas.Count.
        for(int i = 0; i <= armas.Count;i++)
        {
            armasProobBool.Add(false);
        }

        foreach (string item in armasProob)
        {
            char[] sep2 = { '|' };
            String[] armaValue = item.Split(sep2);
            // Each piece is a|id|flag; only a flag of "1" marks ownership, so a|4|1 sets
            // armasProobBool[4] to true and a|4|0 leaves it false.
            int idArma = Convert.ToInt32(armaValue[1]);
            bool boolArma = false;
            if (armaValue[2] == "1")
            {
                boolArma = true;
            }
            armasProobBool[idArma] = boolArma;
        }

        // Slots 0 and 9 are forced true, whatever the reply says.
        armasProobBool[0] = true;
        armasProobBool[9] = true;



        ArmasCargadas = true;
    }

    public IEnumerator comproArma(int id,string armaname)
    {
        WWW w = new WWW("http://game-server.example:8080/comprobarArma/"+playerid+"/"+ armaname + "?format=json");
        yield return w;
        yield return new WaitForSeconds(0.01f);
        // Writes at id + 1, the same offset ComprarArma reads with; the reply must be a boolean
        // word.
        armasProobBool[id + 1] = System.Convert.ToBoolean(w.text);
        ArmasCargadas = true;
    }
    public IEnumerator comproAcc(int id, string accname)
    {
        WWW w = new WWW("http://game-server.example:8080/comprobarAccesorio/" + playerid + "/" + accname + "?format=json");
        yield return w;
        yield return new WaitForSeconds(0.01f);
        // Accessory flags use the catalog position directly, with no offset.
        boolAcc[id] = System.Convert.ToBoolean(w.text);
        AccesoriosCargados = true;
    }


    void LoadingSesion(String Json){
		json = Json;

		// A successful reply is the player id itself; "-1" means refused.
		if (Json != "-1") {
			playerid=json;
			StartCoroutine(getData(Json));
			// loginConfirmed is only called when the Login component is active and enabled.
			if(login.isActiveAndEnabled){
				login.loginConfirmed ();
			}
		} else {
			login.refused();
		}
	}
	void getDataUser(string Json){
		char[] sep = { '|' };
		// Field 0 is ignored and fields 1 to 10 are stored in order, with the last one losing its
		// final character; fewer than 11 pieces make the indexing throw.
		String[] userData = Json.Split (sep);
		username = userData [1];
		conquistas = userData[2];
		invasiones = userData[3];
		derrotas = userData[4];
		diamantes = userData[5];
		oro = userData[6];
		armaPreferida = userData[7];
		id_armaPref = userData[8];
		personajePreferido = userData[9];
		id_personajePref = (userData[10]).Remove((userData[10]).Length-1);		                    
        // The ownership checks start only while their loaded flag is false; after that, getData
        // only refreshes the player fields.
        if (!this.AccesoriosCargados)
        {
            StartCoroutine(comprobarAccesorio());
        }
        if (!this.ArmasCargadas)
        {
            StartCoroutine(comprobarArmas());
        }
        // UserInfo is notified after all fields are stored.
        uf.dataUpdate ();
	}




	public string getUsername(){
		return this.username;
	}
	public string getDerrotas(){
		return this.derrotas;
	}

	public string getConquistas(){
		return this.conquistas;
	}

	public string getInvasiones(){
		return this.invasiones;
	}

	public string getDiamante(){
		return diamantes;
	}

	public string getOro(){
		return this.oro;
	}

	public string getIdplayer(){
		return playerid;
	}
    public string getarmaPreferida()
    {
        return this.armaPreferida;
    }
    public string getId_armaPref()
    {
        return this.id_armaPref;
    }
    public string getPersonajePreferido()
    {
        return this.personajePreferido;
    }
    public string getId_personajePref()
    {
        return this.id_personajePref;
    }

    public Sprite getArmaSiluetaPref()
    {

        int index = -1;
        // Linear search in which the last match wins; armasSiluetaPref must line up with armas. No
        // match returns null.
        for (int i=0; i < this.armas.Count ; i++)
        {
            if (armaPreferida == armas[i])
            {
                index = i;
            }
        }
        if (index != -1)
        {
            return armasSiluetaPref[index];
        }
        else
        {
            return null;
        }
    }
    public Sprite getPersonajeSiluetaPreferido()
    {
        Sprite value = personajeSiluetaPref[0];
        // Three names map to sprites 0 to 2; any other value, null included, falls back to sprite
        // 0.
        switch (this.personajePreferido)
        {
            case "Foca":
                value = personajeSiluetaPref[0];
                break;
            case "Perrote":
                value = personajeSiluetaPref[1];
                break;
            case "Tako":
                value = personajeSiluetaPref[2];
                break;
            default:
                value = personajeSiluetaPref[0];
                break;
        }
        return value;
    }

  
}
