using UnityEngine;

public class Generator : MonoBehaviour
{
    //生成するキャラクター群
    [SerializeField]
    GameObject[] players = new GameObject[2];

    //生成するキャラクターの数
    int playerNum;

    //キャラクター判定するためのスクリプト
    GameObject gameManager;

    //生成する位置
    Vector3 spawnPos = new Vector2(-7.0f, 1.5f);

    // Start is called before the first frame update
    void Start()
    {
        gameManager = GameObject.Find("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void InstantCharacter()
    {
        // Only the exact name "Kimo" picks players[0]; any other name, null included, picks
        // players[1].
        if(gameManager.GetComponent<GameManager>().GetName() == "Kimo")
        Instantiate(players[0], spawnPos, Quaternion.identity).name = "Player";
        else Instantiate(players[1], spawnPos, Quaternion.identity).name = "Player";

    }
}
