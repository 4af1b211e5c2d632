using UnityEngine;
using UnityEngine.UI;
using GAF;
using GAF.Assets;
using GAF.Managers;

/// <summary>
/// Copies the coin and diamond texts every frame so the two displays match.
/// </summary>
public class UpdateCredits : MonoBehaviour
{
    public Text coinFrom;
    public Text diamondsFrom;

    public Text coinTo;
    public Text diamondsTo;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        coinTo.text = coinFrom.text;
        diamondsTo.text = diamondsFrom.text;
    }
}
