/*
 * Holds each player's MP, shows it as number sprites and lets the current attacker spend MP on a
 * second attack. Click adds one MP per accepted move, up to 10; OnClick takes 3 MP from the
 * attacking player and raises that player's MaxAttack counter on TurnController, which Click's
 * attackchenger reads to accept an extra target tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class Botton : MonoBehaviour
{
    [SerializeField]
    public int MP1;
    [SerializeField]
    public int MP2;
    [SerializeField]
    public int MP3;
    [SerializeField]
    public int MP4;
    [SerializeField]
    private Sprite[] PL1NUM;
    [SerializeField]
    private Sprite[] PL2NUM;
    [SerializeField]
    private Sprite[] PL3NUM;
    [SerializeField]
    private Sprite[] PL4NUM;
    [SerializeField]
    public Image PL1MP;
    [SerializeField]
    public Image PL2MP;
    [SerializeField]
    public Image PL3MP;
    [SerializeField]
    public Image PL4MP;

    private TurnController turncontroller;

    void Update()
    {
        MPtext();
        turncontroller = GameObject.Find("TurnController").GetComponent<TurnController>();
    }

    /// <summary>
    /// Works only in an attack phase, where attack names the attacker 1-4. Example: attack 1, MP1 7
    /// and MaxAttackA 1 give MaxAttackA 2 and MP1 4; a second click is refused because the counter
    /// is already 2.
    /// </summary>
    public void OnClick()
    {
        if (turncontroller.attack > 0)
        {
            switch (turncontroller.attack)
            {
                case 1:
                    if (MP1 >= 3 && turncontroller.MaxAttackA != 2)
                    {
                        turncontroller.MaxAttackA++;
                        MP1 -= 3;
                    }
                    break;
                case 2:
                    if (MP2 >= 3 && turncontroller.MaxAttackB != 2)
                    {
                        turncontroller.MaxAttackB++;
                        MP2 -= 3;
                    }
                    break;
                case 3:
                    if (MP3 >= 3 && turncontroller.MaxAttackC != 2)
                    {
                        turncontroller.MaxAttackC++;
                        MP3 -= 3;
                    }
                    break;
                case 4:
                    if (MP4 >= 3 && turncontroller.MaxAttackD != 2)
                    {
                        turncontroller.MaxAttackD++;
                        MP4 -= 3;
                    }
                    break;
            }
        }

    }

    private void MPtext()
    {
        // Each array is indexed by the MP value, so it needs 11 sprites for values 0 to 10.
        PL1MP.sprite = PL1NUM[MP1];
        PL2MP.sprite = PL2NUM[MP2];
        PL3MP.sprite = PL3NUM[MP3];
        PL4MP.sprite = PL4NUM[MP4];
    }
}
