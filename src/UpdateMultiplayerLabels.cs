/*
 * Copies the player fields from UserInfo into seven labels on every frame, adding text after the
 * counts and showing fixed captions for the favorite weapon and character.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateMultiplayerLabels : MonoBehaviour
{
    public Text username, conquistas, derrotas, armaFavorita, personajeFavorito, diamantes, oro;
    public UserInfo lgdu;
    // Use this for initialization
    void Start()
    {
    }
    public UpdateMultiplayerLabels()
    { }

    // Update is called once per frame
    void Update()
    {
        username.text =lgdu.username;
        conquistas.text = lgdu.conquistas + " Conquistas!!!";
        derrotas.text = lgdu.derrotas + " Derrotas!!!";
        // Fixed captions; the favorite values themselves are not shown.
        armaFavorita.text = "Arma Favorita" ;
        personajeFavorito.text = "Personaje Favorito";
        diamantes.text = lgdu.diamantes;
        oro.text = lgdu.oro;
    }

}
