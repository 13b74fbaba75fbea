/*
 * Drives the start button. While the pointer is over it, ColorChange pulses its Image grey level
 * down to bottomColor and back up to topColor, and leaving restores white. Clicking asks the
 * GameManager found at Start to load the TestStage scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StartButtonUI : MonoBehaviour
{
    //ゲームマネージャー検索
    GameObject gameManager;
    
    //コルーチン間の待機時間
    public int waitFrame = 1;

    //完全にボタンが暗くなったときの値
    public int bottomColor = 100;

    //完全にボタンが明るくなったときの値
    public int topColor = 255;

    //ボタンの色の変遷用変数
    public int changeSpeed = 2;

    //ボタンにポインターを合わせているかどうか
    private bool onPointer;
    

    // Start is called before the first frame update
    void Start()
    {
        //ゲームマネージャー検索
        gameManager = GameObject.Find("GameManager");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //ボタンを光らせる処理
    IEnumerator ColorChange()
    {
        // Starting at 250 with changeSpeed 2, the first pass shows 250, 248 and so on down to 102,
        // then i reaches 100 and turns round. Brightening then shows 100 up to 253 until i reaches
        // 255.
        int i = 250;

        while (onPointer)
        {
            //ボタンを暗く
            while (onPointer)
            {
                // Clamp keeps inspector values outside 0–255 from wrapping in the byte cast.
                byte col = (byte)Mathf.Clamp(i, 0, 255);
                GetComponent<Image>().color = new Color32(col, col, col, 255);
                yield return null;
                i -= changeSpeed;
                if (i <= bottomColor) break;
            }

            //ボタンを明るく
            while (onPointer)
            {
                byte col = (byte)Mathf.Clamp(i, 0, 255);
                GetComponent<Image>().color = new Color32(col, col, col, 255);
                yield return null;
                i += changeSpeed;
                if (i >= topColor) break;
            }
        }
    }

    public void OnPlugPointer()
    {
        //オンポインターならば
        onPointer = true;
        StartCoroutine("ColorChange");
    }

    public void OffPlugPoitner()
    {
        //オフポインターならば
        onPointer = false;
        GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void OnClickPointer()
    {
        gameManager.GetComponent<GameManager>().ToRestart();
    }
}
