/*
 * Tracks one player's hit points and takes the player out of play when they run out. Each
 * collision with an object tagged "AttackTile" costs one point and updates the number sprite; at
 * zero the player goes to layer 7, is marked 0 in the static lifePlayers array and is moved off
 * the board.
 */
using UnityEngine;
using UnityEngine.UI;

public class Attack : MonoBehaviour
{
    [SerializeField]
    private GameObject PlayerText;
    [SerializeField]
    public int Hp = 5;
    [SerializeField]
    public int PlayerNumber;
    [SerializeField]
    private Image PLHP;
    [SerializeField]
    private Sprite[] NUM;

    public static int[] lifePlayers = { 1, 1, 1, 1 };

    private AudioSource audioSource;
    public AudioClip attack;



    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        // NUM is indexed by the point count, which never drops below 0, so it needs Hp+1 sprites,
        // six for the default of 5.
        PLHP.sprite = NUM[Hp];
    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "AttackTile")
        {
            audioSource.PlayOneShot(attack);
            if (Hp > 0)
            {
                Hp--;
            }
            PLHP.sprite = NUM[Hp];
            if (Hp <= 0)
            {
                if (gameObject.layer != 7)
                {
                    gameObject.layer = 7;
                    lifePlayers[PlayerNumber] = 0;
                    TurnController.NowPlayer--;

                    transform.position = new Vector3(-1, -1, 0);
                    PlayerText.SetActive(false);

                    transform.position = new Vector3(10, 10, 0);
                }
            }
        }


    }
}
