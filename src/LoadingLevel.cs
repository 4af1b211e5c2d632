/*
 * Picks the next scene from PlayerConfig's action string when this object wakes and starts loading
 * it. A Create action picks by the selected avatar; any other action except Menu and Asteroide
 * picks by the avatar name inside the string, such as "Connect Tako" set by MainMenu. levelToload
 * records the choice as 1 Atlantis, 2 Pascua, 3 Sahara or 4 Asteroide, which LoadLevel turns back
 * into a scene after LoadBundle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LoadingLevel : MonoBehaviour 
{
	public Text debugText;

    WWW w;
    /// <summary>
    /// 0 means no choice; LoadLevel then loads nothing.
    /// </summary>
    int levelToload = 0;
    string serverName;
    string URLBase = string.Empty;

	void Awake()
	{
        if (PlayerConfig.getIns().action == "Create")
        {
            if (PlayerConfig.getIns().selectedPlayer == PlayerAvatar.Foca)
            {
                levelToload = 1;
                Application.LoadLevelAsync("Atlantis");
            }

            if (PlayerConfig.getIns().selectedPlayer == PlayerAvatar.Tako)
            {
                levelToload = 2;
                Application.LoadLevelAsync("Pascua");
            }

            if (PlayerConfig.getIns().selectedPlayer == PlayerAvatar.Perro)
            {
                levelToload = 3;
                Application.LoadLevelAsync("Sahara");
            }
        }
        else if (PlayerConfig.getIns().action != "Menu" && PlayerConfig.getIns().action != "Asteroide")
        {
            // These are separate checks, so an action naming two avatars starts two loads and the
            // last match sets levelToload.
            if (PlayerConfig.getIns().action.Contains("Tako"))
            {
                levelToload = 2;
                Application.LoadLevelAsync("Pascua");
            }

            if (PlayerConfig.getIns().action.Contains("Foca"))
            {
                levelToload = 1;
                Application.LoadLevelAsync("Atlantis");
            }

            if (PlayerConfig.getIns().action.Contains("Perro"))
            {
                levelToload = 3;
                Application.LoadLevelAsync("Sahara");
            }
		}
        else if(PlayerConfig.getIns().action == "Menu")
        {
            // Menu is loaded synchronously, unlike the other branches.
            Application.LoadLevel("Retos");
        }
        else if (PlayerConfig.getIns().action == "Asteroide")
        {
            levelToload = 4;
            Application.LoadLevelAsync("Asteroide");
        }
	}
    
    IEnumerator LoadBundle(string name)
    {
        // Version 1 lets a bundle already cached under that version be reused instead of
        // downloaded.
        w = WWW.LoadFromCacheOrDownload(URLBase + name + ".unity3d", 1);
        
        yield return w;

        AssetBundle bundle = w.assetBundle;
        yield return bundle;

        LoadLevel();
    }

    void LoadLevel()
    {
        switch (levelToload)
        {
            case 1:
                Application.LoadLevel("Atlantis");
                break;

            case 2:
                Application.LoadLevel("Pascua");
                break;

            case 3:
                Application.LoadLevel("Sahara");
                break;

            case 4:
                Application.LoadLevel("Asteroide");
                break;
        }
    }
}
