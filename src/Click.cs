/*
 * Runs the turn loop of the board game from mouse clicks. A round has an attack phase, where
 * TurnController.attack names the player choosing target tiles and turn is 0, and a move phase,
 * where turn names the player stepping one square and attack is 0. Each frame Update skips
 * eliminated players 1 and 2 at the start of the attack phase, then raycasts a left click and
 * routes it to attackchenger or moveturnchenger. Those store targets in the AttackXn fields, move
 * pieces, add MP on Botton, check Rocks positions and set the Turns and Players images to show who
 * acts next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Click : MonoBehaviour
{
    /// <summary>
    /// Target tiles chosen in the attack phase, two per player. (-1,-1) marks no choice; it lies
    /// outside the grid Ground builds at its default size, where cells start at 0.
    /// </summary>
    public Vector2 AttackA1 = new Vector2(-1, -1);
    public Vector2 AttackA2 = new Vector2(-1, -1);
    public Vector2 AttackB1 = new Vector2(-1, -1);
    public Vector2 AttackB2 = new Vector2(-1, -1);

    public Vector2 AttackC1 = new Vector2(-1, -1);
    public Vector2 AttackC2 = new Vector2(-1, -1);
    public Vector2 AttackD1 = new Vector2(-1, -1);
    public Vector2 AttackD2 = new Vector2(-1, -1);

    private Color alpha = new Color(0, 0, 0, 0.01f);

    /// <summary>
    /// Piece objects; a piece on layer 7 has been eliminated by Attack and is skipped in both
    /// phases.
    /// </summary>
    [SerializeField]
    public GameObject Player1;
    [SerializeField]
    public GameObject Player2;
    [SerializeField]
    public GameObject Player3;
    [SerializeField]
    public GameObject Player4;
    [SerializeField]
    private TurnController turncontroller;
    [SerializeField]
    private GameObject Text1;
    [SerializeField]
    private GameObject Text2;
    [SerializeField]
    private GameObject Text3;
    [SerializeField]
    private GameObject Text4;

    [SerializeField]
    private TextMeshProUGUI notMove;

    /// <summary>
    /// Phase and player indicators: turn[0] is shown when an attack pick comes next and turn[1]
    /// when a move comes next, and player[i] stands for player i+1.
    /// </summary>
    [SerializeField]
    private Image Turns;
    [SerializeField]
    private Image Players;
    [SerializeField]
    private Sprite[] turn;
    [SerializeField]
    private Sprite[] player;

    [SerializeField]
    private GameObject cantMove;

    private AudioSource audioSource;
    public AudioClip beep;

    /// <summary>
    /// Both components come from the object named "Botton"; the first three entries of
    /// rocks.rockstance are squares no piece may move onto.
    /// </summary>
    Botton botton;
    Rocks rocks;

    private int start;

    /// <summary>
    /// Set to true after every accepted move; nothing in this class sets it back to false.
    /// </summary>
    public bool turnchekker = false;

    GameObject clickedGameObject;
    private Vector3 ClickPosition;
    private Vector3 PlayerPos;

    // Start is called before the first frame update
    void Start()
    {
        positionchenger();
        StartAttack();
        audioSource = GetComponent<AudioSource>();
        botton = GameObject.Find("Botton").GetComponent<Botton>();
        rocks = GameObject.Find("Botton").GetComponent<Rocks>();
    }

    // Update is called once per frame
    void Update()
    {
        // The attack counter is read from the TurnController on this same object, fetched again
        // each frame.
        var controller = GetComponent<TurnController>();
        // Skips eliminated players at the start of the attack phase. The two checks run in order
        // within one frame, so with players 1 and 2 both out, attack goes 1 to 2 to 3 and the
        // display ends on player 3 (player[2]).
        if (Player1.layer == 7 && controller.attack == 1)
        {
            Turns.sprite = turn[0];
            Players.sprite = player[1];
            controller.attack++;
        }
        if (Player2.layer == 7 && controller.attack == 2)
        {
            Turns.sprite = turn[0];
            Players.sprite = player[2];
            controller.attack++;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Cleared first so a click that hits nothing leaves no stale target.
            clickedGameObject = null;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit2D hit2D = Physics2D.Raycast(ray.origin, ray.direction);
            if (hit2D)
            {

                clickedGameObject = hit2D.transform.gameObject;

                // Clicks count only in a clear phase: attack picks when turn is 0 and attack is
                // set, moves when turn is set and attack is 0; any other mix is ignored.
                if (turncontroller.turn == 0 && controller.attack > 0)
                {
                    attackchenger();
                }
                else if (turncontroller.turn >= 1 && controller.attack == 0)
                {
                    moveturnchenger();
                }

            }
        }
    }

    //攻撃の初期化を開始します。
    public void StartAttack()
    {
        // Resets all eight targets to the unset value; called once from Start here.
        AttackA1 = new Vector2(-1, -1);
        AttackA2 = new Vector2(-1, -1);
        AttackB1 = new Vector2(-1, -1);
        AttackB2 = new Vector2(-1, -1);
        AttackC1 = new Vector2(-1, -1);
        AttackC2 = new Vector2(-1, -1);
        AttackD1 = new Vector2(-1, -1);
        AttackD2 = new Vector2(-1, -1);
    }

    /// <summary>
    /// Seats the pieces for TurnController.MaxPlayer players: 1 and 2 on (2,0) and (2,4), 3 on
    /// (0,2), 4 on (4,2), the middles of the four edges of the default 5x5 board. It also rewrites
    /// Attack.lifePlayers, since that array is static and keeps the previous game's results; seats
    /// beyond the player count are marked 0 so ClearButton cannot pick them. Any count other than
    /// 2, 3 or 4 changes nothing.
    /// </summary>
    private void positionchenger()
    {
        if (TurnController.MaxPlayer == 2)
        {
            Player1.transform.position = new Vector3(2, 0, 0);
            Player2.transform.position = new Vector3(2, 4, 0);
            Attack.lifePlayers[0] = 1;
            Attack.lifePlayers[1] = 1;
            Attack.lifePlayers[2] = 0;
            Attack.lifePlayers[3] = 0;

            Text1.SetActive(true);
            Text2.SetActive(true);
            Text3.SetActive(false);
            Text4.SetActive(false);

            Player3.SetActive(false);
            Player4.SetActive(false);
            start++;
        }
        else if (TurnController.MaxPlayer == 3)
        {
            Player1.transform.position = new Vector3(2, 0, 0);
            Player2.transform.position = new Vector3(2, 4, 0);
            Player3.transform.position = new Vector3(0, 2, 0);
            Attack.lifePlayers[0] = 1;
            Attack.lifePlayers[1] = 1;
            Attack.lifePlayers[2] = 1;
            Attack.lifePlayers[3] = 0;

            Text1.SetActive(true);
            Text2.SetActive(true);
            Text3.SetActive(true);
            Text4.SetActive(false);

            Player4.SetActive(false);
            start++;

        }
        else if (TurnController.MaxPlayer == 4)
        {
            Player1.transform.position = new Vector3(2, 0, 0);
            Player2.transform.position = new Vector3(2, 4, 0);
            Player3.transform.position = new Vector3(0, 2, 0);
            Player4.transform.position = new Vector3(4, 2, 0);
            Attack.lifePlayers[0] = 1;
            Attack.lifePlayers[1] = 1;
            Attack.lifePlayers[2] = 1;
            Attack.lifePlayers[3] = 1;

            Text1.SetActive(true);
            Text2.SetActive(true);
            Text3.SetActive(true);
            Text4.SetActive(true);
            start++;

        }
    }

    /// <summary>
    /// Handles a move-phase click for the player named by controller.turn. A move is accepted only
    /// onto one of the eight squares around the piece, diagonals included, that holds no other
    /// piece and none of the first three rock positions; a refused click shows the cantMove prompt,
    /// beeps and leaves turn unchanged, so the same player clicks again. An accepted move adds one
    /// MP up to 10, moves the piece, sets the indicators for the next actor and raises turnchekker.
    /// </summary>
    private void moveturnchenger()
    {
        var controller = GetComponent<TurnController>();

        switch (controller.turn)
        {
            case 1:
                PlayerPos = Player1.transform.position;
                ClickPosition = clickedGameObject.transform.position;
                // Both offsets must lie in -1..1. Example: piece at (2,0) and click at (3,1) give
                // offsets 1 and 1 and pass; a click at (4,0) gives an x offset of 2 and is
                // refused.
                if (ClickPosition.x - PlayerPos.x <= 1 && ClickPosition.y - PlayerPos.y <= 1)
                {
                    if (-1 <= ClickPosition.x - PlayerPos.x && -1 <= ClickPosition.y - PlayerPos.y)
                    {
                        // The piece's own square counts as occupied, so standing still is not a
                        // move. Eliminated pieces sit at (10,10,0), off the board, so they never
                        // block.
                        if (ClickPosition == Player2.transform.position || ClickPosition == Player3.transform.position || ClickPosition == Player4.transform.position ||
                            ClickPosition == PlayerPos || ClickPosition == rocks.rockstance[0] || ClickPosition == rocks.rockstance[1] || ClickPosition == rocks.rockstance[2])
                        {
                            StartCoroutine(CantMove());
                            audioSource.PlayOneShot(beep);
                        }
                        else
                        {
                            // Default display for the next actor, a move by player 2; replaced
                            // below when player 2 is out.
                            Turns.sprite = turn[1];

                            Players.sprite = player[1];
                            // MP is capped at 10, the highest value Botton's number sprites are
                            // indexed by.
                            if (botton.MP1 < 10)
                            {
                                botton.MP1++;
                            }

                            Player1.transform.position = clickedGameObject.transform.position;
                            // Skips eliminated players after player 1: turn is advanced once per
                            // eliminated player in a row and the display shows the next living
                            // one. With player 2 out and 3 in, turn goes 1 to 2 and player 3
                            // (player[2]) is shown; with both out, turn goes 1 to 3 and player 4
                            // is shown.
                            if (Player2.layer == 7)
                            {
                                if (Player3.layer == 7)
                                {
                                    controller.turn += 2;
                                    Turns.sprite = turn[1];
                                    Players.sprite = player[3];
                                }
                                else
                                {
                                    controller.turn++;
                                    Turns.sprite = turn[1];
                                    Players.sprite = player[2];
                                }
                            }
                            turnchekker = true;
                        }
                    }
                    else
                    {
                        StartCoroutine(CantMove());
                        audioSource.PlayOneShot(beep);
                    }
                }
                else
                {
                    StartCoroutine(CantMove());
                    audioSource.PlayOneShot(beep);
                }
                break;

            case 2:
                PlayerPos = Player2.transform.position;
                ClickPosition = clickedGameObject.transform.position;
                if (ClickPosition.x - PlayerPos.x <= 1 && ClickPosition.y - PlayerPos.y <= 1)
                {
                    if (-1 <= ClickPosition.x - PlayerPos.x && -1 <= ClickPosition.y - PlayerPos.y)
                    {
                        if (ClickPosition == Player1.transform.position || ClickPosition == Player3.transform.position || ClickPosition == Player4.transform.position ||
                            ClickPosition == PlayerPos || ClickPosition == rocks.rockstance[0] || ClickPosition == rocks.rockstance[1] || ClickPosition == rocks.rockstance[2])
                        {
                            StartCoroutine(CantMove());
                            audioSource.PlayOneShot(beep);
                        }
                        else
                        {
                            if (botton.MP2 < 10)
                            {
                                botton.MP2++;
                            }
                            Player2.transform.position = clickedGameObject.transform.position;
                            // In a two-player game player 2 moves last, so the display returns to
                            // the attack phase for player 1.
                            if (TurnController.MaxPlayer == 2)
                            {
                                Turns.sprite = turn[0];
                                Players.sprite = player[0];
                                turnchekker = true;
                            }
                            else
                            {
                                // Player 3 is out. If player 4 is out too, turn jumps to 4 and the
                                // attack phase for player 1 is shown.
                                if (Player3.layer == 7)
                                {
                                    if (Player4.layer == 7)
                                    {
                                        Turns.sprite = turn[0];
                                        Players.sprite = player[0];
                                        controller.turn = 4;
                                        turnchekker = true;
                                    }
                                    else
                                    {
                                        // Chosen by player count: with 3 players the move phase is
                                        // over and the attack for player 1 is shown (turn[0],
                                        // player[0]); with 4 it is player 4's move (turn[1],
                                        // player[3]). turn goes 2 to 3 in both cases.
                                        Turns.sprite = turn[TurnController.MaxPlayer == 3 ? 0 : 1];
                                        Players.sprite = player[TurnController.MaxPlayer == 3 ? 0 : 3];
                                        controller.turn++;
                                        turnchekker = true;
                                    }
                                }
                                else
                                {

                                    // Player 3 is in and moves next; turn is not changed here.
                                    Turns.sprite = turn[1];
                                    Players.sprite = player[2];
                                    turnchekker = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        StartCoroutine(CantMove());
                        audioSource.PlayOneShot(beep);
                    }
                }
                else
                {
                    StartCoroutine(CantMove());
                    audioSource.PlayOneShot(beep);
                }
                break;

            case 3:
                PlayerPos = Player3.transform.position;
                ClickPosition = clickedGameObject.transform.position;
                if (ClickPosition.x - PlayerPos.x <= 1 && ClickPosition.y - PlayerPos.y <= 1)
                {
                    if (-1 <= ClickPosition.x - PlayerPos.x && -1 <= ClickPosition.y - PlayerPos.y)
                    {

                        if (ClickPosition == Player1.transform.position || ClickPosition == Player2.transform.position || ClickPosition == Player4.transform.position ||
                            ClickPosition == PlayerPos || ClickPosition == rocks.rockstance[0] || ClickPosition == rocks.rockstance[1] || ClickPosition == rocks.rockstance[2])
                        {
                            StartCoroutine(CantMove());
                            audioSource.PlayOneShot(beep);
                        }
                        else
                        {
                            if (botton.MP3 < 10)
                            {
                                botton.MP3++;
                            }
                            Player3.transform.position = clickedGameObject.transform.position;
                            // In a three-player game player 3 is the last mover, so the next actor
                            // is the first attacker: player 1, or player 2 when player 1 is out.
                            if (TurnController.MaxPlayer == 3)
                            {
                                if (Player1.layer == 7)
                                {
                                    Turns.sprite = turn[0];
                                    Players.sprite = player[1];
                                    // In a three-player game with player 1 out, TurnCounter starts
                                    // the attack phase at player 2.
                                    turnchekker = true;
                                }
                                else
                                {
                                    Turns.sprite = turn[0];
                                    Players.sprite = player[0];
                                    turnchekker = true;
                                }
                            }
                            else
                            {
                                // Four players with player 4 out: turn goes 3 to 4 and the attack
                                // phase is shown for player 1, or for player 2 if player 1 is out.
                                if (Player4.layer == 7)
                                {
                                    if (Player1.layer == 7)
                                    {
                                        Turns.sprite = turn[0];
                                        Players.sprite = player[1];
                                        controller.turn++;
                                        turnchekker = true;
                                    }
                                    else
                                    {
                                        Turns.sprite = turn[0];
                                        Players.sprite = player[0];
                                        controller.turn++;
                                        turnchekker = true;
                                    }
                                }
                                else
                                {
                                    // Player 4 is in and moves next.
                                    Turns.sprite = turn[1];
                                    Players.sprite = player[3];
                                    turnchekker = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        StartCoroutine(CantMove());
                        audioSource.PlayOneShot(beep);
                    }
                }
                else
                {
                    StartCoroutine(CantMove());
                    audioSource.PlayOneShot(beep);
                }
                break;

            case 4:
                PlayerPos = Player4.transform.position;
                ClickPosition = clickedGameObject.transform.position;
                if (ClickPosition.x - PlayerPos.x <= 1 && ClickPosition.y - PlayerPos.y <= 1)
                {
                    if (-1 <= ClickPosition.x - PlayerPos.x && -1 <= ClickPosition.y - PlayerPos.y)
                    {
                        if (ClickPosition == Player1.transform.position || ClickPosition == Player2.transform.position || ClickPosition == Player3.transform.position ||
                            ClickPosition == PlayerPos || ClickPosition == rocks.rockstance[0] || ClickPosition == rocks.rockstance[1] || ClickPosition == rocks.rockstance[2])
                        {
                            StartCoroutine(CantMove());
                            audioSource.PlayOneShot(beep);
                        }
                        else
                        {
                            if (botton.MP4 < 10)
                            {
                                botton.MP4++;
                            }
                            Player4.transform.position = clickedGameObject.transform.position;
                            // Player 4 is the last mover of a round. Eliminated players at the
                            // front of the attack order are skipped by raising attack: by 2 when
                            // players 1 and 2 are out, showing player 3, and by 1 when only player
                            // 1 is out, showing player 2.
                            if (Player1.layer == 7)
                            {
                                if (Player2.layer == 7)
                                {
                                    Turns.sprite = turn[0];
                                    Players.sprite = player[2];
                                    controller.attack += 2;
                                }
                                else
                                {
                                    Turns.sprite = turn[0];
                                    Players.sprite = player[1];
                                    controller.attack++;
                                }
                            }
                            else
                            {
                                // Player 1 is in and attacks first; attack is left unchanged.
                                Turns.sprite = turn[0];
                                Players.sprite = player[0];
                            }
                            turnchekker = true;
                        }
                    }
                    else
                    {
                        StartCoroutine(CantMove());
                        audioSource.PlayOneShot(beep);
                    }
                }
                else
                {
                    StartCoroutine(CantMove());
                    audioSource.PlayOneShot(beep);
                }
                break;
        }
    }
    /// <summary>
    /// Handles an attack-phase click for the player named by controller.attack, storing the clicked
    /// square as a target. A player whose MaxAttack counter is above 1 (raised through Botton)
    /// picks twice: the first click fills the X1 field and lowers the counter, the next fills X2
    /// and hands over. Example: MaxAttackA 2, first click sets AttackA1 and makes it 1, second
    /// click sets AttackA2 and moves attack on. At 1 or below only X2 is filled. The last attacker
    /// sets attack to 0 and turn to the first living mover, starting the move phase.
    /// </summary>
    private void attackchenger()
    {
        var controller = GetComponent<TurnController>();
        switch (controller.attack)
        {
            case 1:
                if (controller.MaxAttackA > 1)
                {
                    AttackA1 = clickedGameObject.transform.position;
                    controller.MaxAttackA--;
                }
                else
                {
                    Turns.sprite = turn[0];
                    Players.sprite = player[1];
                    // AttackA2 is the player's final pick; attack moves to 2, or past eliminated
                    // players 2 and 3.
                    AttackA2 = clickedGameObject.transform.position;
                    controller.attack++;
                    // Player 2 is out: with player 3 also out attack goes 2 to 4 and player 4 is
                    // shown, otherwise 2 to 3 and player 3 is shown.
                    if (Player2.layer == 7)
                    {
                        if (Player3.layer == 7)
                        {
                            controller.attack += 2;
                            Turns.sprite = turn[0];
                            Players.sprite = player[3];
                        }
                        else
                        {
                            controller.attack++;
                            Turns.sprite = turn[0];
                            Players.sprite = player[2];
                        }
                    }
                }
                break;
            case 2:
                if (controller.MaxAttackB > 1)
                {
                    AttackB1 = clickedGameObject.transform.position;
                    controller.MaxAttackB--;
                }
                else
                {
                    // With two players, player 2 attacks last: attack is reset to 0 and turn set
                    // to 1, starting the move phase with player 1.
                    if (TurnController.MaxPlayer == 2)
                    {
                        Turns.sprite = turn[1];
                        Players.sprite = player[0];
                        AttackB2 = clickedGameObject.transform.position;
                        controller.attack = 0;
                        controller.turn = 1;
                    }
                    else
                    {
                        Turns.sprite = turn[0];
                        Players.sprite = player[2];
                        AttackB2 = clickedGameObject.transform.position;
                        // attack goes 2 to 3. If player 3 is out, the phase ends when player 4 is
                        // out or there is no player 4 (three players); otherwise attack goes on to
                        // 4.
                        controller.attack++;
                        if (Player3.layer == 7)
                        {
                            if (Player4.layer == 7 || TurnController.MaxPlayer == 3)
                            {
                                Turns.sprite = turn[1];
                                Players.sprite = player[0];
                                controller.attack = 0;
                                controller.turn = 1;
                            }
                            else
                            {
                                Turns.sprite = turn[0];
                                Players.sprite = player[3];
                                controller.attack++;
                            }
                        }
                    }
                }
                break;

            case 3:
                if (controller.MaxAttackC > 1)
                {
                    AttackC1 = clickedGameObject.transform.position;
                    controller.MaxAttackC--;
                }
                else
                {
                    // Three players: player 3 attacks last, and the move phase starts with player
                    // 1, or player 2 when player 1 is out.
                    if (TurnController.MaxPlayer == 3)
                    {
                        if (Player1.layer == 7)
                        {
                            Turns.sprite = turn[1];
                            Players.sprite = player[1];
                            AttackC2 = clickedGameObject.transform.position;
                            controller.attack = 0;
                            controller.turn = 2;
                        }
                        else
                        {
                            Turns.sprite = turn[1];
                            Players.sprite = player[0];
                            AttackC2 = clickedGameObject.transform.position;
                            controller.attack = 0;
                            controller.turn = 1;
                        }
                    }
                    else
                    {
                        // Four players: attack goes 3 to 4; if player 4 is out the phase ends here
                        // the same way as above.
                        Turns.sprite = turn[0];
                        Players.sprite = player[3];
                        AttackC2 = clickedGameObject.transform.position;
                        controller.attack++;
                        if (Player4.layer == 7)
                        {
                            if (Player1.layer == 7)
                            {
                                Turns.sprite = turn[1];
                                Players.sprite = player[1];
                                controller.attack = 0;
                                controller.turn = 2;
                            }
                            else
                            {
                                Turns.sprite = turn[1];
                                Players.sprite = player[0];
                                controller.attack = 0;
                                controller.turn = 1;
                            }
                        }
                    }
                }
                break;

            case 4:
                if (controller.MaxAttackD > 1)
                {
                    AttackD1 = clickedGameObject.transform.position;
                    controller.MaxAttackD--;
                }
                else
                {
                    // Player 4 attacks last. attack briefly becomes 5, but every branch below sets
                    // it back to 0 and picks the first mover: player 1, else player 2, else player
                    // 3 when the ones before are out.
                    Turns.sprite = turn[1];
                    Players.sprite = player[0];
                    AttackD2 = clickedGameObject.transform.position;
                    controller.attack++;
                    if (Player1.layer == 7)
                    {
                        if (Player2.layer == 7)
                        {
                            controller.turn = 3;
                            controller.attack = 0;
                            Turns.sprite = turn[1];
                            Players.sprite = player[2];
                        }
                        else
                        {
                            controller.turn = 2;
                            controller.attack = 0;
                            Turns.sprite = turn[1];
                            Players.sprite = player[1];
                        }
                    }
                    else
                    {
                        controller.attack = 0;
                        controller.turn = 1;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Spawns the cantMove prompt as a child of this object at a fixed point; the coroutine then
    /// waits two seconds and ends without destroying the prompt.
    /// </summary>
    private IEnumerator CantMove()
    {
        Instantiate(cantMove, new Vector3(1.93f, -1, -3), Quaternion.identity, transform);
        yield return new WaitForSeconds(2);
    }

}
