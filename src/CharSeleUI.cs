/*
 * Drives one character-select button. While the pointer is over it, a coroutine pulses its Image
 * between the bottomColor and topColor grey levels, and leaving resets it to white. Clicking
 * records this GameObject's name, which CharSeleUIParent later reads through GetName to learn
 * which character was chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharSeleUI : MonoBehaviour
{
    public int waitFrame = 1;

    public int bottomColor = 100;
    public int topColor = 255;
    public int changeSpeed = 2;

    private bool onPointer;

    public int selectChar;

    private string myName;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// With the default values, i steps 250, 248 and so on down to 100, then climbs back to 255.
    /// onPointer is checked again each frame, so OffPlugPoitner ends the pulse on the next frame.
    /// </summary>
    IEnumerator ColorChange()
    {
        int i = 250;

        while (onPointer)
        {
            while (onPointer)
            {
                byte col = (byte)Mathf.Clamp(i, 0, 255);
                GetComponent<Image>().color = new Color32(col, col, col, 255);
                yield return null;
                i -= changeSpeed;
                if (i <= bottomColor) break;
            }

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
        onPointer = true;
        StartCoroutine("ColorChange");
    }

    public void OffPlugPoitner()
    {
        onPointer = false;
        GetComponent<Image>().color = new Color32(255, 255, 255, 255);
    }

    public void OnClickPointer()
    {
        myName = this.gameObject.name;
    }

    public string GetName()
    {
        return myName;
    }
}
