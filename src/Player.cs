/*
 * Moves the player character right automatically each physics step and makes it jump on Space,
 * tilting it up and back during each jump. Ground contact resets the tilt and the jump count.
 * Touching a Finish object stops scrolling, knocks the player back once and marks it dead, while
 * entering a Goal trigger pushes it forward and marks it as at the goal. The flags GameManager
 * reads, isGoalToGM and isDeadToGM, are raised three seconds after those events.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour
{
    //いくちむーの速さ
    public float move_Ikuchimu_Speed = 0.5f;

    //いくちむーのジャンプの高さ
    public float jump_Ikuchimu_Force = 300f;

    //ジャンプの回数をカウント
    private int jumpCount;

    private Rigidbody2D rb;

    //オートスクロールの判定
    bool autoScroll = true;

    //通り過ぎをした判定
    bool isGoal;

    //しんだことの判定
    bool isDead;

    //ゲームマネージャーに渡す変数　→　ゲームクリア処理
    public bool isGoalToGM = false;

    //ゲームマネージャーに渡す変数　→　ゲームオーバー処理
    public bool isDeadToGM = false;

    private int collisionCount;

    // Start is called before the first frame update
    void Start()
    {
        //このオブジェクトに付いているボディを取ってくる
        rb = GetComponent<Rigidbody2D>();

        jumpCount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        //スペースキーを押したらジャンプ
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine("JumpIkuchimuCoroutine");
        }

    }

    void FixedUpdate()
    {
        MoveIkuchimuAuto();
    }

    //行ちむーのジャンプ処理
    IEnumerator JumpIkuchimuCoroutine()
    {
        // A jumpCount of 0 or 1 passes, so two jumps are allowed before landing resets the count
        // to 0.
        if (jumpCount <= 1)
        {
            jumpCount++;

            ////ジャンプ
            rb.AddForce(new Vector2(0, jump_Ikuchimu_Force));

            // Each loop steps 30/60 = 0.5 degrees per frame, so a jump tilts the body up to 30
            // degrees over 60 frames and back over the next 60. Overlapping jumps add up, but the
            // tilt is capped at 45.
            int frameNum = 60;
            for (int i = 0; i < frameNum; i++)
            {
                var deltaAngle = 30.0f / frameNum;
                var transform = this.transform;
                var angles = transform.eulerAngles;
                // eulerAngles reads back in 0–360, so a tilt just below 0 is taken as negative.
                if (angles.z > 180.0f) angles.z -= 360.0f;
                if (angles.z >= 45.0f)
                {
                    angles.z = 45.0f;
                    transform.eulerAngles = angles;
                    yield return null;
                    continue;
                }
                angles.z += deltaAngle;
                transform.eulerAngles = angles;
                yield return null;
            }
            for (int i = 0; i < frameNum; i++)
            {
                var deltaAngle = 30.0f / frameNum;
                var transform = this.transform;
                var angles = transform.eulerAngles;
                if (angles.z > 180.0f) angles.z -= 360.0f;
                // Once the tilt is back at 0, the remaining frames just hold the body level.
                if (angles.z <= 0.0f)
                {
                    angles.z = 0.0f;
                    transform.eulerAngles = angles;
                    yield return null;
                    continue;
                }
                // After death, the tilt is left wherever it is.
                if (isDead == true) break;
                angles.z -= deltaAngle;
                transform.eulerAngles = angles;
                yield return null;
            }
        }
    }

    void MoveIkuchimuAuto()
    {
        // Inside FixedUpdate, Time.deltaTime is the fixed step, so the default speed of 0.5 moves
        // the player 0.5 units per second.
        if (autoScroll == true && isGoal == false)
        {
            //自動で移動
            this.transform.Translate(move_Ikuchimu_Speed * Time.deltaTime, 0, 0);
        }
        else
        {
            //通り過ぎをしているならば、位置を変えない
            if (isGoal == true) return;

            // collisionCount makes the backward knock happen on the first physics step after
            // scrolling stops, and never again.
            if (collisionCount >= 1) return;

            //一度だけ衝突したら後ろに吹っ飛ぶ処理
            rb.AddForce(new Vector2(-200.0f, 200.0f));

            collisionCount++;
        }

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        //衝突したのがゴールへのライン状オブジェクト
        if(collision.gameObject.tag == "Finish")
        {
            //自動スクロールをやめる
            autoScroll = false;

            StartCoroutine("MyDeadCoroutine");
        }

        //衝突したのが地面→着地したら回転をやめてジャンプ回数をリセットする
        if (collision.gameObject.tag == "Ground")
        {

            Vector3 stopStatus = this.transform.eulerAngles;

            //行ちむーのz座標を変えない
            stopStatus.z = 0f;
            // Landing snaps the rotation level even in the middle of a jump tilt.
            this.transform.eulerAngles = stopStatus;

            //着地したらジャンプ回数をリセットする
            if (jumpCount >= 1)
            {
                jumpCount = 0;
            }
        }
    }

    //ゴールのオブジェクトに当たっていたら
    void OnTriggerEnter2D(Collider2D other)
    {
        //goalタグがついているオブジェクトならゲームクリア処理
        if (other.gameObject.tag == "Goal")
        {
            StartCoroutine("MyGoalCoroutine");
        }
    }

    IEnumerator MyGoalCoroutine()
    {
        // The forward push is applied once here. isGoal, set next, then stops both the automatic
        // movement and the knockback.
        rb.AddForce(new Vector2(500, 10));

        //ゴールに到達したらゴールしたかどうかの判定を出す
        isGoal = true;

        yield return new WaitForSeconds(3f);

        //コルーチンが終わった後にゲームマネージャーの方にステータスを投げる
        isGoalToGM = true;
    }

    IEnumerator MyDeadCoroutine()
    {
        isDead = true;

        // The three-second wait delays the result panel after the death.
        yield return new WaitForSeconds(3f);

        isDeadToGM = true;
    }
}
