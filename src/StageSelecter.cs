/*
 * Builds the stage select list. It loads the SelectBack prefab from Resources and adds nine copies
 * under the Content object, one per second, labelled Stage:1-1 through Stage:3-3 in row order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelecter : MonoBehaviour
{
    /// <summary>
    /// Holds the loaded prefab asset, not an instance in the scene.
    /// </summary>
    GameObject stageSelect;

    GameObject content;

    // Start is called before the first frame update
    void Start()
    {
        //プレハブを呼ぶ
        stageSelect = (GameObject)Resources.Load("SelectBack");

        //コンテンツ検索
        content = GameObject.Find("Content");

        //コルーチン
        StartCoroutine("StageSelectInstantiate");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator StageSelectInstantiate()
    {
        for(int i = 0; i < 3; i++)
        {
            for(int j = 0; j < 3; j++)
            {
                //プレハブをインスタンス化
                GameObject selectButton;

                //どこにインスタンス化するか
                selectButton = Instantiate(stageSelect, new Vector3(10, 10, 0), Quaternion.identity);

                //contentを親オブジェクトにしてそのオブジェクトの下に生成する
                selectButton.transform.SetParent(content.transform, false);

                //テキストにステージ名を変更
                selectButton.transform.GetChild(1).gameObject.GetComponent<Text>().text = "Stage:" + (i + 1).ToString() + "-" + (j + 1).ToString();

                // With the one-second wait, the last button (i = 2, j = 2, labelled Stage:3-3)
                // appears eight seconds after the first.
                yield return new WaitForSeconds(1f);
            }
        }
    }
}
