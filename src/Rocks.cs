/*
 * Spawns a Rock prefab on a random cell of a 5 by 5 integer grid and charges 4 MP to the player
 * whose turn it is. OnClick uses turncontroller.attack (1 to 4) to pick the paying player and
 * nowrock (0 to 2) to pick the rock slot. It then re-rolls the cell until it misses every player's
 * position and the positions stored in lower-numbered slots. Start must run first, because it
 * finds by name the TurnController, Click and Botton references that OnClick relies on. rockstance
 * keeps the last position for each slot so that later slots can avoid it.
 */
using UnityEngine;

public class Rocks : MonoBehaviour
{
    /// <summary>
    /// The prefab cloned by every successful OnClick. Each clone is a new object, and nothing in
    /// this class removes earlier ones.
    /// </summary>
    [SerializeField] GameObject Rock;

    TurnController turncontroller;
    /// <summary>
    /// Holds the MP1 to MP4 balances that OnClick checks and decrements.
    /// </summary>
    Botton botton;
    /// <summary>
    /// Supplies Player1 to Player4, whose transform positions are the cells a rock may not land on.
    /// </summary>
    Click click;

    /// <summary>
    /// Chooses which rockstance slot OnClick fills. Only 0, 1 and 2 are handled, and any other
    /// value makes OnClick do nothing.
    /// </summary>
    public int nowrock;

    /// <summary>
    /// Last spawn position for each of the three slots, all starting at the origin. The checks for
    /// slots 1 and 2 always compare against the lower slots, so filling slot 1 before slot 0 was
    /// ever used still rejects cell (0, 0), because rockstance[0] is still (0, 0, 0).
    /// </summary>
    public Vector3[] rockstance = new Vector3[3] { new Vector3(0, 0, 0), new Vector3(0, 0, 0), new Vector3(0, 0, 0) };
    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find matches the exact object name, so renaming the TurnController object
        // leaves this and the next lookup failing with a null reference.
        turncontroller = GameObject.Find("TurnController").GetComponent<TurnController>();
        // Click is read from the same object as TurnController, matching TurnController's own
        // GetComponent<Click>() calls.
        click = GameObject.Find("TurnController").GetComponent<Click>();

        // The MP values come from a separate scene object named "Botton".
        botton = GameObject.Find("Botton").GetComponent<Botton>();

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// The outer switch on attack picks whose MP pays, and the inner switch on nowrock picks the
    /// slot. The four outer cases differ only in which of MP1 to MP4 they use. If that MP is below
    /// 4, nothing is spawned and nothing is charged, so a player with 3 MP gets no rock and keeps
    /// 3.
    /// </summary>
    public void OnClick()
    {

        switch (turncontroller.attack)
        {
            // attack 1 charges MP1. Values of attack outside 1 to 4 match no case and spawn
            // nothing.
            case 1://今1P
                switch (nowrock)
                {
                    case 0:
                        // The cost is 4, so exactly 4 MP is enough and leaves 0.
                        if (botton.MP1 >= 4)
                        {
                            // With int arguments, Random.Range excludes the upper bound. So x and
                            // y each run from 0 to 4 and z is always 0, giving 25 possible cells.
                            rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            // Slot 0 avoids only the four player positions. A player blocks a cell
                            // only if its position equals that integer cell within Vector3's small
                            // == tolerance: a player at (2, 3, 0) blocks that cell, but one at
                            // (2.5, 3, 0) blocks none. At most six positions are ever excluded, so
                            // at least 19 of the 25 cells stay free and the loop ends once one is
                            // rolled.
                            while (rockstance[0] == click.Player1.transform.position || rockstance[0] == click.Player2.transform.position || rockstance[0] == click.Player3.transform.position || rockstance[0] == click.Player4.transform.position)
                            {
                                rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            // The rock appears unrotated at the chosen cell. Its position is
                            // already stored in rockstance, so later slots compare against it.
                            Instantiate(Rock, rockstance[0], Quaternion.identity);
                            // MP is taken only after the rock is placed, inside the same check
                            // that confirmed at least 4.
                            botton.MP1 = botton.MP1 - 4;//MP消費
                        }


                        break;
                    case 1:

                        if (botton.MP1 >= 4)
                        {
                            // Slot 1 draws its cell the same way as slot 0.
                            rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            // Adds rockstance[0] to the excluded cells, so the second rock never
                            // shares a cell with the last rock placed in slot 0.
                            while (rockstance[1] == click.Player1.transform.position || rockstance[1] == click.Player2.transform.position || rockstance[1] == click.Player3.transform.position || rockstance[1] == click.Player4.transform.position || rockstance[0] == rockstance[1])
                            {
                                rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[1], Quaternion.identity);

                            botton.MP1 = botton.MP1 - 4;//MP消費

                        }
                        break;
                    case 2:

                        if (botton.MP1 >= 4)
                        {
                            rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            // Excludes both earlier slots. For example, with rocks stored at (1,
                            // 1) and (3, 2) and players elsewhere, a roll of (3, 2) is rejected
                            // and rolled again.
                            while (rockstance[2] == click.Player1.transform.position || rockstance[2] == click.Player2.transform.position || rockstance[2] == click.Player3.transform.position || rockstance[2] == click.Player4.transform.position || rockstance[0] == rockstance[2] || rockstance[1] == rockstance[2])
                            {
                                rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }

                            Instantiate(Rock, rockstance[2], Quaternion.identity);

                            botton.MP1 = botton.MP1 - 4;//MP消費
                        }
                        break;
                }
                break;

            case 2://今2P
                // Player 2's branch: the same three slots and rejection rules as player 1,
                // charging MP2.
                switch (nowrock)
                {

                    case 0:
                        if (botton.MP2 >= 4)
                        {
                            rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[0] == click.Player1.transform.position || rockstance[0] == click.Player2.transform.position || rockstance[0] == click.Player3.transform.position || rockstance[0] == click.Player4.transform.position)
                            {
                                rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[0], Quaternion.identity);
                            botton.MP2 = botton.MP2 - 4;//MP消費
                        }
                        break;
                    case 1:

                        if (botton.MP2 >= 4)
                        {
                            rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[1] == click.Player1.transform.position || rockstance[1] == click.Player2.transform.position || rockstance[1] == click.Player3.transform.position || rockstance[1] == click.Player4.transform.position || rockstance[0] == rockstance[1])
                            {
                                rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[1], Quaternion.identity);

                            botton.MP2 = botton.MP2 - 4;//MP消費

                        }
                        break;
                    case 2:

                        if (botton.MP2 >= 4)
                        {
                            rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[2] == click.Player1.transform.position || rockstance[2] == click.Player2.transform.position || rockstance[2] == click.Player3.transform.position || rockstance[2] == click.Player4.transform.position || rockstance[0] == rockstance[2] || rockstance[1] == rockstance[2])
                            {
                                rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }

                            Instantiate(Rock, rockstance[2], Quaternion.identity);

                            botton.MP2 = botton.MP2 - 4;//MP消費
                        }
                        break;

                }
                break;

            case 3://今3P
                // Player 3's branch, charging MP3.
                switch (nowrock)
                {

                    case 0:
                        if (botton.MP3 >= 4)
                        {
                            rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[0] == click.Player1.transform.position || rockstance[0] == click.Player2.transform.position || rockstance[0] == click.Player3.transform.position || rockstance[0] == click.Player4.transform.position)
                            {
                                rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[0], Quaternion.identity);
                            botton.MP3 = botton.MP3 - 4;//MP消費
                        }
                        break;
                    case 1:

                        if (botton.MP3 >= 4)
                        {
                            rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[1] == click.Player1.transform.position || rockstance[1] == click.Player2.transform.position || rockstance[1] == click.Player3.transform.position || rockstance[1] == click.Player4.transform.position || rockstance[0] == rockstance[1])
                            {
                                rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[1], Quaternion.identity);

                            botton.MP3 = botton.MP3 - 4;//MP消費

                        }
                        break;
                    case 2:

                        if (botton.MP3 >= 4)
                        {
                            rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[2] == click.Player1.transform.position || rockstance[2] == click.Player2.transform.position || rockstance[2] == click.Player3.transform.position || rockstance[2] == click.Player4.transform.position || rockstance[0] == rockstance[2] || rockstance[1] == rockstance[2])
                            {
                                rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }

                            Instantiate(Rock, rockstance[2], Quaternion.identity);

                            botton.MP3 = botton.MP3 - 4;//MP消費
                        }
                        break;

                }
                break;
            case 4://今4P
                // Player 4's branch, charging MP4. Like the other branches, it reads all four
                // Player objects whatever the player count.
                switch (nowrock)
                {

                    case 0:
                        if (botton.MP4 >= 4)
                        {
                            rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[0] == click.Player1.transform.position || rockstance[0] == click.Player2.transform.position || rockstance[0] == click.Player3.transform.position || rockstance[0] == click.Player4.transform.position)
                            {
                                rockstance[0] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[0], Quaternion.identity);
                            botton.MP4 = botton.MP4 - 4;//MP消費
                        }
                        break;
                    case 1:

                        if (botton.MP4 >= 4)
                        {
                            rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[1] == click.Player1.transform.position || rockstance[1] == click.Player2.transform.position || rockstance[1] == click.Player3.transform.position || rockstance[1] == click.Player4.transform.position || rockstance[0] == rockstance[1])
                            {
                                rockstance[1] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }
                            Instantiate(Rock, rockstance[1], Quaternion.identity);

                            botton.MP4 = botton.MP4 - 4;//MP消費

                        }
                        break;
                    case 2:

                        if (botton.MP4 >= 4)
                        {
                            // Pressing a slot again overwrites its stored cell. After a second
                            // slot-0 press, the first slot-0 rock's cell is no longer among the
                            // cells that slots 1 and 2 avoid.
                            rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);

                            while (rockstance[2] == click.Player1.transform.position || rockstance[2] == click.Player2.transform.position || rockstance[2] == click.Player3.transform.position || rockstance[2] == click.Player4.transform.position || rockstance[0] == rockstance[2] || rockstance[1] == rockstance[2])
                            {
                                rockstance[2] = new Vector3(UnityEngine.Random.Range(0, 5), UnityEngine.Random.Range(0, 5), 0);
                            }

                            Instantiate(Rock, rockstance[2], Quaternion.identity);

                            botton.MP4 = botton.MP4 - 4;//MP消費
                        }
                        break;

                }
                break;
        }

    }
}
