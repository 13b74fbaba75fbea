/*
 * Runs one stage. The game starts frozen with timeScale 0 until the character panel reports a
 * choice. Then the chosen character is spawned through Generator, the camera is pointed at it, and
 * time resumes after two real seconds. Each frame it also polls the spawned Player's isGoalToGM
 * and isDeadToGM flags, and when either is set it fills in and shows the Result panel. The public
 * To methods load scenes for the result buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    //プレイヤー関連=========================================
    //プレイヤーをインスタンス化
    GameObject playerObj;

    //キャラクター判定
    string charaName;
    //=======================================================

    //ジェネレーター変数
    GameObject generator;


    //結果表示==========================================================
    //結果表示パネル
    GameObject resultPanel;

    //テキスト関連
    GameObject stageText;
    GameObject scoreText;
    GameObject distanceText;
    //==================================================================

    //キャラクター選択用
    GameObject charaUI;

    //時間
    float currentTime = 0f;

    //ゴールの座標まで来たかどうかの宣言
    private bool isGoal = false;

    //死んだことの宣言
    private bool isDead = false;

    //ゲームの状態
    int playerStatus = 0;

    //死んだかゴールに到着したかの文字
    string clearOrDead;

    // Start is called before the first frame update
    void Start()
    {
        //パネル検索
        resultPanel = GameObject.Find("Result");

        //テキスト検索
        stageText = resultPanel.transform.GetChild(0).gameObject;
        // GameObject.Find only returns active objects, so the panel is found and its child texts
        // taken before the panel is hidden below.
        distanceText = resultPanel.transform.GetChild(1).gameObject;

        //パネル非表示
        resultPanel.SetActive(false);

        //ジェネレーター検索
        generator = GameObject.Find("Generator");

        charaUI = GameObject.Find("CharSelect");

        //ゲームが始まると同時に止める
        Time.timeScale = 0f;
    }

    // Update is called once per frame
    void Update()
    {
        //ゲームスタート
        StartGame();

        //結果表示
        ActiveResultPanel();
    }

    void StartGame()
    {
        if (charaUI.GetComponent<CharSeleUIParent>().GetIsSelect() == false) return;

        charaName = charaUI.GetComponent<CharSeleUIParent>().GetSelectCharacterName();

        // Started every frame, but isSearch lets only the first run spawn anything.
        StartCoroutine("isSearchAndInstantiate");

        // Unscaled time is used because timeScale is still 0 here, so scaled deltaTime would add
        // nothing.
        this.currentTime += Time.unscaledDeltaTime;

        // The timer is cleared on the first frame after selection, so the two-second count starts
        // at the choice. At 60 fps, timeScale becomes 1 after about 120 frames.
        if (isStart == true)
        {
            this.currentTime = 0f;
            isStart = false;
        }

        if (currentTime >= 2)
        Time.timeScale = 1f;
    }

    bool isGoalPlayer()
    {
        if (playerObj != null)
        {
            isGoal = playerObj.GetComponent<Player>().isGoalToGM;
            playerStatus = 0;
        }

        return isGoal;
    }

    bool isDeadPlayer()
    {
        if (playerObj != null && playerObj.activeSelf == true)
        {
            isDead = playerObj.GetComponent<Player>().isDeadToGM;
            playerStatus = 1;
        }

        return isDead;
    }

    void ActiveResultPanel()
    {
        // isGoalPlayer runs first and sets playerStatus to 0, so the Clear text is written.
        // isDeadPlayer then sets playerStatus to 1 while the player is active, so a death
        // overwrites the text with Dead.
        if (isGoalPlayer())
        {
            SetResultPanel();

            //パネル表示
            resultPanel.SetActive(true);
        }

        if (isDeadPlayer())
        {
            SetResultPanel();

            //パネル表示
            resultPanel.SetActive(true);
        }
    }

    void SetResultPanel()
    {
        if (playerStatus == 0)
        {
            clearOrDead = "Clear";
        }
        else
        {
            clearOrDead = "Dead";
        }

        stageText.GetComponent<Text>().text = "ステージ名：" + SceneManager.GetActiveScene().name + "  " + clearOrDead;
    }


    public void ToRestart()
    {
        SceneManager.LoadScene("TestStage");
    }

    public void ToStageSlect()
    {
        SceneManager.LoadScene("StageSelect");
    }

    public void ToTitle()
    {
        SceneManager.LoadScene("Title");
    }

    /// <summary>
    /// Generator reads this to pick its prefab: the name "Kimo" spawns the first entry and any
    /// other name spawns the second.
    /// </summary>
    public string GetName()
    {
        return charaName;
    }

    IEnumerator isSearchAndInstantiate()
    {
        if (isSearch == true)
        {
            isSearch = false;

            //カメラ宣言
            GameObject camera;

            //カメラ検索
            camera = GameObject.Find("Main Camera");

            generator.GetComponent<Generator>().InstantCharacter();

            // Waits one frame so the newly spawned clone, renamed Player, is in place before the
            // camera and this class look it up by name.
            yield return null;

            camera.GetComponent<MoveCamera>().SearchPlayer();

            //プレイヤー検索
            playerObj = GameObject.Find("Player");
        }
    }


    bool isSearch = true;
    bool isStart = true;
}
