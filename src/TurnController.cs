/*
 * Runs the game's turn cycle every frame. Once NowPlayer falls to 1 or below, it plays ED and
 * loads "ClearScene"; otherwise TurnCounter advances turn whenever Click's turnchekker flag is
 * set, then clears the flag. When turn reaches MaxPlayer, AttackTime spawns AttackColider at
 * Click's eight attack positions, calls StartAttack and schedules every "AttackTile" object for
 * removal. After that, turn becomes 0, raund goes up by one and attack is reset.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TurnController : MonoBehaviour
{
    [SerializeField] public GameObject AttackColider;

    public int MaxAttackA = 1;
    public int MaxAttackB = 1;
    public int MaxAttackC = 1;
    public int MaxAttackD = 1;

    private AudioSource audioSource;
    public AudioClip Main;
    public AudioClip ED;
    /// <summary>
    /// Both default to 2 if no title button set them. MaxPlayer bounds turn, and NowPlayer at 1 or
    /// below ends the game.
    /// </summary>
    public static int MaxPlayer = 2;
    public static int NowPlayer = 2;

    public int turn;
    public int raund;
    public int attack;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(Main);

    }

    // Update is called once per frame
    void Update()
    {

        // This is checked before TurnCounter, and the return skips turn handling in the frame that
        // starts the scene change.
        if(NowPlayer <= 1)
        {

            audioSource.PlayOneShot(ED);
            SceneManager.LoadScene("ClearScene");
            return;
        }

        TurnCounter();
    }
    void TurnCounter()
    {
        Click click = GetComponent<Click>();

        // turn selects the case directly. For example, with MaxPlayer 3, each set flag moves turn
        // from 1 to 2 to 3, and at 3 the case-3 branch finds turn equal to MaxPlayer and runs the
        // attack. turn 0 and values above 4 match no case, and nothing in this class moves turn
        // off 0.
        switch (turn)
        {

            case 1://A 生死×歩き×攻撃×
                if (click.turnchekker == true)
                { //Aの場合以下いずれか
                    turn = turn + 1; //そのターンの行動が終わる
                    click.turnchekker = false; //進んだ後判定消す
                }

                break;

            case 2://B 生死○歩き×攻撃×

                if (click.turnchekker == true)
                { //Bの場合以下のいずれか

                    if (TurnController.MaxPlayer > turn)
                    { //次のターンへ進む[プレイヤーは１～４]
                        turn = turn + 1;
                        click.turnchekker = false; //進んだ後判定消す
                    }
                    else if (turn == TurnController.MaxPlayer)
                    {//プレイヤー４番目ならターン終了
                        AttackTime();
                        turn = 0;
                        attack = 1;//攻撃番号をリセット(ここから攻撃とターンの繰り返し)
                        raund = raund + 1; //ラウンドを増やす
                        click.turnchekker = false; //進んだ後判定消す
                    }
                }
                break;

            case 3://C 生死○歩き○攻撃×
                if (click.turnchekker == true)
                { //Cの場合以下のいずれか

                    if (TurnController.MaxPlayer > turn)
                    { //次のターンへ進む[プレイヤーは１～４]
                        turn = turn + 1;
                        click.turnchekker = false; //進んだ後判定消す
                    }
                    else if (turn == TurnController.MaxPlayer)
                    {//プレイヤー４番目ならターン終了
                        AttackTime();
                        turn = 0;
                        attack = 1;//攻撃は飛ばさない
                        raund = raund + 1; //ラウンドを増やす
                        click.turnchekker = false; //進んだ後判定消す

                        // Layer 7 on Player1 causes attack to skip from 1 to 2.
                        if (click.Player1.layer == 7)
                        {
                            attack = attack + 1;

                        }

                    }
                }

                break;

            case 4://D 生死○歩き○攻撃○

                if (click.turnchekker == true)
                { //Dの場合以下のいずれか

                    // Case 4 has no branch that advances turn, so it acts only when MaxPlayer is
                    // 4; otherwise the flag stays set.
                    if (turn == TurnController.MaxPlayer)
                    {//プレイヤー４番目ならターン終了
                        AttackTime();
                        turn = 0;

                        click.turnchekker = false; //進んだ後判定消す


                        // Player1 and Player2 both on layer 7 gives attack 3, and only Player1 on
                        // layer 7 gives 2. If Player1 is on any other layer, attack is 1 whatever
                        // Player2's layer is. Every path adds one to raund.
                        if (click.Player1.layer == 7)
                        {
                            if (click.Player2.layer == 7)
                            {
                                attack = 3;
                                raund = raund + 1; //ラウンドを増やす
                            }
                            else
                            {
                                attack = 2;
                                raund = raund + 1; //ラウンドを増やす
                            }
                        }
                        else//倒されて無い場合
                        {
                            attack = 1;
                            raund = raund + 1; //ラウンドを増やす
                        }
                    }
                }

                break;
        }
    }
    void AttackTime()
    {
        Debug.Log("攻撃");

        Click click = GetComponent<Click>();

        // Eight colliders are spawned, one at each of Click's AttackA1 to AttackD2 positions,
        // before StartAttack runs.
        Instantiate(AttackColider, click.AttackA1, Quaternion.identity);

        Instantiate(AttackColider, click.AttackA2, Quaternion.identity);
        Instantiate(AttackColider, click.AttackB1, Quaternion.identity);
        Instantiate(AttackColider, click.AttackB2, Quaternion.identity);
        Instantiate(AttackColider, click.AttackC1, Quaternion.identity);
        Instantiate(AttackColider, click.AttackC2, Quaternion.identity);
        Instantiate(AttackColider, click.AttackD1, Quaternion.identity);
        Instantiate(AttackColider, click.AttackD2, Quaternion.identity);
        // The picks have landed; the next attack phase starts with no target chosen.
        click.StartAttack();

        // Every object tagged "AttackTile" at this moment is scheduled for removal 0.1 seconds
        // later rather than immediately.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("AttackTile"))
        { Destroy(enemy, 0.1f); }

    }

}
