/*
 * Title-screen handlers. Start plays the OP clip once. OnClick2, OnClick3 and OnClick4 set
 * TurnController's static MaxPlayer and NowPlayer to 2, 3 or 4, play BGM1 and load "GameScene".
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TitleButton : MonoBehaviour
{
    private AudioSource audioSource;
    public AudioClip BGM1;
    public AudioClip OP;
   
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        audioSource.PlayOneShot(OP);
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void OnClick2()//ボタンを押したら
    {
        // Static fields are not reset by a scene load, so the GameScene TurnController reads these
        // counts.
        TurnController.MaxPlayer  = 2;
        TurnController.NowPlayer = 2;

        audioSource.PlayOneShot(BGM1);

        SceneManager.LoadScene("GameScene");

    }
    public void OnClick3()
    {

        TurnController.MaxPlayer = 3;
        TurnController.NowPlayer = 3;

        audioSource.PlayOneShot(BGM1);

        SceneManager.LoadScene("GameScene");
    }
    public void OnClick4()
    {

        TurnController.MaxPlayer = 4;
        TurnController.NowPlayer = 4;

        audioSource.PlayOneShot(BGM1);

        SceneManager.LoadScene("GameScene");
    }
}
