/*
 * Shows the winning player's sprite on the clear screen and loads the title scene when clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClearButton : MonoBehaviour
{
    [SerializeField]
    private Sprite[] Players;
    [SerializeField]
    private Image Winner;

    private int winPlayer;

    private AudioSource audioSource;
    public AudioClip OP;
    public AudioClip ED;
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // ED plays once when this object starts.
        audioSource.PlayOneShot(ED);
    }

    // Update is called once per frame
    void Update()
    {
        if (SceneManager.GetActiveScene().name == "ClearScene")
        {
            PlayerName();
        }
    }

    public void OnClick()
    {
        SceneManager.LoadScene("TitleScene");
        audioSource.PlayOneShot(OP);

    }

    public void PlayerName()
    {
        // Picks the highest index still marked 1 in Attack.lifePlayers; if none is marked,
        // winPlayer keeps its earlier value, 0 at first.
        for (int x = 0; x < 4; x++)
        {
            if (Attack.lifePlayers[x] == 1)
            {
                winPlayer = x;
            }
        }

        Winner.sprite = Players[winPlayer];
    }

}
