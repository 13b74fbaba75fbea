using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    //プレイヤーオブジェクト
    GameObject ikuchimu;

    //背景オブジェクト
    GameObject background;

    //背景座標
    Vector3 backPos;

    //いくちむーの位置
    Vector3 ikuchimuPos;

    //カメラの位置
    Vector3 cameraPos;

    bool isSearch = true;

    // Start is called before the first frame update
    void Start()
    {
        background = GameObject.Find("BackGround");
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Runs in FixedUpdate to match the player's physics steps.
    /// </summary>
    void FixedUpdate()
    {
        if (ikuchimu != null)
        {
            //いくちむーの座標を変数に入れる
            ikuchimuPos = ikuchimu.transform.position;

            //カメラの座標
            cameraPos.x = ikuchimuPos.x + 7;
            cameraPos.z = -10f;
            // The height is pinned at 0, so the view does not follow jumps.
            cameraPos.y = 0;


            //カメラの座標をセットする
            this.transform.position = cameraPos;

            //背景の座標
            backPos = background.transform.position;
            //背景の座標をいくちむーと同じにする
            backPos.x = ikuchimuPos.x + 7;

            //背景の座標をセットする
            background.transform.position = backPos;
        }

    }

    public void SearchPlayer()
    {
        // Only the first call looks for the player; later calls do nothing.
        if (isSearch == true)
        {
            //プレイヤー検索
            ikuchimu = GameObject.Find("Player");

            isSearch = false;
        }
    }
}
